/*
 * Runs the gun store screen: it shows each gun's remaining play time and the grenade count, sells
 * play time and grenades for the cash stored in PlayerPrefs under "total_cash", and opens result
 * popups. Prices, pack sizes and the list of guns come from GunStoreController.Instance. The
 * remaining times come from its GetGunTime. After every purchase the cash and item texts are
 * redrawn. All popups share the PurchaseTimeUp panel and its ItemName text. They first hide the
 * other popups through DisableAll and then report to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunStoreUICnotroller : MonoBehaviour {

    public Text ShotGunText, MP5Text, M4Text, AK47Text,GrenadeText,ItemName;
    public GameObject NextButton,SkinPanel,NotEnoughMoney,PurchaseTimeUp,EarnedCash,VideoNotAvaible;


    GameController ref_GameController;
    ButtonClickActions ref_ButtonClickActions;
    /// <summary>
    /// Holds the last item name passed to AddGunTime, so that OpenPurchaseTime can name it in the
    /// popup text.
    /// </summary>
    string SelectedItemName = string.Empty;



    void Awake()
    {
        UpdateCashText();
        ref_GameController = FindObjectOfType<GameController>();
        ref_ButtonClickActions = FindObjectOfType<ButtonClickActions>();
    }
	void Start () {
        UpdateAllText();
	}

    public void UpdateAllText()
    {
        // Each stored gun is formatted as "mm:ss" and routed by name to its Text. Grenades follow,
        // as a plain count.
        foreach (GunStoreController.GunStats gunData in GunStoreController.Instance.AllGunsStat)
        {
            float time = Mathf.Round(GunStoreController.Instance.GetGunTime(gunData.GunName));

            // Example: 125.6 s rounds to 126: min 2 and sec 6, so the text is "02:06". 600
            // s gives "10:00"; minutes are only zero-padded below 10.
            float min = Mathf.Floor(time / 60f);
            float sec = time % 60f;

            string updatedTime = string.Empty;
            // The rounding keeps the value an integer, so the text never shows decimals. Only the
            // minutes below 10 get a leading zero.
            if (Mathf.Round(min) >= 0 && Mathf.Round(min) < 10)
            {
                updatedTime = "0" + Mathf.Round(min);
            }
            else
            {
                updatedTime = Mathf.Round(min).ToString();
            }

            // time was rounded before the modulo, so sec is already a whole number from 0 to 59,
            // and values below 10 get a leading zero.
            if (Mathf.Round(sec) >= 0 && Mathf.Round(sec) < 10)
            {
                updatedTime = updatedTime + ":0" + Mathf.Round(sec);
            }
            else
            {
                updatedTime = updatedTime + ":" + Mathf.Round(sec);
            }

            UpdateAllText(gunData.GunName, updatedTime);
        }
        UpdateGrenadeText(GunStoreController.Instance.GetGrenadeCount());
    }

    public void UpdateAllText(string GunName,string time)
    {
        // Only these four gun names have a Text field. A gun with any other name is silently not
        // shown.
        switch (GunName)
        {
            case "Sniper AK47":
                UpdateShoGunText(time);
                break;
            case "Sniper assault":
                UpdateM4Text(time);
                break;
            case "Sniper F":
                UpdateMP5Text(time);
                break;
            case "Sniper K":
                UpdateAK47Text(time);
                break;
        }
    }

    /// <summary>
    /// The grenade branch and the gun branch work the same way. Each checks the price against
    /// "total_cash", deducts it, adds to the stored amount, redraws the texts and opens a popup. If
    /// the player cannot afford it, the NotEnoughMoney popup opens instead.
    /// </summary>
    public void AddGunTime(string GunOrGrenade)
    {
        SelectedItemName = GunOrGrenade;
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }

        if (GunOrGrenade.Equals("Grenade"))
        {
            if (GunStoreController.Instance.CashToBuyGrenade <= PlayerPrefs.GetInt("total_cash"))
            {
                // The cash is deducted before the grenade count is written. Example: with 1000
                // cash, price 300, pack 2 and 4 owned, the new values are cash 700 and
                // GrenadeCount 6.
                PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - GunStoreController.Instance.CashToBuyGrenade);
                int totOldCount = GunStoreController.Instance.GetGrenadeCount();
                PlayerPrefs.SetInt("GrenadeCount", GunStoreController.Instance.GrenadeCount + totOldCount);
                UpdateCashText();
                UpdateAllText();
                GrenadePurchasePopUp();
            }
            else
            {
                OpenNotEnoughMoney();
            }
        }
        else
        {
            // The name is matched against every stored gun. A name that matches none only plays
            // the click sound and changes nothing.
            foreach (GunStoreController.GunStats gunData in GunStoreController.Instance.AllGunsStat)
            {
                if (gunData.GunName.Equals(GunOrGrenade))
                {
                    int CashToBuy = gunData.CashToBuyTime;
                    if (CashToBuy <= PlayerPrefs.GetInt("total_cash"))
                    {
                        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") - CashToBuy);
                        float totTime = PlayerPrefs.GetFloat(gunData.GunName + "_Time");
                        // Time accumulates under the key "<GunName>_Time". Example: 30 s stored
                        // plus TotalBuyTime 120 gives 150 s.
                        PlayerPrefs.SetFloat(gunData.GunName + "_Time", totTime + gunData.TotalBuyTime);
                        UpdateAllText();
                        UpdateCashText();
                        OpenPurchaseTime();
                    }
                    else
                    {
                        OpenNotEnoughMoney();
                    }
                }
            }
        }

        
    }

    public void PlayButtonPressed()
    {
        bool GunSelected=false;

        // Play is allowed if any gun has more than one second left. Otherwise the "Inventory
        // should not be Empty!" popup opens.
        foreach (GunStoreController.GunStats gunData in GunStoreController.Instance.AllGunsStat)
        {
            float Sec = GunStoreController.Instance.GetGunTime(gunData.GunName);
            if (Sec > 1f)
            {
                GunSelected = true;
            }
        }

        if (GunSelected)
        {
            ref_ButtonClickActions.PlaGame();
        }
        else
        {
            BuyWeapon();
        }

       
    }

    public void OpenSkinPanel()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        gameObject.SetActive(false);
        SkinPanel.SetActive(true);
    }

    public void DisableStore()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The GameController is found lazily, so this method can run before Awake's lookup. If no
    /// GameController exists, the cash text is simply not updated.
    /// </summary>
    public void UpdateCashText()
    {
        if (ref_GameController == null)
        {
            ref_GameController = FindObjectOfType<GameController>();

            if (ref_GameController != null)
            {
                ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
            }
        }
        else
        {
            ref_GameController.cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }
    }

    public void UpdateShoGunText(string time)
    {
        ShotGunText.text = "REMAINING " + time;
    }

    public void UpdateMP5Text(string time)
    {
        MP5Text.text = "REMAINING " + time;
    }

    public void UpdateM4Text(string time)
    {
        M4Text.text = "REMAINING " + time;
    }

    public void UpdateAK47Text(string time)
    {
        AK47Text.text = "REMAINING " + time;
    }

    public void UpdateGrenadeText(int count)
    {
        GrenadeText.text = "Total grenade " + count;
    }

    public void DisableThis()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        DisableAll();
        FindObjectOfType<GameController>().storeState();
    }

    /// <summary>
    /// Every Open popup method calls this first, so only one of these four panels is visible at a
    /// time.
    /// </summary>
    void DisableAll()
    {
        VideoNotAvaible.SetActive(false);
        NotEnoughMoney.SetActive(false);
        PurchaseTimeUp.SetActive(false);
        EarnedCash.SetActive(false);
    }

    public void RewardVideoClicked()
    {
        if (ref_ButtonClickActions != null)
        {
            ref_ButtonClickActions.click();
        }
        // Ad providers are tried in a fixed order: Unity Ads, then Chartboost, then Heyzap. Each
        // gets the same placement name and amount. If none has a video ready, the VideoNotAvaible
        // popup opens.
        if (IntegrationManager.Instance.hasUnityAds_RewardedVideo())
        {
            IntegrationManager.Instance.ShowUnityAds_RewardedVideo("Cash_GunStore", 500);
        }
        else
        {
            if (IntegrationManager.Instance.HasChartboostReward())
            {
                IntegrationManager.Instance.ShowChartBoost_RewardedVideo("Cash_GunStore", 500);
            }
            else
            {
                if (IntegrationManager.Instance.HasHeyzapReward())
                {
                    IntegrationManager.Instance.ShowHeyzApp_RewardsVideo("Cash_GunStore", 500);
                }
                else
                {
                    OpenVideoNotAvaible();
                }
            }
           
        }
    }

    public void OpenVideoNotAvaible()
    {
        DisableAll();
        VideoNotAvaible.SetActive(true);
    }

    public void OpenNotEnoughMoney()
    {
        DisableAll();
        NotEnoughMoney.SetActive(true);
    }

    public void OpenPurchaseTime()
    {
        DisableAll();
        ItemName.text = "WEAPON PLAY TIME ADDED ON " + SelectedItemName;
        PurchaseTimeUp.SetActive(true);

        FindObjectOfType<GameController>().PurchaseTimeState();
    }

    public void GrenadePurchasePopUp()
    {
        DisableAll();
        ItemName.text = "2 Grenade have been added into your inventory!";
        PurchaseTimeUp.SetActive(true);

        FindObjectOfType<GameController>().PurchaseTimeState();
    }

    public void OpenPurchasePopUp(string GuName, string msg)
    {
        DisableAll();
        ItemName.text = msg + " Purchases on " + GuName;
        PurchaseTimeUp.SetActive(true);

        FindObjectOfType<GameController>().PurchaseTimeState();
    }

    /// <summary>
    /// This popup, unlike the others, does not call DisableAll first.
    /// </summary>
    public void BuyWeapon()
    {
        ItemName.text = "Inventory should not be Empty!";
        PurchaseTimeUp.SetActive(true);
        FindObjectOfType<GameController>().PurchaseTimeState();
    }

    public void SkinTexturePopUp(string GunName, string msg)
    {
        DisableAll();
        ItemName.text = msg + GunName + " Successful";
        PurchaseTimeUp.SetActive(true);

        FindObjectOfType<GameController>().PurchaseTimeState();
    }

    public void OpenEarnedCash()
    {
        DisableAll();
        // Grants a fixed 500 cash directly in PlayerPrefs before the cash label is redrawn and the
        // EarnedCash panel is shown.
        PlayerPrefs.SetInt("total_cash", PlayerPrefs.GetInt("total_cash") + 500);
        UpdateCashText();
        EarnedCash.SetActive(true);
    }

}
