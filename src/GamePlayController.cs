/*
 * Runs one level of a timed shooting mission: Awake reads the level, target count and time limit
 * from PlayerPrefs, and GameStart, raised by the gun selection event, starts the countdown in
 * Update. The round ends in one of two coroutines. OnGameOver runs when the timer runs out or
 * PlayerDead is called, and OnGameUp runs through LevelCompleted. Each plays a popup with
 * typewriter text, and OnGameUp also writes progress keys. showLoadingBar then adds the time
 * played to the "Timer" key and leaves the scene. The static isOver flag and the isPause flag gate
 * the timer, and the pause menu sets Time.timeScale to zero.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//This scripts handles gameplay, timer and various GUI handling that appear during game

public class GamePlayController : MonoBehaviour
{
		/// <summary>
		/// Static, so the value outlives the scene; Awake sets it back to false for each level.
		/// </summary>
		public static bool isOver = false;
		
		// Level
		public int level = 0;
		public bool LoadThisLevel = false;
		public int size = 0;
		
		// Button click sound
		public AudioClip click;
		
		public GameObject pauseMenu;
		
		public NavMeshAgent agent;
		
		public int chiefs, rangers, commandors, soldiers;
		
		public float time;
		
		public AudioSource Musics;
		
		public GameObject PopObj;

		public GameObject ObjectivePanel;

		public bool isGameStarted;

		public Text GameTimerTxt;

		public int total_target;

		bool isLoading =false;
		
		public GameObject ControllerObj;
		
		//loading prefab and the message shown when a target is hit
		public GameObject loading2;
		public Text hitText;
		
		public Text targetText;
		public Text scoreTxt;
		public Image blacky;
		private string action;
		private int targetKilled;
		private bool isTimeUp = false;
		public Text progressTxt;
		private int targetKilledShotgun;

		public Text GrenateText;
		public GameObject GrenateButton;
		public GameObject MissionStatusPopUp;
		public Text LevelStatusText;
		public Text LevelStatusMsg;
		AudioSource LevelAudio;
		AudioSource LevelStatusTypeWrite;
		public AudioClip[] LevelStatusAudios;
		public AudioClip LevelSound;
		public AudioClip typeWriteAudio;

		public GunSelectionScript ref_GunSelectionScript;
		//Mission Message
		string msgMissionComplete = "well done soldier..."+"\n"+" this is not the end. It is not even the beginning of the end."+"\n"+" Go Go Go...";
		string msgMissionComplete2 = "Well done Soldier..."+"\n"+" let's move on to the next mission!";
		string msgMissionFailed = "You have failed to complete the mission "+"\n"+" be sharp next time";
		int myScore = 0;
		int myBonus = 0;
		public GameObject CanvasObj;
		public bool isPause = false;

		/// <summary>
		/// Update the text showing the progress of the shooting game.
		/// </summary>
		/// <param name="value">Value.</param>
		public void UpdatePressText(int value){
    	progressTxt.text = value +" Enemy left";
		}

		/// <summary>
		/// when player is shot, stop the game.
		/// </summary>
		public void PlayerDead(){
        isGameStarted = false;
        StartCoroutine (OnGameOver ());
		}
		
		/// <summary>
		/// The two AudioSources are added at runtime, so the level popup sound and the typing sound
		/// can play without cutting into each other or into the click source from GetComponent.
		/// </summary>
		void Awake(){
			LevelAudio=gameObject.AddComponent<AudioSource>();
			LevelStatusTypeWrite = gameObject.AddComponent<AudioSource>();
			//set music
			if(PlayerPrefs.GetString("Musics").Equals("True")){
				Musics.Play();
			}
			else{
				Musics.Stop();
			}
			// Grab the reference to the gun selection
			if (ref_GunSelectionScript == null)
			{
				ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
			}
			
			//set black screen to clear before level appear
			blacky.CrossFadeAlpha(0f, .01f, true);
			isPause = false;
			isOver = false;
			hitText.CrossFadeAlpha(0f,1f, true);	
			//Grab the level and the total target
			level = PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") - 1;
			IntegrationManager.Instance.UpdateAnalytics("LevelStatus", "Game Play", "Level_0" + (level+1), 1);
			total_target = PlayerPrefs.GetInt("GP" + PlayerPrefs.GetString("GPTarget"));
			PlayerPrefs.SetInt("LevelBonus",0);
			IntegrationManager.Instance.HideBanner ();

			// Sets the time scale back to 1 in case the previous scene was left from the pause
			// menu, which sets it to 0.
			Time.timeScale = 1;
			time = PlayerPrefs.GetFloat("GPTime");
			
			// A missing or non-positive "GPTime" falls back to level 0 with a 90 second limit.
			if(time <= 0)
				{
					level =0;
					time = 90;
				}
			
			UpdateGrenateText();
		}

		/// <summary>
		/// Unity calls Awake before OnEnable on the same object, so ref_GunSelectionScript has
		/// already been looked up here. The timer only starts once this event fires.
		/// </summary>
		private void OnEnable()
		{
			ref_GunSelectionScript.GunSelectionClicked += GameStart;
		}

		private void OnDisable()
		{
			ref_GunSelectionScript.GunSelectionClicked -= GameStart;
		}

		private void GameStart()
		{
		isGameStarted = true;
		}

		/// <summary>
		/// Hides the grenade button when the store count is zero, and otherwise shows the count on
		/// it.
		/// </summary>
		public void UpdateGrenateText()
		{
			if(GunStoreController.Instance.GetGrenadeCount() > 0)
			{
				GrenateButton.SetActive(true);
				GrenateText.text = GunStoreController.Instance.GetGrenadeCount()+" Grenade";
			}else{
				GrenateButton.SetActive(false);
			}
		}
		//count using deltaTime
		void Update()
		{
			// While paused, the timer does not move, even before Hud sets the time scale to zero.
			if (isPause)
			{
				return;
			}
			
			// isOver stops a second end-of-round coroutine from starting after one has already
			// begun.
			if(isGameStarted && !isOver)
			{
     time -= Time.deltaTime;
					
					//game timer
					float minutes = Mathf.FloorToInt(time / 60); 
					// Minutes are not wrapped at 60. At 125.4 seconds, minutes is 2, hours is 0
					// and seconds is floor(125.4 - 120) = 5, which formats as "00:2:05".
					float hours   = Mathf.FloorToInt (minutes / 60);
					float seconds = Mathf.FloorToInt(time - minutes * 60);
					GameTimerTxt.text = string.Format("{00:00}:{01:0}:{02:00}", hours, minutes, seconds);

					// Ends at under one second, so the display never shows a zero that is still
					// counting.
					if (time < 1) {
        
        time = 0;
        isGameStarted = false;
        	StartCoroutine (OnGameOver ());
      		}
			}
		}
		//adding to the level bonus
		public void addBonus(int value){
				// Adds to the "LevelBonus" key that Awake clears at the start of each level.
				PlayerPrefs.SetInt("LevelBonus",PlayerPrefs.GetInt("LevelBonus")+value);
			}
		
		//Player shooting the target
		public void getHitPoint(string name)
		{
				hitText.text = name +" Shot";	
				hitText.CrossFadeAlpha(1f,0.2f, true);
				// The text fades in over 0.2 seconds, and each call starts its own coroutine that
				// fades it out two seconds later.
				StartCoroutine(delayed());
		}

		IEnumerator delayed()
		{
		yield return new WaitForSeconds(2f);
		hitText.CrossFadeAlpha(0f,0.2f, true);
		}

		//Updating total score
		public void getHitScore(int score){
				scoreTxt.text = score.ToString();
		}

		/// <summary>
		/// Keeps running totals in fields and writes them to PlayerPrefs. "LevelBonus" is
		/// overwritten with myBonus, so this replaces any total built up by addBonus.
		/// </summary>
		public void addScoreBonus(int score, int bonus)
    {
        myScore += score;
        myBonus += bonus;
        scoreTxt.text = myScore.ToString();
        PlayerPrefs.SetInt("PlayerGameScore", myScore);
        PlayerPrefs.SetInt("LevelBonus", myBonus);
    }

		//When game is over
		public IEnumerator OnGameOver(){
			IntegrationManager.Instance.UpdateAnalytics("LevelStatus", "Game Over", "Level_0" + (level+1), 1);
			PlayerPrefs.SetString("GameStatus","GameOver");
    	    isOver = true;
			// A daily mission that fails is marked "NotDone".
			if(PlayerPrefs.GetString("GPSeries") == "Daily")
			{
				GameConstants.setDailyMission("NotDone");
			}

            Musics.Stop();
            Musics.volume = 1;
            // Index 1 of LevelStatusAudios is the failure sound; OnGameUp uses index 0.
            Musics.PlayOneShot(LevelStatusAudios[1]);

            LevelStatusText.gameObject.SetActive(false);
            LevelStatusMsg.gameObject.SetActive(false);

            // WaitForSeconds uses scaled time, so these delays stop while Time.timeScale is 0.
            yield return new WaitForSeconds(1.0f);

            LevelAudio.PlayOneShot(LevelSound);
            MissionStatusPopUp.SetActive(true);
            LeanTween.move(MissionStatusPopUp.GetComponent<RectTransform>(), Vector3.zero, .5f).setEase(LeanTweenType.easeInSine);

            yield return new WaitForSeconds(1);
            LevelAudio.PlayOneShot(LevelSound);

            // Starts the title at double size and tweens it back to normal size with an elastic
            // ease.
            LevelStatusText.transform.localScale = Vector3.one * 2;
            LevelStatusText.gameObject.SetActive(true);
            LevelStatusText.text = "Game Over";
            LeanTween.scale(LevelStatusText.gameObject, Vector3.one, .5f).setEase(LeanTweenType.easeOutElastic);

            LevelStatusMsg.gameObject.SetActive(true);
            char[] message = msgMissionFailed.ToCharArray();
            // Adds one character every 0.02 seconds to whatever text the label already has. The
            // typing sound only restarts once it has finished, so the clips don't stack up.
            foreach (char character in message)
            {
                LevelStatusMsg.text += character;
                if (!LevelStatusTypeWrite.isPlaying)
                    LevelStatusTypeWrite.PlayOneShot(typeWriteAudio);
                yield return new WaitForSeconds(0.02f);
            }

            yield return new WaitForSeconds(2);
            showLoadingBar("gameover");
		}

		//flag to know if level has been completed
		public void LevelCompleted(){
			// The first completion sets "Level_Completed". Any completion after that, once it
			// reads "true", sets "Level2_Completed".
			if(!PlayerPrefs.HasKey("Level_Completed") || PlayerPrefs.GetString("Level_Completed").Equals("NotSet")){
				PlayerPrefs.SetString("Level_Completed","true");
			}
			else if(PlayerPrefs.GetString("Level_Completed").Equals("true")){
				PlayerPrefs.SetString("Level2_Completed","true");
			}
			StartCoroutine(OnGameUp());
		}

		//game is completed
		IEnumerator OnGameUp(){
    	isOver = true;
			IntegrationManager.Instance.UpdateAnalytics("LevelStatus", "Complete", "Level_0" + (level+1), 1);
    	PlayerPrefs.SetString("GameStatus","GameUp");
    	isGameStarted = false;

            LevelStatusText.gameObject.SetActive(false);
            LevelStatusMsg.gameObject.SetActive(false);

            Musics.Stop();
            Musics.volume = 1;
            Musics.PlayOneShot(LevelStatusAudios[0]);

            yield return new WaitForSeconds(1.0f);

            LevelAudio.PlayOneShot(LevelSound);
            MissionStatusPopUp.SetActive(true);
            LeanTween.move(MissionStatusPopUp.GetComponent<RectTransform>(), Vector3.zero, .5f).setEase(LeanTweenType.easeInSine);

            yield return new WaitForSeconds(1);
            LevelAudio.PlayOneShot(LevelSound);

            LevelStatusText.transform.localScale = Vector3.one * 2;
            LevelStatusText.gameObject.SetActive(true);
            LevelStatusText.text = "Mission Complete";
            LeanTween.scale(LevelStatusText.gameObject, Vector3.one, .5f).setEase(LeanTweenType.easeOutElastic);

            LevelStatusMsg.gameObject.SetActive(true);
            string msg = string.Empty;
            // Level 0 shows the first completion message, and every other level shows the second
            // one.
            if (level == 0)
            {
                msg = msgMissionComplete;
            }
            else
            {
                msg = msgMissionComplete2;
            }
            char[] message = msg.ToCharArray();
            foreach (char character in message)
            {
                LevelStatusMsg.text += character;
                if (!LevelStatusTypeWrite.isPlaying)
                    LevelStatusTypeWrite.PlayOneShot(typeWriteAudio);
                yield return new WaitForSeconds(0.02f);
            }

            yield return new WaitForSeconds(2);

		if(PlayerPrefs.GetString("GPSeries")== "Daily") {
			GameConstants.setDailyMission("Done");
			// Saves the completion moment as DateTime.ToBinary text and starts a countdown of
			// 86400 seconds, which is 24 hours.
			PlayerPrefs.SetString("DailyMissionTime",DateTime.Now.ToBinary().ToString());
			PlayerPrefs.SetFloat("DailyMissionRemainingTime",86400);
            // "_LevelComp" only moves forward when it is exactly one more than the level just
            // played. For example, with Level 3 and LevelComp 4 it becomes 5, but with Level 2 and
            // LevelComp 4 it stays the same. Daily levels from 5 upward set it to 2.
            if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 5)
            {
                if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"))) == 1)
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
            }
            else
            {
                PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", 2);
            }
        } else if(PlayerPrefs.GetString("GPSeries")== "Support"){
				
				// Support levels follow the same rule with a limit of 10, after calling
				// GameConstants.setGameContracts.
				GameConstants.setGameContracts();
				if(PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 10)
                {
                    if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"))) == 1)
                        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
				else
                {
                    PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", 2);
                } 
			}
		else if(PlayerPrefs.GetString("GPSeries")== "Primary" || PlayerPrefs.GetString("GPSeries")== "Secondary"){
				// Primary and Secondary use a limit of 20 and have no reset branch, so from level
				// 20 upward the key is left as it is.
				if (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level") < 20)
                {
                    if ((PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") - (PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level"))) == 1)
                        PlayerPrefs.SetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp", PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp") + 1);
                }
            
		}
        yield return new WaitForSeconds(2f);
        showLoadingBar("gameup");
    }
		
		/// <summary>
		/// The "paused" path reads the action field, so pauseButtonsAction must set it first.
		/// "replay" reloads the current scene through the Loading prefab, and "main" loads "Main"
		/// and resets GameStatus and the time scale. The end-of-round statuses load "Main"
		/// directly. Every path adds this level's play time to the "Timer" key.
		/// </summary>
		public void showLoadingBar(string gameStatus){

			if(gameStatus.Equals("paused")){
				GameObject loadObj = Instantiate(loading2);
				loadObj.name = "Loading...";
				if(action.Equals("replay")){
					PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
					loadObj.GetComponent<Loading>().levelName(Application.loadedLevelName);
				}
				else if(action.Equals("main")) {
					PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
					loadObj.GetComponent<Loading>().levelName("Main");
					PlayerPrefs.SetString("GameStatus","NONE");
					Time.timeScale = 1;
				}
				// Parenting with worldPositionStays false keeps the prefab's UI layout inside the
				// canvas.
				loadObj.gameObject.transform.SetParent (CanvasObj.transform, false);
			} else if(gameStatus.Equals("gameover") || gameStatus.Equals("gameup")){
				action = gameStatus;
				PlayerPrefs.SetFloat("Timer",PlayerPrefs.GetFloat("Timer") + Time.timeSinceLevelLoad);
				SceneManager.LoadScene("Main");
			}

		}

		//from HUD
		public void pauseButtonsAction(string type){
			
			//play click sound
			if(PlayerPrefs.GetString("Sounds").Equals("True")){
				GetComponent<AudioSource>().PlayOneShot(click);
			}
			
			// Only "replay" and "main" do anything; any other type just plays the click sound.
			if(type.Equals("replay")){
				action = type;
				showLoadingBar("paused");
			}
			else if(type.Equals("main")){
				action = type;
				showLoadingBar("paused");
			}
		}

    public void setPauseStatus(bool status)
    {
        isPause = status;
    }

    public bool getPauseStatus()
    {
        return isPause;
    }
		
		public void Hud(string name){
			if(name.Equals("pause")){
				//play click sound
				if(PlayerPrefs.GetString("Sounds").Equals("True")){
					GetComponent<AudioSource>().PlayOneShot(click);
				}
				// Pausing sets isPause, stops time and places the pause menu on the canvas.
				// Nothing here resumes the game, so setPauseStatus and the time scale have to be
				// reset elsewhere.
				isPause = true;
				GameObject pauseBoard = Instantiate(pauseMenu);
				Time.timeScale = 0;
				pauseBoard.transform.SetParent (CanvasObj.transform, false);
				pauseBoard.name = "PauseMenu";
			}
		}
}
