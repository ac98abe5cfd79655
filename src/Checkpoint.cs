/*
 * Records progress when the player first touches this checkpoint. The hit sets the parent
 * CheckpointSystem's active number and writes StageEnterNumber into the TemporaryData asset loaded
 * from Resources. InitPlayerValues is then asked to save, a localized message is shown and the
 * checkpoint locks itself active. checkPointActive lets each checkpoint trigger only once,
 * including one already marked by FreezeCheckpoint.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

	private Animator animator;
	public int StageEnterNumber;
	public int Number;
	private CheckpointSystem checkpointSystem;
	private MessageOnScreen messageOnScreen;
	private bool checkPointActive;
    private TemporaryData tmp_Data;
    private InitPlayerValues initPlayerValues;
    public ParticleSystem particleSystem;
    private SpriteRenderer spriteRenderer;
    private CentralSoundEffects centralSoundEffects;
    private LocalizationManager localizatioManager;

	private void Start()
	{
        localizatioManager = FindObjectOfType<LocalizationManager>();
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        checkpointSystem = GetComponentInParent<CheckpointSystem>();
		animator = GetComponent<Animator>();
		messageOnScreen = FindObjectOfType<MessageOnScreen>();
        initPlayerValues = FindObjectOfType<InitPlayerValues>();
        tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;
    }

	/// <summary>
	/// Marks the checkpoint as reached without saving or showing a message, and fetches the
	/// Animator itself so it works even if called before Start.
	/// </summary>
	public void FreezeCheckpoint()
	{
		checkPointActive = true;
		animator = GetComponent<Animator>();
        animator.SetBool("Active", true);
    }

	private void OnTriggerEnter2D(Collider2D collision)
	{
        if(collision.tag == "Player")
        {
           	if(checkPointActive == false)
            {
                if (centralSoundEffects != null)
                {
                    centralSoundEffects.PlayCheckpointSound();
                }
                checkpointSystem.CurrentActivatedCheckpoint = Number;
                animator.SetBool("Active", true);
                messageOnScreen.DisplayText(localizatioManager.GetText("CHECKPOINT"));
                // EntryPoint is written before SaveTemporaryData is called, so that call sees the
                // new value.
                tmp_Data.EntryPoint = StageEnterNumber;
                initPlayerValues.SaveTemporaryData();
                FreezeCheckpoint();
                checkPointActive = true;
            }
        }
	}
}
