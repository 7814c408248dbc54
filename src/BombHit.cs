/*
 * Shows the screen reached after a bomb hit. Start reads the level, score, high score and target
 * from PlayerPrefs. OnGUI then draws either a score window with retry, new game and quit buttons,
 * or an exit confirmation, depending on isExitScreen. Quit sets isExitScreen to false so later
 * OnGUI calls draw the confirmation, and its NO button sets it back to true. Each button writes
 * the PlayerPrefs keys it keeps before loading Main or quitting. Button sizes come from the screen
 * height in Start, so Start must run before OnGUI lays anything out.
 */
using UnityEngine;

public class BombHit : MonoBehaviour
{
	private int score;
	public Texture2D background;
	public GUIStyle textStyle;
	public GUIStyle blackStyle;
	public int level;
	public GUIStyle restartStyle;
	public GUIStyle imgStyle;
	public GUIStyle retryStyle;
	public GUIStyle quitStyle;
	public GUIStyle newgameStyle;

	private int thighScore;
	private int buttonHeight;
	private int buttonWidth;
	private int target;

	public int shieldLevel = 0;

	public int bombLevel = 0;

	public int bonusLevelInterval = 0;
	public bool isExitScreen = true;
	
	public GUIStyle closeBtnStyle;
	public GUIStyle notExitStyle;

	
	public void Start()
	{
		level = PlayerPrefs.GetInt("Level");
		// The score shown here comes from its own key, InitialScoreBombHit, while retry writes it
		// back under Score.
		score = PlayerPrefs.GetInt("InitialScoreBombHit");
		thighScore = PlayerPrefs.GetInt("HighScore",0);
		target = PlayerPrefs.GetInt("Target",0);
		
		// Buttons scale with the screen: at 1080 pixels high, buttonHeight is 120 and buttonWidth
		// is (int)(144.0) = 144.
		buttonHeight = Screen.height/9;
		buttonWidth = (int)(buttonHeight * 1.2f);
	}
	
	public void OnGUI()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), background);
		GUI.BeginGroup (new Rect(0,Screen.height/5.5f+40,buttonWidth*9,Screen.height-Screen.height/5.5f));
		// Stays 0 unless the retry button is pressed in this same call.
		int retryLevel = 0;
		if(isExitScreen)
		{
		GUI.Window(0,new Rect(Screen.width/2-190 , Screen.height/2-300 ,350,150),id => BoomScreen(),"" , imgStyle);
		
		if(GUI.Button (new Rect(Screen.width/2+140, Screen.height/2 - buttonWidth*2.37f, buttonWidth - 10, buttonHeight),"" ,retryStyle))
		{
			PlayerPrefs.SetInt("Score",score);
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",PlayerPrefs.GetInt("Target"));
			// Read back right after writing Level, so it equals level; Level was loaded in Start
			// with no default, so a missing key gives 0 and isShield is then set only if
			// shieldLevel is 0 or less.
			retryLevel = PlayerPrefs.GetInt("Level",1);
			if (retryLevel >= shieldLevel) {
				PlayerPrefs.SetInt("isShield",1);
			}
			Application.LoadLevel("Main");
		}
		// Runs on every call while the score window shows; retryLevel is 0 here unless retry was
		// just pressed, so isBomb becomes 1 whenever bombLevel is 0 or less.
		if (retryLevel >= bombLevel) {
		  PlayerPrefs.SetInt("isBomb",1);
		}
		if(GUI.Button (new Rect(Screen.width/2+140, Screen.height/2 - buttonWidth*1.4f, buttonWidth - 10, buttonHeight),"" ,newgameStyle))
		{
			// Wipes every key, then writes the first-level values back, keeping only the high
			// score held since Start.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Score",0);
			PlayerPrefs.SetInt("Level",1);
			PlayerPrefs.SetInt("Target",50);
			PlayerPrefs.SetInt("TimeLimit",60);
			PlayerPrefs.SetInt("isBomb",0);
			PlayerPrefs.SetInt("isShield",0);
			PlayerPrefs.SetInt("isBonus",0);
			Debug.Log("start call"+PlayerPrefs.GetInt("TimeLimit"));
			PlayerPrefs.SetInt("HighScore",thighScore);
			Application.LoadLevel("Main");
		}
		 

		if(GUI.Button (new Rect(Screen.width/2+140, Screen.height - buttonWidth*4.18f, buttonWidth - 10, buttonHeight),"" ,quitStyle))
		{
			GUI.Window(0,new Rect(Screen.width/2-190 , Screen.height/2-300 ,400,200),id => ExitScreen() , "" , imgStyle);
			isExitScreen = false;
		}
		}else
		{
		GUI.Window(0,new Rect(Screen.width/2-190 , Screen.height/2-300 ,400,200),id => ExitScreen() , "" , imgStyle);
		}
		GUI.EndGroup();
	}
	
	
	public void BoomScreen()
	{
		
		// Each label is drawn twice in the same rect, blackStyle first and textStyle on top, so
		// the second layers over the first.
		GUI.Label(new Rect(Screen.width/2-330, Screen.height/16-80,270,90),"Booom !!!",blackStyle);
		GUI.Label(new Rect(Screen.width/2-330, Screen.height/16-80,270,90),"Booom !!!",textStyle);
		
		GUI.Label(new Rect(Screen.width/2-330, Screen.height/10-80,270,90),"Score "+score.ToString(),blackStyle);
		GUI.Label(new Rect(Screen.width/2-330, Screen.height/10-80,270,90),"Score "+score.ToString(),textStyle);
	}
	public void ExitScreen()
	{
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.1f), buttonWidth-(buttonHeight*1.1f),300,50),"Do You Want Exit ?",blackStyle);
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.1f), buttonWidth-(buttonHeight*1.1f),300,50),"Do You Want Exit ?",textStyle);
		
		if(GUI.Button(new Rect(Screen.width*1.05f/2-(buttonHeight),buttonWidth*1.3f-(buttonHeight),90, 90),"",notExitStyle))
			isExitScreen=true;
		
		GUI.Label(new Rect(Screen.width*1.05f/2-(buttonHeight),buttonWidth*1.3f-(buttonHeight),90, 90),"NO",blackStyle);
		GUI.Label(new Rect(Screen.width*1.05f/2-(buttonHeight),buttonWidth*1.3f-(buttonHeight),90, 90),"NO",textStyle);
		
		if(GUI.Button(new Rect(Screen.width/2-(buttonHeight*2.1f),buttonWidth*1.3f-(buttonHeight),90, 90),"",closeBtnStyle))
		{
			// Everything is cleared except LevelEndScore, HighScore and Target; LevelEndScore is
			// read before DeleteAll because the wipe would otherwise lose it.
			isExitScreen=true;
			int endScore=PlayerPrefs.GetInt("LevelEndScore",0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("LevelEndScore",endScore);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",target);
			Application.Quit();
		}
		
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.1f),buttonWidth*1.33f-(buttonHeight),90, 90),"YES",blackStyle);
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.1f),buttonWidth*1.33f-(buttonHeight),90, 90),"YES",textStyle);
	}
}
