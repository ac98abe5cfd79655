/*
 * Turns vertical-axis input into a menu index and, each frame, marks exactly one of four
 * A_UI_Button fields as selected. Update accepts at most one axis step per 0.1 s and clamps the
 * index to 1–4. MainMenu then compares it with each MenuStates value plus one. Only the start
 * entry reacts to the confirm button, which loads the map scene.
 */
using UnityEngine;

public class A_UI_MainMenu : MonoBehaviour
{
	public A_UI_Button B_StartGame;
	public A_UI_Button B_Options;
	public A_UI_Button B_Credits;
	public A_UI_Button B_Exit;

	//INPUT - Up and Down
	public int currentState;
	private float nextInput;
	private float nextInputInSeconds = 0.1f;
	private float Threshhold = 0.5f;

	private enum MenuStates
	{
		MainMenu,
		Options,
		Credits,
		Exit
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		float inputAxis = Input.GetAxis("Vertical");

		// An axis value above 0.5 moves up, which lowers the index, and one below -0.5 moves down.
		// Each accepted step pushes nextInput 0.1 s ahead, so a held stick repeats at that rate.
		if (Time.time > nextInput)
		{
			if (inputAxis > Threshhold)
			{
				currentState--;
				nextInput = Time.time + nextInputInSeconds;
			}
			if (inputAxis < -Threshhold)
			{
				currentState++;
				nextInput = Time.time + nextInputInSeconds;
			}


		}

		Debug.Log(currentState);

		// The clamp keeps the index within the four entries MainMenu checks. For example, pressing
		// up at 1 gives 0, which is clamped back to 1, and an unset start value of 0 also becomes
		// 1.
		currentState = Mathf.Clamp(currentState, 1, 4);

		MainMenu();
	}

	private bool InputConfirm()
	{
		return Input.GetButton("A");
	}

	private void MainMenu()
	{
		if (currentState == (int)MenuStates.MainMenu + 1)
		{
			B_StartGame.isSelected = true;
			B_Options.isSelected = false;
			B_Credits.isSelected = false;
			B_Exit.isSelected = false;

			if (InputConfirm())
			{
				Application.LoadLevel("Map_Screen");
			}
		}
		if (currentState == (int)MenuStates.Options + 1)
		{
			B_StartGame.isSelected = false;
			B_Options.isSelected = true;
			B_Credits.isSelected = false;
			B_Exit.isSelected = false;
		}
		if (currentState == (int)MenuStates.Credits + 1)
		{
			B_StartGame.isSelected = false;
			B_Options.isSelected = false;
			B_Credits.isSelected = true;
			B_Exit.isSelected = false;
		}
		if (currentState == (int)MenuStates.Exit + 1)
		{
			B_StartGame.isSelected = false;
			B_Options.isSelected = false;
			B_Credits.isSelected = false;
			B_Exit.isSelected = true;
		}
	}
}
