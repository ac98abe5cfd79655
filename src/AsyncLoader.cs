/*
 * A loading screen. Start begins loading the scene named by the "nextLevel" PlayerPrefs key, or
 * build index 1 when that key is empty. Update shows the load progress on a BossHealthBar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class AsyncLoader : MonoBehaviour
{

	private AsyncOperation asyncOperation;
	public BossHealthBar healthBar;
	private TemporaryData tmp_Data;
	public TextMeshProUGUI currentPlayerData;

	void Awake()
	{
		tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
	}

	// Use this for initialization
	void Start()
	{
		string toLoadScene = PlayerPrefs.GetString("nextLevel");
		if (toLoadScene != null && toLoadScene != string.Empty)
		{
			asyncOperation = SceneManager.LoadSceneAsync(toLoadScene);
		}
		else
		{
			asyncOperation = SceneManager.LoadSceneAsync(1);
		}


		asyncOperation.allowSceneActivation = false;
	}

	// Update is called once per frame
	void Update()
	{
		Debug.Log(asyncOperation.progress);

		// Anything from 0.8 upward shows as full, because progress stops near 0.9 until
		// activation; for example, 0.45 gives 45 HP.
		if (asyncOperation.progress < 0.8f)
		{
			healthBar.HP = (int)(100 * asyncOperation.progress);
		}
		else
		{
			healthBar.HP = 100;
		}

		healthBar.UpdateHealthBarPos();

		asyncOperation.allowSceneActivation = true;

		if (Input.GetButtonDown("Player1_Attack") || Input.anyKey)
		{
			asyncOperation.allowSceneActivation = true;
		}

	}
}
