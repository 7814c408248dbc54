/*
 * Runs one timed bottle-throwing round. Start gives each bottle plane a random texture, reads
 * score, level and one-shot shield, bomb and bonus flags from PlayerPrefs, clears those flags, and
 * spawns the first thrower. Update turns a press on a "Player(Clone)" object and its release into
 * a sideways impulse through DoInput, and LateUpdate spawns the next thrower. GotHit marks bottles
 * broken, and Update refills the row once every bottle in a normal round is hit. OnGUI draws the
 * HUD, starts timeUP when the countdown passes zero, and shows a pause window.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BottleGame : MonoBehaviour {
	public Texture2D[] Bottels;
	public Texture2D[] BrokenBottels;
	public Material[] BrokenBottelsAnimation;
	public GameObject BrokeAnimation;
	public GameObject Player;
	/// <summary>
	/// Holds a Bottels index for each slot. The same index picks from BrokenBottels and
	/// BrokenBottelsAnimation, so those arrays need at least as many entries as Bottels.
	/// </summary>
	private int[] BootlePattern;
	public bool[] BootleHits;
	public int maxBottle;
	public GameObject[] BottlePlane;
	public Transform SpwanPoint;
	public bool ForceAdded;
	/// <summary>
	/// Counts GotHit calls since the last refill. Update compares it with maxBottle and with 5.
	/// </summary>
	private int HitCount;

	Vector3 touchStart, touchEnd;
	bool touched;
	public bool pauseScreen;
	/// <summary>
	/// Static, so it keeps its value across scene loads. It gates all throw input and is false
	/// while the pause window is open.
	/// </summary>
	static public bool stopPlayerInstance = true;

	RaycastHit hit;
	GameObject CurrentPlayer;
	public int IncrementScore;
	public GameObject shield;
	public GameObject stars;
	private float shieldInterval;
	private float lastShieldTime;
	private float BombInterval;
	private float lastBombTime;
	public GameObject bombObj;

	//new global variables
	public GUIStyle resumeStyle;
	public GUIStyle menuStyle;
	public GUIStyle pauseStyle;
	public GUIStyle restartStyle;
	public GUIStyle img;

	public GUIStyle leftblueStyle;
	public GUIStyle rightblueStyle;
	public GUIStyle leftblackStyle;
	public GUIStyle rightblackStyle;
	
	public int level;
	public int timelimit;
	public float endTime;
	public bool gameStart;
	private int timeLeft;
	private float fScore;
	private int iScore;
	public bool ispause;
	public float pauseTime;
	public float timer;
	private bool istimeup;
	private bool isShield;
	private bool isBomb;
	private bool isBonus;
	private int thighScore;
	public Transform timeupPos;
	public GameObject TimeupObj;
	public AudioClip timeAudio;

	private int buttonHeight;
	private int buttonWidth;
	public AudioClip starSound;

	public int initialScorebeforeBombHit;

	public virtual void Start () {

		IncrementScore = 1;

		// Starting fScore at the saved score keeps the OnGUI counter from climbing up from zero.
		fScore = PlayerPrefs.GetInt ("Score", 0);
		iScore = Mathf.FloorToInt (fScore);
		thighScore = PlayerPrefs.GetInt ("HighScore", 0);
		initialScorebeforeBombHit = PlayerPrefs.GetInt("Score");

		// BottlePlane must hold at least maxBottle entries, and each must carry a BottleColider.
		BootlePattern = new int[maxBottle];
		BootleHits = new bool[maxBottle];
		
		// create bottle image pattern
		for (int x = 0; x < maxBottle; x++) {
			BootlePattern[x] = Random.Range(0, Bottels.Length);
			BootleHits[x] = false;
			// generating bottle noBroken
			BottlePlane[x].GetComponent<Renderer>().material.mainTexture = Bottels[BootlePattern[x]]; 
			((BottleColider) BottlePlane[x].GetComponent( typeof(BottleColider) )).isBroken = false;

		}
		// create the first player;
		Instantiate(Player, SpwanPoint.position, Quaternion.identity);
		PlayerPrefs.SetInt("IncrementScore", 1);

		if (PlayerPrefs.GetInt("isShield", 0) == 0)
			isShield = false;
		else {
			isShield = true;
			// Integer example at Level 1: Random.Range(5,10) gives 5 to 9, so (60-6)/2=27 down to
			// (60-10)/2=25 seconds before the first shield.
			shieldInterval = (60-(PlayerPrefs.GetInt("Level",1)+Random.Range(5,10)))/2;
			lastShieldTime=Time.time;
			// Clearing the flag limits the shield to this round only.
			PlayerPrefs.SetInt("isShield", 0);
		}

		if (PlayerPrefs.GetInt("isBomb", 0) == 0)
			isBomb = false;
		else
		{
			isBomb = true;
			// At Level 1, Random.Range(3,8) gives 3 to 7, so the first bomb comes after 56 down to
			// 52 seconds.
			BombInterval = 60-(PlayerPrefs.GetInt("Level",1) + Random.Range(3,8));
			lastBombTime=Time.time;
			PlayerPrefs.SetInt("isBomb", 0);
		}

		Debug.Log("isBonus"+PlayerPrefs.GetInt("isBonus"));
		// A bonus round overrides the other modes, giving 30 seconds with no bombs or shields.
		if (PlayerPrefs.GetInt("isBonus", 0) == 0)
		{
				isBonus = false;
				timelimit = 60;
				timeLeft = timelimit;
				timer = timelimit;
		}
		else
		{
				timelimit = 30;
				timeLeft = timelimit;
				timer = timelimit;
				isBonus = true;
				isBomb = false;
				isShield = false;
			
			PlayerPrefs.SetInt("isBonus", 0);
		}

		buttonHeight = Screen.height/12;
		buttonWidth = (int)(buttonHeight*3.54f);
		// Time.timeScale persists across scene loads, and leaving from the pause window keeps the
		// 0 set by pauseGame, so it is restored here.
		Time.timeScale = 1;
	}
	
	public virtual void saveGameState(){

		PlayerPrefs.SetInt("Score",PlayerPrefs.GetInt ("Score", 0) );
	}
	
	/// <summary>
	/// Saves the score read in Start under InitialScoreBombHit. Setting istimeup stops further
	/// throws and spawns during the one-second wait before the scene change.
	/// </summary>
	public virtual IEnumerator BombHit(){

		PlayerPrefs.SetInt ("InitialScoreBombHit",initialScorebeforeBombHit);
		PlayerPrefs.SetInt ("HighScore", thighScore);
		PlayerPrefs.SetInt("Target", PlayerPrefs.GetInt("Target"));
		istimeup = true;
		yield return new WaitForSeconds (1);
		Application.LoadLevel ("BombHit");
		
	}


	
	/// <summary>
	/// Plays the sound and shows the time-up object. Setting istimeup blocks throws, shield spawns
	/// and bomb spawns for the 1.5 seconds before Levels loads.
	/// </summary>
	public virtual IEnumerator timeUP(){
		GetComponent<AudioSource>().PlayOneShot(timeAudio);
		istimeup = true;
		saveGameState();
		Instantiate (TimeupObj, timeupPos.position, Quaternion.identity);
		yield return new WaitForSeconds (1.5f);
		Application.LoadLevel ("Levels");
	}

	public virtual void pauseGame(){
		// Uses realtime because it keeps running while timeScale is 0. resumeGame moves endTime
		// forward by the paused span.
		PlayerPrefs.SetFloat("pausetime",Time.realtimeSinceStartup);
		pauseTime = Time.realtimeSinceStartup;
		Time.timeScale = 0;
		ispause = true;
	}

	public virtual void resumeGame(){
		endTime += Time.realtimeSinceStartup - PlayerPrefs.GetFloat("pausetime");
		ispause = false;
		Time.timeScale = 1;
	}

	public virtual void  OnGUI () {
		GUI.Label(new Rect(Screen.width/2-40,15,250, 30), "Score : "+iScore.ToString(),leftblackStyle);
		GUI.Label(new Rect(Screen.width/2-40,18,250, 30), "Score : "+iScore.ToString(),leftblueStyle);
		// Each OnGUI call moves the shown score 0.1 toward the saved one. OnGUI can run several
		// times per frame, so the speed depends on GUI events.
		if (fScore < PlayerPrefs.GetInt ("Score", 0)) {
			fScore += 0.1f;
			iScore = Mathf.FloorToInt(fScore);
		}
		string targetText = isBonus ? "Bonus Stage" : "Target : " + PlayerPrefs.GetInt ("Target");
		GUI.Label(new Rect(15,Screen.height - 35,180, 30), targetText,leftblackStyle);
		GUI.Label(new Rect(15,Screen.height - 38,180, 30), targetText,leftblueStyle);
		GUI.Label(new Rect(Screen.width - 120,Screen.height - 35,150, 30), "Level : "+PlayerPrefs.GetInt ("Level", 1).ToString(),rightblackStyle);
		GUI.Label(new Rect(Screen.width - 120,Screen.height - 38,150, 30), "Level : "+PlayerPrefs.GetInt ("Level", 1).ToString(),rightblueStyle);
		// timeLeft goes negative only once timer drops below 0 (FloorToInt(-0.1) is -1), so "0"
		// stays visible for the last second. The istimeup check keeps timeUP from starting twice.
		if (timeLeft < 0 && !istimeup) {
			istimeup = true;
			StartCoroutine(timeUP());
		} else {
			int showTime = (timeLeft <= 0) ? 0 : timeLeft;
			GUI.Label(new Rect(15,15,200, 30), "Time : "+showTime.ToString(),rightblackStyle);
			GUI.Label(new Rect(15,18,200, 30), "Time : "+showTime.ToString(),rightblueStyle);
		}
		// Pausing also sets stopPlayerInstance to false, which turns off throw input until a
		// window button resets it.
		if (GUI.Button (new Rect (Screen.width - 80, 15, 60, 60), "", pauseStyle)) {
			pauseGame();
			pauseScreen = true;
			stopPlayerInstance = false;
			
		}
		if (pauseScreen)	{
			GUI.Window (0, new Rect (Screen.width / 2 - 190, Screen.height / 2 - 200, 400, 200), PauseScreen, "", img);
		}
	}
	
	/// <summary>
	/// Window callback for the pause screen. Rects here are relative to the window, not the screen.
	/// </summary>
	public virtual void PauseScreen (int windowID)
	{
		GUI.Label(new Rect(Screen.width/2-240,20,200, 50), "Game Pause",rightblueStyle);
		if (GUI.Button (new Rect (Screen.width/2 - 320, 100, 80, 80), "", resumeStyle)) {
			resumeGame();
			stopPlayerInstance = true;
			pauseScreen = false;
   		}
		if (GUI.Button (new Rect (Screen.width/2 - 200, 100, 80, 80), "", menuStyle)) {
			pauseScreen = false;
			stopPlayerInstance = true;
			PlayerPrefs.SetInt("HighScore",thighScore);
			PlayerPrefs.SetInt("Target",PlayerPrefs.GetInt("Target"));
			Application.LoadLevel ("Startup");
		}
		if (GUI.Button (new Rect (Screen.width/2 - 75, 100, 80, 80), "", restartStyle)) {
			//restart level;
			stopPlayerInstance = true;
			pauseScreen = false;
			// Restart wipes every saved key, including level, score and mode flags, and then
			// restores only Target at 50 and the high score.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Target",50);
			PlayerPrefs.SetInt("HighScore",thighScore);
			Application.LoadLevel ("Main");
		}
	}

	public virtual void CreateShield ()
	{

		// Random.Range with int arguments excludes maxBottle, so the result is a valid slot index.
		int bottleIndex = Random.Range(0, maxBottle);
		Vector3 spawnPostion = BottlePlane [bottleIndex].transform.position;
		Instantiate (shield, spawnPostion, Quaternion.Euler (0, 180, 180));
	}

	public virtual void CreateBomb ()
	{
		
		int bottleIndex = Random.Range(0, maxBottle);
		Vector3 spawnPostion = BottlePlane [bottleIndex].transform.position;
		// Moves the bomb down one unit and back half a unit from the bottle's position.
		spawnPostion.y -= 1;
		spawnPostion.z -= 0.5f;

		Instantiate (bombObj, spawnPostion, Quaternion.Euler (90, 180, 0));
	}
	/// <summary>
	/// Breaks the bottle at slot pos. In a bonus round it redraws that slot with a fresh random
	/// bottle after 0.5 seconds, because the refill in Update skips bonus rounds.
	/// </summary>
	public virtual IEnumerator GotHit (int pos)
	{
	
		BootleHits[pos]=true;
		BottlePlane[pos].GetComponent<Renderer>().material.mainTexture = BrokenBottels[BootlePattern[pos]];
		// The material is set on the BrokeAnimation prefab itself before instantiating, so the
		// clone plays the animation matching this bottle.
		BrokeAnimation.GetComponent<Renderer>().material = BrokenBottelsAnimation[BootlePattern[pos]];
		HitCount += 1;
		Instantiate(BrokeAnimation, BottlePlane[pos].transform.position, Quaternion.identity);
		if (isBonus) {
			
			yield return new WaitForSeconds(0.5f);
			BootlePattern[pos] = Random.Range(0, Bottels.Length);
			BootleHits[pos]=false;
			// generating bottle noBroken
			BottlePlane[pos].GetComponent<Renderer>().material.mainTexture = Bottels[BootlePattern[pos]];
			((BottleColider) BottlePlane[pos].GetComponent( typeof(BottleColider) )).isBroken=false;

		}
	}

	public virtual void ContinueHit ()
	{
		// Streak multiplier, stored in PlayerPrefs so other code can read it. MissHit sets it back
		// to 1.
		IncrementScore += 1;
		PlayerPrefs.SetInt("IncrementScore", IncrementScore);
	}
	
	public virtual void MissHit ()
	{	//continueHit is reset
		IncrementScore = 1;
		PlayerPrefs.SetInt("IncrementScore", IncrementScore);
	}

	public virtual void Update () {

		if(stopPlayerInstance)
		{	//Touch input
			if (Input.touchCount > 0){
				Touch touch = Input.touches[0];

				// Raycasts on every frame a touch exists and remembers the thrower under the
				// finger. The match depends on Unity's "(Clone)" suffix on instantiated objects.
				Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) 
				{
					if (hit.collider.gameObject.name == "Player(Clone)")
					{
						CurrentPlayer = hit.collider.gameObject;
						touched = true;
					}
				}

				if(touch.phase == TouchPhase.Began)
					touchStart = touch.position;
				// Release fires the throw, except after time is up.
				if((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && !istimeup){
					touchEnd = touch.position;
					DoInput();
				}
			}
		}

		if (Input.GetKey(KeyCode.Escape)){	
			stopPlayerInstance = true;
			Application.LoadLevel("Startup");
		} 
		// The countdown starts only after the first DoInput call sets gameStart, and it halts
		// while paused.
		if (gameStart && !ispause) {
			timer -= Time.deltaTime;
			timeLeft = Mathf.FloorToInt (timer);
		}

		if(stopPlayerInstance)
		{
			// Mouse path for the same pick-and-release gesture. The press records the start point,
			// and the button-up below throws.
			if(Input.GetButtonDown("Fire1")) { // running on both platfomrs - windows and android
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) 
				{
					if (hit.collider.gameObject.name == "Player(Clone)")
					{
						CurrentPlayer = hit.collider.gameObject;
						touched = true;
					}
				}
				touchStart = Input.mousePosition;
			}
		}
		if(stopPlayerInstance && Input.GetButtonUp("Fire1") && !istimeup)
		{
			touchEnd = Input.mousePosition;
			DoInput();
		}
		// HitCount is reset first so the refill is not started again on later frames while
		// AllNewBottle waits its one second.
		if (HitCount == maxBottle && !isBonus) {
			HitCount = 0;
			StartCoroutine(AllNewBottle());
		}
		// HitCount stays 5 until the next hit, so this Find runs every frame in between.
		if (HitCount == 5 && !isBonus) {
			var shieldObject = GameObject.Find("Shield(Clone)");
			if (shieldObject != null)
				Destroy(shieldObject);
		}
		if(isShield && Time.time-lastShieldTime > shieldInterval && !istimeup){
			// Later intervals are 15 to 29 seconds because the int maximum is excluded.
			shieldInterval=Random.Range(15,30);
			CreateShield();
			lastShieldTime=Time.time;
		}
			
		if(isBomb && Time.time-lastBombTime > BombInterval && !istimeup){
			BombInterval=Random.Range(15,30);
			CreateBomb();
			lastBombTime=Time.time;
		}

		
	}

	public virtual IEnumerator AllNewBottle() {
		// Needs maxBottle of at least 3, because the stars appear at slot 2.
		Instantiate(stars, BottlePlane[2].transform.position,Quaternion.identity);
		GetComponent<AudioSource>().PlayOneShot(starSound);
		yield return new WaitForSeconds(1);
	    for (int i=0; i<maxBottle; i++) {
			BootlePattern[i] = Random.Range(0, Bottels.Length);
			BootleHits[i]=false;
			// generating bottle noBroken
			BottlePlane[i].GetComponent<Renderer>().material.mainTexture = Bottels[BootlePattern[i]]; 
			((BottleColider) BottlePlane[i].GetComponent( typeof(BottleColider) )).isBroken=false;
		}
	}
			
	public virtual void DoInput ()
	{	
		//check if ball is touched
		if (touched) {
			
			// Clearing touched makes a release throw only once for each press on a thrower.
			touched = false;
			
			Vector3 touchedPoint = new Vector3 ();
			Vector3 releasedPoint = new Vector3 ();
			
			// Both screen points are projected to world space at near-plane depth. Only their x
			// difference is kept, because y is zeroed and z is fixed.
			touchStart.z = Camera.main.nearClipPlane - 0.1f;
			touchEnd.z = Camera.main.nearClipPlane - 0.08f;
			
			touchedPoint = Camera.main.ScreenToWorldPoint (touchStart);
			releasedPoint = Camera.main.ScreenToWorldPoint (touchEnd);
			
			Vector3 force = releasedPoint - touchedPoint;
			force.y = 0;
			// Example: a swipe 0.1 world units to the right gives force (0.1,0,0.2)*50 = (5,0,10).
			// The forward push is constant, and the swipe only steers.
			force.z = 0.2f;

			// force into the ball
			CurrentPlayer.GetComponent<Rigidbody>().AddForce (force * 50,ForceMode.Impulse);
			CurrentPlayer.GetComponent<Rigidbody>().AddTorque(10000, 0, 0);
			// Defers the next spawn to LateUpdate, after this frame's impulse has been applied.
			CreatePlayer();
			
		}
		// The first release starts the clock even if no thrower was pressed.
		if(!gameStart){
			gameStart=true;
			endTime=Time.realtimeSinceStartup+timelimit;
		}
	}

	public virtual void CreatePlayer ()
	{
		ForceAdded = true;
	}

	public virtual void LateUpdate ()
	{
		// Spawns at most one new thrower per frame for each queued throw.
		if(ForceAdded){
			ForceAdded=false;
			Instantiate(Player, SpwanPoint.position, Quaternion.identity);
		}
	}
}
