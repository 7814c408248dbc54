/*
 * Runs the level result screen. Start reads the saved score and level from PlayerPrefs and checks
 * whether the stage was cleared against a target that grows with the level. On a clear it advances
 * the level, and it also sets the shield, bomb and bonus flags. OnGUI then draws one of three
 * windows: stage clear, game over, or an exit confirmation when the static isResultScreen is
 * false. Buttons write the PlayerPrefs keys the next scene needs, wiping the rest, before loading
 * a scene or quitting. Start also looks up the FbHandler and AdsManager objects, which game over
 * uses for sharing and ads.
 */
using UnityEngine;

public class Levels : MonoBehaviour
{
	/// <summary>
	/// Growth step in the target formula level*(50+level*incFactor).
	/// </summary>
	private int incFactor=20;
	private int level;
	private int score;
	private bool clear;
	private int lastLevelScore;
	public int shieldLevel = 0;
	public int bombLevel = 0;
	public int bonusLevelInterval = 0;
	public Texture2D background;
	public GUIStyle textStyle;
	public GUIStyle blackStyle;
	public GUIStyle mainMenuStyle;
	public GUIStyle retryStyle;
	public GUIStyle nextStyle;
	public GUIStyle quitStyle;
	
	private int thighScore;
	private int buttonHeight;
	private int buttonWidth;
	private int target;
	private int tLevel;

	/// <summary>
	/// fScore counts up toward score on the clear screen, and iScore is its floored value that gets
	/// shown.
	/// </summary>
	private float fScore=0;
	private int iScore=0;

	public GUIStyle img;
	
	public GUIStyle fbShareStyle;
	private AdManager adManager;
	private GameObject adsManagerObject;
	private FacebookHandlerScript fbHandler;
	private GameObject fbHandlerObject;
	/// <summary>
	/// Static, so once the game-over ad has shown it stays off across scene loads; nothing here
	/// sets it back to true.
	/// </summary>
	public static bool isAds = true;
	/// <summary>
	/// Static as well, so the exit dialog survives scene reloads; Escape and both exit answers set
	/// it back to true.
	/// </summary>
	private static bool isResultScreen = true;
	public GUIStyle closeBtnStyle;
	public GUIStyle notExitStyle;
	
	public void Start()
	{
		// GameObject.Find returns null when no object has that name, and the GetComponent call
		// would then throw, so both objects must exist in the scene.
		fbHandlerObject = GameObject.Find("FbHandler");
		fbHandler = (FacebookHandlerScript)fbHandlerObject.GetComponent("FacebookHandlerScript");
		adsManagerObject = GameObject.Find("AdsManager");
		adManager = (AdManager)adsManagerObject.GetComponent("AdManager");
		score = PlayerPrefs.GetInt("Score" ,0);
		lastLevelScore = PlayerPrefs.GetInt("LevelEndScore",0);
		level = PlayerPrefs.GetInt("Level" , 1);
		// Target for the level just played: 50 for level 1, otherwise level*(50+level*20), so
		// level 2 needs 180 and level 3 needs 330.
		if(level == 1)
			target = 50;
		else
			target = level*(50+(level*incFactor));
		// A stage counts as clear when the score beats the target, or on every fourth level
		// whatever the score; for example level 3 with score 400 beats 330, becomes level 4, and
		// the next target is 4*(50+80) = 520.
		if(score > target || level%4==0)
		{
			clear = true;
			
			int highScore = PlayerPrefs.GetInt("HighScore",0);
			if(score > highScore)
			{
				PlayerPrefs.SetInt("HighScore",score);
			}
			
			level+=1;
			target = level*(50+(level*incFactor));
		}
		
		// Flags are only ever set to 1 here, never cleared; with the default thresholds of 0, any
		// level of 0 or more sets both.
		if (level >= shieldLevel) {
			PlayerPrefs.SetInt("isShield",1);
		}
		if (level >= bombLevel) {
			PlayerPrefs.SetInt("isBomb",1);
		}
		// Checking the interval first keeps the modulo from dividing by zero; with an interval of
		// 5, levels 5, 10 and 15 set isBonus.
		if(bonusLevelInterval > 0 && level%bonusLevelInterval==0)
		{
			PlayerPrefs.SetInt("isBonus",1);
		}
		thighScore = PlayerPrefs.GetInt("HighScore",0);
		
		// At 1080 pixels high, buttonHeight is 90 and buttonWidth is (int)(318.6) = 318.
		buttonHeight = Screen.height/12;
		buttonWidth = (int)(buttonHeight*3.54f);
	}
	
