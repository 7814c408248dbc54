/*
 * Runs the start menu. Start loads saved progress from PlayerPrefs into fields, and OnGUI redraws
 * the menu every frame from those fields and two flags. The start button sets isContinue. On the
 * next pass, a positive saved levelEndScore opens the ContinueScreen window; otherwise progress is
 * reset and Main loads. The quit button sets isPressedQuit, which swaps the menu for the
 * ExitScreen window.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Startup : MonoBehaviour
{
	public GUIStyle startgameStyle;

	public GUIStyle quitStyle;

	public GUIStyle textStyle;

	public GUIStyle blackStyle;

	public GUIStyle continueStyle;

	public GUIStyle musicOnStyle;

	public GUIStyle musicOffStyle;

	public GUIStyle fbStyle;

	public GUIStyle closeBtnStyle;

	public GUIStyle notExitStyle;

	public Texture2D background;

	private int level;

	private int target;

	public int shieldLevel;

	public int bombLevel;

	private int isSound;

	public GameObject mainCameraObject;

	/// <summary>
	/// Must be nonzero whenever the saved level is positive, because ContinueScreen takes level
	/// modulo this value.
	/// </summary>
	public int bonusLevelInterval;

	private int levelEndScore;

	private int thighScore;

	private int buttonHeight;

	private int buttonWidth;

	private int incFactor;

	public AudioListener objectForSound;

	public bool isContinue;

	public GUIStyle imgStyle;

	private FacebookHandlerScript fbHandler;

	private GameObject fbHandlerObject;

	private bool isPressedQuit;

	/// <summary>
	/// Set when the continue window opens and never cleared in this class, so from then on neither
	/// the menu buttons nor the exit window are drawn.
	/// </summary>
	public bool isStartMain;

	public Startup()
	{
		incFactor = 20;
	}

	public virtual void Start()
	{
		fbHandlerObject = GameObject.Find("FbHandler");
		// Expects a scene object named FbHandler that carries a FacebookHandlerScript component;
		// the login and logout buttons call it.
		fbHandler = (FacebookHandlerScript)fbHandlerObject.GetComponent("FacebookHandlerScript");
		thighScore = PlayerPrefs.GetInt("HighScore", 0);
		// Integer division: a 1080-pixel-high screen gives buttonHeight 120 and buttonWidth
		// (int)144.0 = 144.
		buttonHeight = Screen.height / 9;
		buttonWidth = (int)(buttonHeight * 1.2f);
		// Missing keys read as 0, so a first run has levelEndScore 0 and the start button goes
		// straight to a new game.
		level = PlayerPrefs.GetInt("Level");
		levelEndScore = PlayerPrefs.GetInt("LevelEndScore", 0);
		target = PlayerPrefs.GetInt("Target", 0);
		objectForSound = mainCameraObject.GetComponent<AudioListener>();
		Debug.Log(RuntimeServices.op_Addition("isSound", isSound));
	}

	public virtual void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			print("Quit");
			// GetKey fires on every frame the key is held. DeleteAll wipes every key, including
			// isSound1 and Score, and only the four values written below survive.
			isPressedQuit = false;
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level", level);
			PlayerPrefs.SetInt("LevelEndScore", levelEndScore);
			PlayerPrefs.SetInt("HighScore", thighScore);
			PlayerPrefs.SetInt("Target", target);
			Application.Quit();
		}
	}

	public virtual void OnGUI()
	{
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), background);
		// Controls inside the group are placed relative to its top-left corner, 40 pixels below a
		// 5.5th of the screen height.
		GUI.BeginGroup(new Rect(0f, Screen.height / 5.5f + 40, buttonWidth * 9, Screen.height - Screen.height / 5.5f));
		// isContinue becomes true only through the start button, so both branches wait for that
		// click.
		if (isContinue && levelEndScore > 0)
		{
			isPressedQuit = false;
			isStartMain = true;
			GUI.Window(0, new Rect(Screen.width / 2 - 190, Screen.height / 2 - 200, 400f, 200f), WindowFunctionAdapter.Adapt(ContinueScreen), string.Empty, imgStyle);
		}
		else if (isContinue && levelEndScore <= 0)
		{
			// With no saved progress, this writes the same fresh-game defaults as New Game (level
			// 1, target 50, time limit 60, no power-ups) and loads Main without showing a choice.
			PlayerPrefs.SetInt("Score", 0);
			PlayerPrefs.SetInt("Level", 1);
			PlayerPrefs.SetInt("LevelEndScore", 0);
			PlayerPrefs.SetInt("Target", 50);
			PlayerPrefs.SetInt("TimeLimit", 60);
			PlayerPrefs.SetInt("isBomb", 0);
			PlayerPrefs.SetInt("isShield", 0);
			PlayerPrefs.SetInt("isBonus", 0);
			Application.LoadLevel("Main");
		}
		if (!isStartMain)
		{
			if (!isPressedQuit)
			{
				if (GUI.Button(new Rect(Screen.width / 2 + 140, Screen.height / 2 - buttonWidth * 2.7f, buttonWidth, buttonHeight + 20), string.Empty, startgameStyle))
				{
					isContinue = true;
				}
				if (GUI.Button(new Rect(Screen.width / 2 + 140, Screen.height / 2 - buttonWidth * 1.59f, buttonWidth, buttonHeight + 20), string.Empty, quitStyle))
				{
					isPressedQuit = true;
				}
				// An isSound1 of 0, which is also the value when the key is unset, means sound is
				// on, so the mute button is shown. Pressing it stores 1 and sets the global volume
				// to 0; the other button stores 0 and restores volume 0.6.
				if (PlayerPrefs.GetInt("isSound1") == 0)
				{
					if (GUI.Button(new Rect(Screen.width / 4 - 160, 3.5f * buttonHeight + 300, buttonWidth, buttonHeight + 20), string.Empty, musicOnStyle))
					{
						isSound = 1;
						PlayerPrefs.SetInt("isSound1", 1);
						Debug.Log(RuntimeServices.op_Addition("sound on", isSound));
						AudioListener.volume = 0;
					}
				}
				else if (GUI.Button(new Rect(Screen.width / 4 - 160, 3.5f * buttonHeight + 300, buttonWidth, buttonHeight + 20), string.Empty, musicOffStyle))
				{
					isSound = 0;
					Debug.Log(RuntimeServices.op_Addition("sound off", isSound));
					PlayerPrefs.SetInt("isSound1", 0);
					AudioListener.volume = 0.6f;
				}
				// When the static login flag is set, the Facebook button logs out and a Logout
				// caption is shown; otherwise the button starts login.
				if (FacebookHandlerScript._islogin)
				{
					// Each caption is drawn twice in the same rect, blackStyle first, so the
					// textStyle text paints over it.
					GUI.Label(new Rect(Screen.width / 2 + 50, Screen.height - buttonWidth * 3.4f, buttonWidth * 2, 50), "Logout", blackStyle);
					GUI.Label(new Rect(Screen.width / 2 + 50, Screen.height - buttonWidth * 3.4f, buttonWidth * 2, 50), "Logout", textStyle);
					if (GUI.Button(new Rect(Screen.width / 2 + 140, Screen.height - buttonWidth * 4.2f, buttonWidth, buttonHeight + 20), string.Empty, fbStyle))
					{
						fbHandler.LogOut();
					}
				}
				else if (GUI.Button(new Rect(Screen.width / 2 + 140, Screen.height - buttonWidth * 4.2f, buttonWidth, buttonHeight + 20), string.Empty, fbStyle))
				{
					fbHandler.LoginToFacebook();
				}
			}
			else
			{
				// The continue window also uses id 0, but the two are never requested on the same
				// pass, because opening it sets isStartMain and skips this branch.
				GUI.Window(0, new Rect(Screen.width / 2 - 190, Screen.height / 2 - 200, 400f, 200f), WindowFunctionAdapter.Adapt(ExitScreen), string.Empty, imgStyle);
			}
		}
		GUI.EndGroup();
	}

	public virtual void ContinueScreen()
	{
		// Continue keeps the saved level and target and carries levelEndScore over as the starting
		// Score.
		if (GUI.Button(new Rect((Screen.width / 2) - buttonWidth * 1.75f, (Screen.height / 2) - buttonWidth * 3.55f, 90f, 90f), string.Empty, continueStyle))
		{
			// Shield and bomb unlock at fixed levels. New Game sets these keys back to 0.
			if (level >= shieldLevel)
			{
				PlayerPrefs.SetInt("isShield", 1);
			}
			if (level >= bombLevel)
			{
				PlayerPrefs.SetInt("isBomb", 1);
			}
			// With bonusLevelInterval 5, level 10 sets isBonus and level 7 leaves the key as it
			// was; level 0 is excluded before the modulo runs.
			if (level > 0 && level % bonusLevelInterval == 0)
			{
				PlayerPrefs.SetInt("isBonus", 1);
			}
			Debug.Log(RuntimeServices.op_Addition("level is", level));
			PlayerPrefs.SetInt("Level", level);
			PlayerPrefs.SetInt("Target", target);
			PlayerPrefs.SetInt("Score", levelEndScore);
			Application.LoadLevel("Main");
		}
		GUI.Label(new Rect((Screen.width / 2) - buttonWidth * 2.5f, (Screen.height / 2) - buttonWidth * 3f, buttonWidth * 2f, 40f), "Continue", blackStyle);
		GUI.Label(new Rect((Screen.width / 2) - buttonWidth * 2.5f, (Screen.height / 2) - buttonWidth * 3f, buttonWidth * 2f, 40f), "Continue", textStyle);
		if (GUI.Button(new Rect((Screen.width / 2) * 1.09f - buttonHeight, (Screen.height / 2) - buttonWidth * 3.55f, 90f, 90f), string.Empty, startgameStyle))
		{
			PlayerPrefs.SetInt("Score", 0);
			PlayerPrefs.SetInt("Level", 1);
			PlayerPrefs.SetInt("LevelEndScore", 0);
			PlayerPrefs.SetInt("Target", 50);
			PlayerPrefs.SetInt("TimeLimit", 60);
			PlayerPrefs.SetInt("isBomb", 0);
			PlayerPrefs.SetInt("isShield", 0);
			PlayerPrefs.SetInt("isBonus", 0);
			Application.LoadLevel("Main");
		}
		GUI.Label(new Rect((Screen.width / 2) - buttonHeight * 1.67f, (Screen.height / 2) - buttonWidth * 3.3f, buttonWidth * 2f, buttonHeight), "New Game", blackStyle);
		GUI.Label(new Rect((Screen.width / 2) - buttonHeight * 1.67f, (Screen.height / 2) - buttonWidth * 3.3f, buttonWidth * 2f, buttonHeight), "New Game", textStyle);
	}

	public virtual void ExitScreen()
	{
		GUI.Label(new Rect((Screen.width / 2) - buttonWidth * 1.8f, (Screen.height / 2) - buttonWidth * 3.65f, 300f, 60f), "Do You Want Exit ?", blackStyle);
		GUI.Label(new Rect((Screen.width / 2) - buttonWidth * 1.8f, (Screen.height / 2) - buttonWidth * 3.65f, 300f, 60f), "Do You Want Exit ?", textStyle);
		// NO clears the quit flag and loads the scene named Startup.
		if (GUI.Button(new Rect((Screen.width / 2) * 1.09f - buttonHeight * 1.1f, (Screen.height / 2) - buttonWidth * 3.25f, 90f, 90f), string.Empty, notExitStyle))
		{
			isPressedQuit = false;
			Application.LoadLevel("Startup");
		}
		GUI.Label(new Rect((Screen.width / 2) * 1.1f - buttonHeight * 1.15f, (Screen.height / 2) - buttonWidth * 3.23f, 90f, 90f), "NO", blackStyle);
		GUI.Label(new Rect((Screen.width / 2) * 1.1f - buttonHeight * 1.15f, (Screen.height / 2) - buttonWidth * 3.23f, 90f, 90f), "NO", textStyle);
		// YES repeats the Escape-key path in Update: it clears every key, rewrites four of them
		// and quits.
		if (GUI.Button(new Rect((Screen.width / 2) - buttonWidth * 1.7f, (Screen.height / 2) - buttonWidth * 3.25f, 90f, 90f), string.Empty, closeBtnStyle))
		{
			isPressedQuit = false;
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level", level);
			PlayerPrefs.SetInt("LevelEndScore", levelEndScore);
			PlayerPrefs.SetInt("HighScore", thighScore);
			PlayerPrefs.SetInt("Target", target);
			Application.Quit();
		}
		GUI.Label(new Rect((Screen.width / 2) - buttonWidth * 1.7f, (Screen.height / 2) - buttonWidth * 3.22f, 90f, 90f), "YES", blackStyle);
		GUI.Label(new Rect((Screen.width / 2) - buttonWidth * 1.7f, (Screen.height / 2) - buttonWidth * 3.22f, 90f, 90f), "YES", textStyle);
	}
}
