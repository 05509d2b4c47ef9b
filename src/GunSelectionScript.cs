/*
 * Runs the in-game gun picker and the countdown of remaining use time for the chosen gun. Each
 * gun's remaining time is kept in PlayerPrefs under "<gun>_Time" and its skin state under
 * "<gun>_Skin". When "Level_Completed" is missing or equals "NotSet", Start hides the picker,
 * chooses "Sniper AK47" and fires GunSelectionClicked at once; otherwise it shows the picker and
 * fills every gun's timer label and button. SelectGun accepts a gun only if its stored time is
 * above zero. It then starts both the per-frame countdown in Update and the LoadingStart
 * coroutine, which fires GunSelectionClicked when it ends. While the component is enabled,
 * DisableThis is subscribed to that delegate, so firing it resumes time, applies the gun's
 * textures and hides the picker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GunSelectionScript : MonoBehaviour {

	public Text ShotGunText;
	public Text MP5Text;
	public Text M4Text;
	public Text AK47Text;
	/// <summary>
	/// DefaultSprite, PurchaseSprite and SpriteReference share one gun order, the one
	/// ChangeSpriteImage uses: 0 Sniper AK47, 1 Sniper assault, 2 Sniper F, 3 Sniper K.
	/// </summary>
	public Sprite[] DefaultSprite; 
	public Sprite[] PurchaseSprite; 
	public Image[] SpriteReference;
	[HideInInspector]
	public bool isTimeStart;
	public float CountDownTimer;
	public string currentSelectedGun;
	[HideInInspector]
	public float minutes, seconds;
	/// <summary>
	/// Buttons follow the same 0 to 3 gun order. ButtonsColor[0] is the sprite for an unavailable
	/// gun and ButtonsColor[1] the one for an available gun.
	/// </summary>
	public Button[] Buttons;
	public Sprite[] ButtonsColor;
	/// <summary>
	/// StartGameWithSelection and LoadingStart invoke this without a null check, so they depend on
	/// OnEnable having added DisableThis.
	/// </summary>
	public delegate void OnGunSelection();
	public OnGunSelection GunSelectionClicked;
	/// <summary>
	/// Invoked from Update once the running countdown reaches zero; a null value is checked before
	/// the call.
	/// </summary>
	public delegate void WeaponTimeExpireed();
	public WeaponTimeExpireed WPN_Expired;
	/// <summary>
	/// Whole seconds shown on the loading counter. LoadingStart rewrites it every frame, so its
	/// initial 5 never shows.
	/// </summary>
	int tempLoadingCountDown = 5;
	public GameObject LoadingPanel;
	/// <summary>
	/// Original text colour of the first button, captured in Start; UpdateButtonsColor restores it
	/// on every button whose gun is available again.
	/// </summary>
	Color tempColor;
	public GameObject GunSelectionPanel;
	public Text LoadingCounter;
	/// <summary>
	/// One entry per gun. Material i gets SkinTexture[i] or DefaultTexture[i], so both arrays need
	/// at least as many items as Mat_Ref.
	/// </summary>
	[System.Serializable]
	public class GunsTextures{

		public string GunName;
		public Material[] Mat_Ref;
		public Texture[] DefaultTexture;
		public Texture[] SkinTexture;

	}

	public GunsTextures[] gunsTexture;

	// Use this for initialization
	void Start () {
		
		IntegrationManager.Instance.UpdateAnalytics("InGame Gun Selection Screen");

		// On this path isTimeStart stays false, so Update runs no countdown for the auto-picked
		// gun.
		if (!PlayerPrefs.HasKey ("Level_Completed") || PlayerPrefs.GetString ("Level_Completed").Equals ("NotSet")) {
			GunSelectionPanel.SetActive (false);
			currentSelectedGun = "Sniper AK47";
			// Unity calls OnEnable before Start, so DisableThis is already subscribed when this
			// fires.
			StartGameWithSelection ();
		} else {
			GunSelectionPanel.SetActive (true);
			// Captured before UpdateAllText, because that call can repaint this button's text
			// white.
			tempColor = Buttons [0].GetComponentInChildren<Text> ().color;
			UpdateAllText ();
		}

		// Runs on both branches, so the picker's sprites match each gun's skin state even while
		// the panel is hidden.
		UpdateSprite ();

	}

	void UpdateSprite()
	{
		// The Image's GameObject name is used as the gun name. It must match one of the four names
		// in ChangeSpriteImage, or that sprite stays unchanged.
		foreach (Image iRef in SpriteReference) {
			if (PlayerPrefs.GetString (iRef.name + "_Skin").Equals ("ApplySkin")) {
				ChangeSpriteImage (iRef.name, "Buy");
			} else
				ChangeSpriteImage (iRef.name, "default");
		}
	}

	void UpdateGunTexture()
	{

		// Only entries whose GunName equals currentSelectedGun change. Setting
		// Material.mainTexture affects every renderer that shares that material.
		foreach (GunsTextures gTx in gunsTexture) {
			if (gTx.GunName.Equals (currentSelectedGun)) {
				if (PlayerPrefs.GetString (currentSelectedGun + "_Skin").Equals ("ApplySkin")) {

					for (int i = 0; i < gTx.Mat_Ref.Length; i++) {
						
						gTx.Mat_Ref [i].mainTexture = gTx.SkinTexture [i];
					}
				} else {

					for (int i = 0; i < gTx.Mat_Ref.Length; i++) {

						gTx.Mat_Ref [i].mainTexture = gTx.DefaultTexture [i];						
					}
				}
			}
		}
	}

	/// <summary>
	/// A name outside the four cases falls through both switches and leaves every sprite untouched.
	/// </summary>
	void ChangeSpriteImage(string GunName,string SkinType){
		print ("GunName"+GunName);
		if (SkinType.Equals ("Buy")) {
			switch (GunName) {
			case "Sniper AK47":
				SpriteReference [0].sprite = PurchaseSprite [0];
				break;
			case "Sniper assault":

				SpriteReference [1].sprite = PurchaseSprite [1];
				break;
			case "Sniper F":

				SpriteReference [2].sprite = PurchaseSprite [2];
				break;
			case "Sniper K":

				SpriteReference [3].sprite = PurchaseSprite [3];
				break;


			}
		} else {

			switch (GunName) {
			case "Sniper AK47":
				SpriteReference [0].sprite = DefaultSprite [0];
				break;
			case "Sniper assault":

				SpriteReference [1].sprite = DefaultSprite [1];
				break;
			case "Sniper F":

				SpriteReference [2].sprite = DefaultSprite [2];
				break;
			case "Sniper K":

				SpriteReference [3].sprite = DefaultSprite [3];
				break;


			}
		}
	}

	void OnEnable()
	{
		GunSelectionClicked += DisableThis;
	}

	/// <summary>
	/// Balances the += in OnEnable, so repeated enable and disable cycles never add DisableThis
	/// more than once.
	/// </summary>
	void OnDisable()
	{
		GunSelectionClicked -= DisableThis;
	}
	
	// Update is called once per frame
	void Update () {
		if (isTimeStart) {
			// Uses scaled deltaTime: while Time.timeScale is 0 the gun's time does not drop, and
			// it resumes once DisableThis sets the scale to 1.
			CountDownTimer -= Time.deltaTime;
			// Computed from the unrounded timer, e.g. 125.4 gives 2 and 5.4; the label is
			// formatted separately, with rounding, by UpdateTimerText.
			minutes = Mathf.Floor(CountDownTimer / 60);
			seconds = CountDownTimer % 60;
			UpdateTimerText (currentSelectedGun,CountDownTimer);
			// Written every frame, so the remaining time survives leaving the scene in the middle
			// of a countdown.
			PlayerPrefs.SetFloat (currentSelectedGun + "_Time", CountDownTimer);
			if (CountDownTimer <= 0) {
				isTimeStart = false;
				// Clamped so a small overshoot such as -0.02 is stored as 0. SelectGun then
				// rejects this gun, since 0 is not above 0.
				CountDownTimer = 0;
				PlayerPrefs.SetFloat (currentSelectedGun + "_Time", CountDownTimer);
				UpdateTimerText (currentSelectedGun, 0);
				if (WPN_Expired != null) {
					WPN_Expired.Invoke ();
				}
			}
		}
	}

	public void SelectGun(string GunName)
	{
		foreach (GunStoreController.GunStats gStat in GunStoreController.Instance.AllGunsStat) {
			if (gStat.GunName.Equals (GunName)) {
				// CountDownTimer is overwritten with the stored value even when that value is 0,
				// though nothing starts. A name missing from AllGunsStat changes nothing.
				CountDownTimer = PlayerPrefs.GetFloat (gStat.GunName + "_Time");
				if (CountDownTimer > 0) {
					currentSelectedGun = gStat.GunName;
					isTimeStart = true;
					StartCoroutine (LoadingStart ());
				}
			}
		}
	}

	void StartGameWithSelection()
	{
		GunSelectionClicked.Invoke ();
	}

	IEnumerator LoadingStart()
	{
		// Starts at 6 so the integer cast shows 5 for the first full second; e.g. 5.4 remaining
		// shows "5", and below 1 it shows "Let's Go".
		float remaining = 6;
		LoadingPanel.SetActive (true);
		while (remaining > 0) {
			// Uses unscaled time, so the count runs on while Time.timeScale is 0; the timer is
			// decremented by unscaled steps of 1 per second.
			remaining = Mathf.MoveTowards (remaining, 0, 1 * Time.unscaledDeltaTime);
			tempLoadingCountDown = (int)remaining;
			if (tempLoadingCountDown == 0) {
				LoadingCounter.text = "Let's Go";
			} else {
				LoadingCounter.text = tempLoadingCountDown.ToString();
			}
			yield return null;
		}
		// Real time as well; the 1.5 s pause happens after "Let's Go" appears.
		yield return new WaitForSecondsRealtime(1.5f);
		// Fires DisableThis through the subscription made in OnEnable.
		GunSelectionClicked.Invoke ();
		yield return null;
	}

	public void DisableThis()
	{
		// Restored first, so gameplay and the scaled countdown in Update move again.
		Time.timeScale = 1;
		UpdateGunTexture ();
		GunSelectionPanel.SetActive (false);
		IntegrationManager.Instance.UpdateAnalytics ("Game Play Screen");
	}

	public void UpdateAllText()
	{
		// Refreshes every gun's label and button from its stored time. The overload
		// UpdateAllText(string, string) sets a single label instead.
		foreach (GunStoreController.GunStats gStat in GunStoreController.Instance.AllGunsStat) {
			float CountDown = GunStoreController.Instance.GetGunTime (gStat.GunName);

			UpdateTimerText (gStat.GunName, CountDown);
		}

	}

	/// <summary>
	/// Formats rounded seconds as mm:ss with zero padding, e.g. 125.4 gives Mins 2 and seconds 5, shown
	/// as "02:05".
	/// </summary>
	void UpdateTimerText(string GunName,float CountDown){
		float Mins = Mathf.Floor(Mathf.Round(CountDown) / 60);
		float tempSeconds = Mathf.Round(CountDown) % 60;
		string MainText = string.Empty;

		// Values from 0 to 9 get a leading zero and larger values print as they are, e.g. 725
		// seconds gives "12:05".
		if (Mathf.Round (Mins) >= 0 && Mathf.Round (Mins) < 10)
			MainText = "0" + Mathf.Round (Mins);
		else {
			MainText =  Mathf.Round (Mins).ToString();
		}


		if (Mathf.Round (tempSeconds) >= 0 && Mathf.Round (tempSeconds) < 10)
		{MainText = MainText + ":0" + Mathf.Round (tempSeconds);} else {
			MainText = MainText + ":" + Mathf.Round(tempSeconds);
		}

		UpdateAllText (GunName, MainText);
		// The button uses the unrounded time: with 0.3 s left the label reads "00:00", but the
		// button still shows "Select Gun" because 0.3 is above 0.
		UpdateButtonsColor (GunName, CountDown);

	}

	/// <summary>
	/// Gun to label mapping: "Sniper AK47" goes to ShotGunText, "Sniper assault" to M4Text, "Sniper
	/// F" to MP5Text and "Sniper K" to AK47Text. Any other name changes no label.
	/// </summary>
	public void UpdateAllText(string GunName,string time){
		switch (GunName) {
		case "Sniper AK47":
			UpdateShoGunText (time);

			break;
		case "Sniper assault":
			UpdateM4Text (time);
			break;
		case "Sniper F":
			UpdateMP5Text (time);
			break;
		case "Sniper K":
			UpdateAK47Text (time);
			break;
		}
	}

	/// <summary>
	/// A time of 0 or below gives white "not available" text. Above 0, the text reads "Select Gun"
	/// in tempColor.
	/// </summary>
	public void UpdateButtonsColor(string GunName,float time)
	{
		switch (GunName) {
		case "Sniper AK47":
			if (time <= 0) {
				Buttons [0].GetComponent<Image> ().sprite = ButtonsColor [0];
				Buttons [0].GetComponentInChildren<Text> ().text = "not available";
				Buttons [0].GetComponentInChildren<Text> ().color = Color.white;
			} else {
				Buttons [0].GetComponent<Image> ().sprite = ButtonsColor [1];
				Buttons [0].GetComponentInChildren<Text> ().text = "Select Gun";
				Buttons [0].GetComponentInChildren<Text> ().color = tempColor;
			}
			break;
		case "Sniper assault":
			if (time <= 0) {
				Buttons [1].GetComponent<Image> ().sprite = ButtonsColor [0];
				Buttons [1].GetComponentInChildren<Text> ().text = "not available";
				Buttons [1].GetComponentInChildren<Text> ().color = Color.white;
			} else {
				Buttons [1].GetComponent<Image> ().sprite = ButtonsColor [1];
				Buttons [1].GetComponentInChildren<Text> ().text = "Select Gun";
				Buttons [1].GetComponentInChildren<Text> ().color =  tempColor;
			}
			break;
		case "Sniper F":
			if (time <= 0) {
				Buttons [2].GetComponent<Image> ().sprite = ButtonsColor [0];
				Buttons [2].GetComponentInChildren<Text> ().text = "not available";
				Buttons [2].GetComponentInChildren<Text> ().color = Color.white;
			} else {
				Buttons [2].GetComponent<Image> ().sprite = ButtonsColor [1];
				Buttons [2].GetComponentInChildren<Text> ().text = "Select Gun";
				Buttons [2].GetComponentInChildren<Text> ().color = tempColor;
			}
			break;
		case "Sniper K":
			if (time <= 0) {
				Buttons [3].GetComponent<Image> ().sprite = ButtonsColor [0];
				Buttons [3].GetComponentInChildren<Text> ().text = "not available";
				Buttons [3].GetComponentInChildren<Text> ().color = Color.white;
			} else {
				Buttons [3].GetComponent<Image> ().sprite = ButtonsColor [1];
				Buttons [3].GetComponentInChildren<Text> ().text = "Select Gun";
				Buttons [3].GetComponentInChildren<Text> ().color =  tempColor;
			}
			break;

		}
	}

	/// <summary>
	/// Each of the four label setters puts "REMAINING " in front of the formatted time.
	/// </summary>
	public void UpdateShoGunText(string time)
	{
		ShotGunText.text = "REMAINING "+time;
		
	}
	public void UpdateMP5Text(string time)
	{
		MP5Text.text = "REMAINING "+time;
	}

	public void UpdateM4Text(string time)
	{
		M4Text.text = "REMAINING "+time;
	}

	public void UpdateAK47Text(string time)
	{
		AK47Text.text = "REMAINING "+time;
	}

}