	public void Update()
	{
		// Escape returns to Startup and resets isResultScreen so the next result screen does not
		// open on the exit dialog.
		if(Input.GetKey(KeyCode.Escape))
		{
			isResultScreen = true;
			Application.LoadLevel("Startup");
		}
	}
	public void OnGUI()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height), background);
		GUI.BeginGroup (new Rect(Screen.width/2-buttonWidth,Screen.height/5.5f+40,buttonWidth*2.5f,Screen.height-Screen.height/5.5f));
		// The first else below belongs to if(clear) and the second to if(isResultScreen), so the
		// exit window shows only when isResultScreen is false.
		if(isResultScreen)
		if(clear)
			GUI.Window(0,new Rect(Screen.width/2-190 , Screen.height/2-200+0 ,400,250),OnStageClear,"" , img);
		else		
			GUI.Window(0,new Rect(Screen.width/2-190 , Screen.height/2-200+0 ,400,200),OnGameOver , "" , img);
		
		else
		GUI.Window(0,new Rect(Screen.width/2-190 , Screen.height/2-200+0 ,400,200),id => ExitScreen() , "" , img);
		GUI.EndGroup();
	}
	
	public void OnStageClear(int windowID)
	{
		
		// level was already advanced in Start, so level-1 is the stage just finished.
		GUI.Label(new Rect(Screen.width/4-90, Screen.height/16-70,250,40),"Stage "+(level-1)+" Clear",blackStyle);
		GUI.Label(new Rect(Screen.width/4-90, Screen.height/16-70,250,40),"Stage "+(level-1)+" Clear",textStyle);
		
		
		// Animates the score: each call adds 3 and clamps at score, so a score of 10 shows 3, 6,
		// 9, then 10; Unity calls window functions for several events per frame, so the count
		// steps per call, not per frame.
		if(fScore<score)
		{
			fScore+=3;
			if(fScore>score)
			{
				fScore=score;
			}
		 iScore=Mathf.FloorToInt(fScore);
		 Debug.Log(iScore);
		}
		
		
		GUI.Label(new Rect(Screen.width/4-90, Screen.height/9.6f+-88,250,40),"Your Score : "+iScore.ToString(),blackStyle);
		GUI.Label(new Rect(Screen.width/4-90, Screen.height/9.6f +-88,250,40),"Your Score : "+iScore.ToString(),textStyle);
		// Written on every call, so LevelEndScore holds whatever count is showing when the player
		// leaves, which can be below score if they leave mid-count.
		PlayerPrefs.SetInt("LevelEndScore",iScore);
		GUI.Label(new Rect(Screen.width/4-90, Screen.height/7.5f+-90,250,40),"High Score : "+PlayerPrefs.GetInt("HighScore",0).ToString(),blackStyle);
		GUI.Label(new Rect(Screen.width/4-90, Screen.height/7.5f+-90,250,40),"High Score : "+PlayerPrefs.GetInt("HighScore",0).ToString(),textStyle);
		
		// Mirrors the bonus test in Start, so a bonus level shows Bonus Stage instead of the next
		// target.
		if(bonusLevelInterval > 0)
		{
			if(level>0 && level%bonusLevelInterval==0)
			{
				GUI.Label(new Rect(Screen.width/4-90, Screen.height/6 - 95,250,40),"Bonus Stage",blackStyle);
				GUI.Label(new Rect(Screen.width/4-90, Screen.height/6 - 95,250,40),"Bonus Stage",textStyle);
			}
			else
			{
				GUI.Label(new Rect(Screen.width/4-90, Screen.height/6 - 95,250,40),"Next Target : "+target.ToString(),blackStyle);
				GUI.Label(new Rect(Screen.width/4-90, Screen.height/6 - 95,250,40),"Next Target : "+target.ToString(),textStyle);
			}
		}
		else
		{
			GUI.Label(new Rect(Screen.width/4-90, Screen.height/6 - 95,250,40),"Next Target : "+target.ToString(),blackStyle);
			GUI.Label(new Rect(Screen.width/4-90, Screen.height/6 - 95,250,40),"Next Target : "+target.ToString(),textStyle);
		}
	
		// Next keeps all other keys, including Score, and saves the advanced level and target.
		if(GUI.Button (new Rect(Screen.width/4-120, Screen.height/6 - 40, 60, 60),"" ,nextStyle))
		{
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.SetInt("Target",target);
			Application.LoadLevel("main");
		}
		
		if(GUI.Button (new Rect(Screen.width/4, Screen.height/6 - 40, 60, 60),"" ,mainMenuStyle))
		{
			// Wipes everything but level, score, high score and target, saving score under
			// LevelEndScore.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.SetInt("LevelEndScore",score);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",target);
			Application.LoadLevel("Startup");
		}
		
		if(GUI.Button (new Rect(Screen.width/2-60, Screen.height/6 - 40, 60, 60),"" ,quitStyle))
		{
			// Switches OnGUI to the exit dialog and saves the same four keys as the main-menu
			// button, without changing scene.
			isResultScreen=false;
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.SetInt("LevelEndScore",score);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",target);
		}
	}
	
	public void OnGameOver(int windowID)
	{
		// Shows the ad once, on the first call of the game-over window, then clears the static
		// flag.
		if(isAds)
		{
		adManager.ShowAd("defaultZone");
		Debug.Log("call ads");
		isAds = false;
		}
		GUI.Label(new Rect(Screen.width/2-290, Screen.height/16-75,270,50),"Game Over" , blackStyle);
		GUI.Label(new Rect(Screen.width/2-290, Screen.height/16-75,270,50),"Game Over" , textStyle);
		GUI.Label(new Rect(Screen.width/2-290, Screen.height/10-90,270,50),"Score "+score.ToString() , blackStyle);
		GUI.Label(new Rect(Screen.width/2-290, Screen.height/10-90,270,50),"Score "+score.ToString() , textStyle);
		
		if(GUI.Button (new Rect(Screen.width/2-330, 100 , 70, 70),"" ,retryStyle))
		{
			// Retry keeps only target 50 and the high score, so Level is gone and a later read
			// with default 1, as in Start, gives level 1.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Target",50);
			PlayerPrefs.SetInt("HighScore",thighScore);
			Application.LoadLevel("Main");
		}
		
		if(GUI.Button (new Rect(Screen.width/2-240, 100, 70, 70),"" ,mainMenuStyle))
		{
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level",level);
			// Unlike the clear screen, game over saves the LevelEndScore read in Start, not the
			// current score.
			PlayerPrefs.SetInt("LevelEndScore",lastLevelScore);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",target);
			Application.LoadLevel("Startup");
		}
		
		if(GUI.Button (new Rect(Screen.width/2-150, 100, 70, 70),"" ,quitStyle))
		{
			isResultScreen=false;
			// LevelEndScore is read before DeleteAll so it survives the wipe.
			int endScore=PlayerPrefs.GetInt("LevelEndScore",0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.SetInt("LevelEndScore",endScore);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",target);
		}
		
		if(GUI.Button (new Rect(Screen.width/2-60, 100 , 70, 70),"" ,fbShareStyle))
		{
			fbHandler.ShareYourScore(score);
		}
		GUI.Label(new Rect(Screen.width/2-165, 165,270,30),"share" , blackStyle);
		GUI.Label(new Rect(Screen.width/2-165, 165,270,30),"Share" , textStyle);
	}
	
	public void ExitScreen()
	{
		// Positions mix buttonHeight and buttonWidth from Start; at 1080 pixels high, y is 318*1.5
		// - 90*5.2 = 477 - 468 = 9 pixels.
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.8f), buttonWidth*1.5f-(buttonHeight*5.2f),300,50),"Do You Want Exit ?",blackStyle);
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.8f), buttonWidth*1.5f-(buttonHeight*5.2f),300,50),"Do You Want Exit ?",textStyle);
		
		if(GUI.Button(new Rect(Screen.width*1.1f/2-(buttonHeight*1.4f),buttonWidth*1.5f-(buttonHeight*4.5f),90, 90),"",notExitStyle))
			isResultScreen=true;
		
		GUI.Label(new Rect(Screen.width*1.1f/2-(buttonHeight*1.4f),buttonWidth*1.5f-(buttonHeight*4.49f),90, 90),"NO",blackStyle);
		GUI.Label(new Rect(Screen.width*1.1f/2-(buttonHeight*1.4f),buttonWidth*1.5f-(buttonHeight*4.49f),90, 90),"NO",textStyle);
		
		// YES keeps the level, LevelEndScore, high score and target, resets isResultScreen, then
		// quits.
		if(GUI.Button(new Rect(Screen.width/2-(buttonHeight*2.6f),buttonWidth*1.5f-(buttonHeight*4.5f),90, 90),"",closeBtnStyle))
		{
			isResultScreen=true;
			int endScore=PlayerPrefs.GetInt("LevelEndScore",0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level",level);
			PlayerPrefs.SetInt("LevelEndScore",endScore);
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",target);
			Application.Quit();
		}
		
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.6f),buttonWidth*1.5f-(buttonHeight*4.5f),90, 90),"YES",blackStyle);
		GUI.Label(new Rect(Screen.width/2-(buttonHeight*2.6f),buttonWidth*1.5f-(buttonHeight*4.5f),90, 90),"YES",textStyle);
	}
}
