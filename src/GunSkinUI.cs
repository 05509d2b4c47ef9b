/*
 * Drives the store panel where gun skins are bought, equipped or set back to default. Each gun's
 * skin state is stored in PlayerPrefs as "<gun>_Skin" with one of three values. "NON" shows the
 * Buy button, "ApplySkin" shows neither button, and "SetDefault" shows the Equip button. Picking a
 * gun updates the checkbox highlight, the preview sprite, the name and price, and the buttons.
 * SkinBuy spends "total_cash" and writes "ApplySkin", while Equiped and SetToDefault switch
 * between "ApplySkin" and "SetDefault". GunSelectionScript reads these same keys when it picks
 * sprites and textures.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunSkinUI : MonoBehaviour {

	/// <summary>
	/// Found by type in Awake; each button handler calls its click() before doing anything else.
	/// </summary>
	private ButtonClickActions ref_ButtonClickActions;
	[HideInInspector]
	public string SelectedGunName = string.Empty;
	public GameObject PriceLable;
	public Text GunNameText;
	public Text Price;
	public Image GunBg;
	public GameObject BuyButton;
	public GameObject EquipButton;
	public Sprite[] DefaultSprite; 
	public Sprite[] PurchaseSprite; 
	/// <summary>
	/// Order here: 0 Sniper AK47, 1 Sniper F, 2 Sniper assault, 3 Sniper K. DefaultSprite and
	/// PurchaseSprite follow the same order, which differs from GunSelectionScript.
	/// </summary>
	public Image[] checkBox;
	/// <summary>
	/// Scratch colour shared by SetCheckBoxAplha and EnableColorAlpha.
	/// </summary>
	Color tempColor;
	public GameObject StorePanel;
	public GunStoreUICnotroller ref_GunStoreUIController;
	void Awake()
	{
		ref_ButtonClickActions = FindObjectOfType<ButtonClickActions> ();
	}

	// Use this for initialization
	void Start () {
		SetInitialReference ();
	}

	void SetInitialReference()
	{
		BuyButton.SetActive (false);
		EquipButton.SetActive (false);
	}

	public void SkinBuy()
	{
		ref_ButtonClickActions.click ();
		foreach (GunStoreController.GunStats gStat in GunStoreController.Instance.AllGunsStat) {
			if (gStat.GunName.Equals (SelectedGunName)) {
				int tempPrice = gStat.GunSkinPrice;
					// Equal cash is enough: a price of 500 with 500 cash leaves 0. The skin is
					// written as "ApplySkin", so a bought skin is equipped at once.
					if (tempPrice <= PlayerPrefs.GetInt ("total_cash")) {
						PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") - tempPrice);
						ref_GunStoreUIController.UpdateCashText ();
						PlayerPrefs.SetString(gStat.GunName + "_Skin", "ApplySkin");
					ref_GunStoreUIController.OpenPurchasePopUp (gStat.GunName,"SKIN");
						ChangeSpriteImage (SelectedGunName,"Buy");
						BuyButton.SetActive (false);
						EquipButton.SetActive (false);
					PriceLable.SetActive(false);
					} else {
					ref_GunStoreUIController.OpenNotEnoughMoney();
				}
			}
		}
	}

	public void GunSelectionPressed(string GunName)
	{
		ref_ButtonClickActions.click ();
		UpdateGunSelectedReferences (GunName);
	}

	public void UpdateGunSelectedReferences(string GunName)
	{
		// Picking the gun that is already selected does nothing, so repeated taps don't redo the
		// UI.
		if (!SelectedGunName.Equals (GunName)) {
			SelectedGunName = GunName;
			// The preview always shows the purchase sprite on selection, whatever the skin state.
			ChangeSpriteImage (GunName,"Buy");
			SetCheckBoxAplha ();
			EnableColorAlpha (GunName);
			UpdateGunNameWithPrice (GunName);
			// A missing "_Skin" key reads as an empty string. It matches no branch and leaves both
			// buttons as they were.
			if (PlayerPrefs.GetString (GunName + "_Skin").Equals ("ApplySkin")) {
				BuyButton.SetActive (false);
				EquipButton.SetActive (false);
			} else if (PlayerPrefs.GetString (GunName + "_Skin").Equals ("NON")) {
				EquipButton.SetActive (false);
				BuyButton.SetActive (true);
			} else if (PlayerPrefs.GetString (GunName + "_Skin").Equals ("SetDefault")) {
				EquipButton.SetActive (true);
				BuyButton.SetActive (false);
			}
		}
	}

	public void UpdateGunNameWithPrice(string GunName)
	{
		foreach (GunStoreController.GunStats gStats in GunStoreController.Instance.AllGunsStat) {
			if (gStats.GunName.Equals (GunName)) {
				int GunSkinPrice = gStats.GunSkinPrice;
				GunNameText.text = GunName+" SKIN";
				// The price label shows only for "NON"; the price text itself is set in every
				// case.
				if (PlayerPrefs.GetString (GunName + "_Skin").Equals ("ApplySkin")) {
					PriceLable.SetActive(false);
				}else if (PlayerPrefs.GetString (GunName + "_Skin").Equals ("NON")) {
					PriceLable.SetActive(true);
				}else{
					PriceLable.SetActive(false);
				}
				Price.text = "PRICE: "+GunSkinPrice;
			}
		}
	}

	void EnableColorAlpha(string GunName)
	{
		// tempColor still holds the last checkbox's colour at alpha 0.5 from SetCheckBoxAplha,
		// which must run first. Raising the alpha to 1 highlights only the picked box.
		tempColor.a = 1;
		switch (GunName) {

		case "Sniper AK47":
			checkBox [0].color = tempColor;
			break;
		case "Sniper F":
			checkBox [1].color = tempColor;
			break;
		case "Sniper assault":
			checkBox [2].color = tempColor;
			break;
		case "Sniper K":
			checkBox [3].color = tempColor;
			break;
		}
	}

	void SetCheckBoxAplha()
	{
		// Dims every box to half alpha while keeping each box's own RGB.
		foreach (Image iRef in checkBox) {
			tempColor = iRef.color;
			tempColor.a = 0.5f;
			iRef.color = tempColor;
		}
	}

	void ChangeSpriteImage(string GunName,string SkinType){
		print ("GunName"+GunName);
		if (SkinType.Equals ("Buy")) {
			switch (GunName) {
			case "Sniper AK47":
				GunBg.sprite = PurchaseSprite [0];
				break;
			case "Sniper F":

				GunBg.sprite = PurchaseSprite [1];
				break;
			case "Sniper assault":

				GunBg.sprite = PurchaseSprite [2];
				break;
			case "Sniper K":

				GunBg.sprite = PurchaseSprite [3];
				break;


			}
		} else {

			switch (GunName) {
			case "Sniper AK47":
				GunBg.sprite = DefaultSprite [0];
				break;
			case "Sniper F":

				GunBg.sprite = DefaultSprite [1];
				break;
			case "Sniper assault":

				GunBg.sprite = DefaultSprite [2];
				break;
			case "Sniper K":

				GunBg.sprite = DefaultSprite [3];
				break;
			}
		}
	}
	public void NextPressed()
	{
		ref_ButtonClickActions.click ();
	}
	public void Equiped()
	{
		ref_ButtonClickActions.click ();
		// Writes "ApplySkin" for the selected gun. In this file the Equip button is made visible
		// only in the "SetDefault" state.
		if (!SelectedGunName.Equals (string.Empty)) {
			PlayerPrefs.SetString (SelectedGunName + "_Skin", "ApplySkin");
			ref_GunStoreUIController.SkinTexturePopUp (SelectedGunName,"Skin Applied on ");
			ChangeSpriteImage (SelectedGunName, "Buy");
			EquipButton.SetActive (false);
			BuyButton.SetActive (false);
		}
	}

	public void SetToDefault()
	{
		ref_ButtonClickActions.click ();
		if (!SelectedGunName.Equals (string.Empty))
		{
			
			// Only an applied skin moves to "SetDefault"; "NON" and "SetDefault" just refresh the
			// buttons. The preview then shows the default sprite in all three cases.
			if (PlayerPrefs.GetString (SelectedGunName + "_Skin").Equals("ApplySkin")) {
					PlayerPrefs.SetString (SelectedGunName + "_Skin", "SetDefault");
				ref_GunStoreUIController.SkinTexturePopUp (SelectedGunName,"Default Skin Set on ");
					BuyButton.SetActive (false);
					EquipButton.SetActive (true);
			} else if (PlayerPrefs.GetString (SelectedGunName + "_Skin").Equals ("NON")) {
				EquipButton.SetActive (false);
				BuyButton.SetActive (true);
			} else if (PlayerPrefs.GetString (SelectedGunName + "_Skin").Equals ("SetDefault")) {
				EquipButton.SetActive (true);
				BuyButton.SetActive (false);
			}
			ChangeSpriteImage (SelectedGunName,"default");
			UpdateGunNameWithPrice (SelectedGunName);
		}
	}

	public void DisableThis()
	{
		ref_ButtonClickActions.click ();
		// Returns to the store by hiding this panel and showing StorePanel.
		this.gameObject.SetActive (false);
		StorePanel.SetActive (true);
	}
}
