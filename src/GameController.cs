/*
 * Drives the front-end menus of a Unity game. It seeds player progress in PlayerPrefs, reads the
 * XP needed for the current level from an XML resource, and shows cash, gold, XP, level, score and
 * energy in header UI. Start picks the opening menu from saved status keys, and OpenMenu and
 * OpenTask switch CanvasGroup panels. Every frame, the currnetMenu state set by the public state
 * methods steers the camera toward a preset transform. Cash and gold gains run through a counter
 * in Update that ticks the shown value up before the stored total is written, while setHeaderUI is
 * the shared path that writes PlayerPrefs and refreshes the text.
 */
using System.Xml;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using Holoville.HOTween;
using UnityEngine.Events;

public class GameController : MonoBehaviour
{
    public Text callback;
    public GameObject popup;
    public GameObject popUpParent;
    /// <summary>
    /// XP required to leave the current level, filled by readingXmlData from the xp_need node;
    /// setHeaderUI uses it as the XP bar's denominator.
    /// </summary>
    public int xpNeeded;
    /// <summary>
    /// Read from the player_level node alongside xpNeeded; nothing in this class reads it
    /// afterwards.
    /// </summary>
    public int levelNo;
    public GameObject FreeCash;
    [Header("\tUI Level & XP ")]
    [Space(10)]
    public Text lvlTxt;
    public int currentLvl;
    public Text xpText;
    public int currentXp;
    public int nextTargetXp;
    public Image xpBar;
    [Header("\tUI Energy ")]
    [Space(10)]
    public int currentEnergy;
    public int TotalEnergy;
    public Image energyBar;

    [Space(10)]
    [Header("\tUI Assets ")]
    public Text goldTxt;
    public Text cashTxt;
    public Text scoreTxt;

    [Header("\tUI Menues ")]
    [Space(10)]
    public GameObject GameUp;

    [Space(10)]
    [Header("\tUI Menues ")]
    public GameObject UnlockMission;
    public GameObject GameOver;
    public GameObject moreGameButton;
    public GameObject[] Tasks;
    public GameObject[] Menues;
    /// <summary>
    /// Camera targets indexed by Update: 0 menu, 1 mission, exit and guidInfo, 2 settings and
    /// achievements, 3 store, 4 task, 5 more games, 6 game over, 7 game up, 9 unlock; index 9 means
    /// the array needs ten entries once Unlock is used.
    /// </summary>
    public GameObject[] CamTranforms;
    public Camera _mainCam;

    /// <summary>
    /// States set by the rest of the class; Update moves the camera only for states that have a
    /// case there, and any other state leaves the camera where it is.
    /// </summary>
    public enum MenuStae
    {
        stting, menu, freecash, moreHame, mission, exit, store, task, gameAchiement, loading,
        loading2, gameUp, gameOver, guidInfo, purchasetime, enough, Unlock, vedionotavail, cash, claim, collect

    }
    public MenuStae currnetMenu;
    /// <summary>
    /// Holds the state saved by the state methods below so prvState can restore it.
    /// </summary>
    public MenuStae lastMenu;
    public string CurrentMenuName = string.Empty;
    public Text UserName;
    public GameObject TutorialGuidePopUp;

    #region Fields

    /// <summary>
    /// Seconds since the last 10-unit step of each counter in Update.
    /// </summary>
    float timerCash, timerGold;
    public ParticleSystem CashEffect;
    public ParticleSystem GoldEffect;

    /// <summary>
    /// The panel fading in toward nextTargetAlpha and the one fading out toward preTargetAlpha;
    /// OpenMenu sets them and Update moves them.
    /// </summary>
    CanvasGroup currentAlphaObj, preAlphaObj;
    float nextTargetAlpha, preTargetAlpha;

    /// <summary>
    /// For each counter, Current is the shown value, Value is the gain still pending, and Target is
    /// the stored total plus Value.
    /// </summary>
    int cashTarget, cashCurrent, cashValue;
    int goldTarget, goldCurrent, goldValue;
    int xpTarget, xpCurrent, xpValue;
    int lvlTarget, lvlCurrent, lvlValue;

    bool isCounter;
    /// <summary>
    /// Each flag keeps its counter running in Update until the shown value reaches the target.
    /// </summary>
    bool isCashUpdated, isGoldUpdated, isXpUpdated, isLevelUpdated;
    #endregion

    #region readXmlPlayerLevel


    /// <summary>
    /// Loads level data from an .xml file under persistentDataPath when it exists, and does nothing
    /// when it is absent.
    /// </summary>
    void checkFileExists(string file)
    {
        if (File.Exists(getPath(file) + ".xml"))
        {
            string xmlText = File.ReadAllText(getPath(file) + ".xml");
            readingXmlData(xmlText);
        }
    }
    /// <summary>
    /// Concatenates with no separator, so name must start with a path separator to land inside the
    /// folder.
    /// </summary>
    string getPath(string name)
    {
        return Application.persistentDataPath + name;
    }

    /// <summary>
    /// Looks for the entry named xp_ plus the saved level, e.g. xp_3 for level 3, and copies its
    /// xp_need and player_level values. If no entry matches, xpNeeded and levelNo keep their old
    /// values; int.Parse throws on non-numeric text.
    /// </summary>
    void readingXmlData(string xmlText)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xmlText);
        // Expects the level entries to be the children of the last child of the document's last
        // node.
        XmlNode root = doc.LastChild.LastChild;

        int levels = root.ChildNodes.Count;
        for (int i = 0; i < levels; i++)
        {
            XmlNode xpNode = root.ChildNodes.Item(i);

            // Reads curr_lvl on every pass, so setDefaultGamePrefs must run first; a missing key
            // gives 0 and the lookup would target xp_0.
            if (xpNode.Name.Equals("xp_" + PlayerPrefs.GetInt("curr_lvl").ToString()))
            {
                for (int j = 0; j < xpNode.ChildNodes.Count; j++)
                {
                    XmlNode node = xpNode.ChildNodes.Item(j);
                    if (node.Name == "xp_need")
                    {
                        xpNeeded = int.Parse(node.InnerText);
                    }
                    else if (node.Name == "player_level")
                    {
                        levelNo = int.Parse(node.InnerText);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Builds an iOS Documents folder path from Application.dataPath by dropping the trailing five
    /// characters and then the last folder.
    /// </summary>
    string GetiPhoneDocumentsPath()
    {
        // Your game has read+write access to /var/mobile/Applications/XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX/Documents
        // Application.dataPath returns
        // /var/mobile/Applications/XXXXXXXXXXXXXXXXXXXXXX/myappname.app/Data
        // Strip "/Data" from path 
        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip application name
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }
    #endregion
    #region FreeCashButton
    /// <summary>
    /// Spawns the FreeCash prefab under popUpParent; SetParent with false keeps its local UI layout
    /// instead of its world position.
    /// </summary>
    public void freeCashButton()
    {
        GameObject free = Instantiate(FreeCash);
        free.transform.SetParent(popUpParent.transform, false);
        free.name = "FreeCash";

    }
    #endregion

    /// <summary>
    /// Writes starting values only for missing keys, so saved progress survives every launch.
    /// </summary>
    void setDefaultGamePrefs()
    {
        if (!PlayerPrefs.HasKey("hunt")) PlayerPrefs.SetInt("hunt", 0);

        if (!PlayerPrefs.HasKey("total_gold")) PlayerPrefs.SetInt("total_gold", 100);
        if (!PlayerPrefs.HasKey("total_cash")) PlayerPrefs.SetInt("total_cash", 1000);
        if (!PlayerPrefs.HasKey("total_energy")) PlayerPrefs.SetInt("total_energy", 10);

        if (!PlayerPrefs.HasKey("curr_energy")) PlayerPrefs.SetInt("curr_energy", 10);
        if (!PlayerPrefs.HasKey("curr_xp")) PlayerPrefs.SetInt("curr_xp", 0);
        if (!PlayerPrefs.HasKey("curr_lvl")) PlayerPrefs.SetInt("curr_lvl", 1);
    }

    /// <summary>
    /// Shared writer for header values: adds value to the matching PlayerPrefs key and refreshes
    /// the text, so a value of 0 only refreshes. An unknown type string does nothing.
    /// </summary>
    void setHeaderUI(string type, int value)
    {
        if (type == "lvl")
        {
            PlayerPrefs.SetInt("curr_lvl", (PlayerPrefs.GetInt("curr_lvl") + value));
            currentLvl = PlayerPrefs.GetInt("curr_lvl");
            lvlTxt.text = currentLvl.ToString();
        }
        // Example: xpNeeded 100, curr_xp 90, value 30 gives 120, which is at least 100, so 20
        // carries over, the level rises by one and xpNeeded is reloaded for the new level before
        // the bar is redrawn.
        if (type == "xp")
        {
            PlayerPrefs.SetInt("curr_xp", (PlayerPrefs.GetInt("curr_xp") + value));
            currentXp = PlayerPrefs.GetInt("curr_xp");
            nextTargetXp = xpNeeded;

            xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();

            // The float multiply keeps the ratio fractional; integer division would give 0 until
            // the bar was full.
            xpBar.fillAmount = (currentXp * 1.0f) / nextTargetXp;

            if (currentXp >= nextTargetXp)
            {
                int rXp = currentXp - nextTargetXp;
                PlayerPrefs.SetInt("curr_xp", rXp);
                currentXp = PlayerPrefs.GetInt("curr_xp");
                // Must run before the XML reload, since readingXmlData picks its entry by the
                // newly raised curr_lvl.
                setHeaderUI("lvl", 1);
                TextAsset textAsset = Resources.Load("CustomData/PlayerLevels") as TextAsset;
                readingXmlData(textAsset.text);
                nextTargetXp = xpNeeded;
                xpText.text = currentXp.ToString() + "/" + nextTargetXp.ToString();
                xpBar.fillAmount = (currentXp * 1.0f) / nextTargetXp;
            }
        }
        if (type == "gold")
        {
            PlayerPrefs.SetInt("total_gold", (PlayerPrefs.GetInt("total_gold") + value));
            goldTxt.text = PlayerPrefs.GetInt("total_gold").ToString();
        }
        if (type == "cash")
        {
            PlayerPrefs.SetInt("total_cash", (PlayerPrefs.GetInt("total_cash") + value));
            cashTxt.text = PlayerPrefs.GetInt("total_cash").ToString();
        }
        if (type == "score")
        {
            // player_score has no default; GetInt returns 0 for a missing key, so the score starts
            // at 0.
            PlayerPrefs.SetInt("player_score", (PlayerPrefs.GetInt("player_score") + value));
            scoreTxt.text = PlayerPrefs.GetInt("player_score").ToString();
        }
    }


    /// <summary>
    /// Defaults are written before the XML read because the lookup uses curr_lvl, and xpNeeded must
    /// be loaded before the xp refresh divides by it. The header calls pass 0 so they only show the
    /// stored values.
    /// </summary>
    void Start()
    {
        _mainCam = Camera.main;
        // check deafult data
        setDefaultGamePrefs();

        TextAsset textAsset = Resources.Load("CustomData/PlayerLevels") as TextAsset;
        readingXmlData(textAsset.text);
        // An empty name matches no task, so all task panels start hidden.
        OpenTask(string.Empty);
        OpenMenu("MainMenu");
        setHeaderUI("cash", 0);
        setHeaderUI("gold", 0);
        setHeaderUI("xp", 0);
        setHeaderUI("lvl", 0);
        setHeaderUI("score", 0);

        // GameStatus selects an overlay. Otherwise Level_Completed and Level2_Completed choose
        // between the main menu and the store, and the store also shows the tutorial popup until
        // DisableTutorialPopUp records that it was seen.
        if (PlayerPrefs.GetString("GameStatus").Equals("GameUp"))
        {
            // Opens the menu that sits behind the overlay; the state this sets is then replaced by
            // gameUp below.
            SetInitialReference();
            GameObject _gameup = Instantiate(GameUp);
            _gameup.name = "GameUp Menu";
            _gameup.transform.SetParent(gameObject.transform, false);
            currnetMenu = MenuStae.gameUp;
        }
        else if (PlayerPrefs.GetString("GameStatus").Equals("GameOver"))
        {
            SetInitialReference();
            GameObject _gameOver = Instantiate(GameOver);
            _gameOver.name = "GameUp Menu";
            _gameOver.transform.SetParent(gameObject.transform, false);
            currnetMenu = MenuStae.gameOver;
        }
        else if (!(PlayerPrefs.HasKey("Level_Completed")) || (PlayerPrefs.GetString("Level_Completed").Equals("NotSet")))
        {
            // Writing the flags here means later launches find the keys present.
            PlayerPrefs.SetString("Level_Completed", "NotSet");
            PlayerPrefs.SetString("Level2_Completed", "false");
            OpenMenu("MainMenu");
            currnetMenu = MenuStae.menu;
        }
        else if (!(PlayerPrefs.GetString("Level2_Completed").Equals("true")))
        {
            OpenMenu("StorePage");
            if (!(PlayerPrefs.HasKey("Tutorial_Guide_PopUp")))
            {
                TutorialGuidePopUp.SetActive(true);
            }
        }
        else
        {
            OpenMenu("MainMenu");
            currnetMenu = MenuStae.menu;
        }
        QualitySettings.vSyncCount = 0; //VSync must be disabled
    }

    /// <summary>
    /// Stores the key that Start and SetInitialReference check, so the tutorial popup stays hidden
    /// on later launches.
    /// </summary>
    public void DisableTutorialPopUp()
    {
        PlayerPrefs.SetString("Tutorial_Guide_PopUp", "Set");
        TutorialGuidePopUp.SetActive(false);
    }
    /// <summary>
    /// Mirrors Start's level-flag branches, but opens MissionSelection instead of MainMenu once
    /// both levels are done.
    /// </summary>
    private void SetInitialReference()
    {
        if (!(PlayerPrefs.HasKey("Level_Completed")) || (PlayerPrefs.GetString("Level_Completed").Equals("NotSet")))
        {
            PlayerPrefs.SetString("Level_Completed", "NotSet");
            PlayerPrefs.SetString("Level2_Completed", "false");
            OpenMenu("MainMenu");
            currnetMenu = MenuStae.gameOver;
        }
        else if (!(PlayerPrefs.GetString("Level2_Completed").Equals("true")))
        {
            OpenMenu("StorePage");
            if (!(PlayerPrefs.HasKey("Tutorial_Guide_PopUp")))
            {
                TutorialGuidePopUp.SetActive(true);
                currnetMenu = MenuStae.mission;
            }
        }
        else
        {
            OpenMenu("MissionSelection");
            currnetMenu = MenuStae.mission;
        }
    }
    /// <summary>
    /// Stops both effects each time the object is enabled, so they play only while a counter runs.
    /// </summary>
    void OnEnable()
    {
        CashEffect.Stop();
        GoldEffect.Stop();
    }

    /// <summary>
    /// Each frame this eases the camera toward the transform for the current state, handles Escape,
    /// advances any cash or gold counter and steps the panel fades.
    /// </summary>
    void Update()
    {
        switch (currnetMenu)
        {
            case MenuStae.moreHame:
                // Lerp with 10 * deltaTime closes a fixed share of the remaining gap each frame,
                // about a sixth at 60 fps, so the camera eases in instead of moving at constant
                // speed.
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[5].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[5].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.stting:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[2].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[2].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.menu:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[0].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[0].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.mission:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[1].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[1].transform.rotation, 10.0f * Time.deltaTime);

                break;
            case MenuStae.store:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[3].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[3].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.task:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[4].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[4].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.exit:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[1].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[1].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.gameAchiement:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[2].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[2].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.guidInfo:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[1].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[1].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.gameOver:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[6].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[6].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.gameUp:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[7].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[7].transform.rotation, 10.0f * Time.deltaTime);
                break;
            case MenuStae.Unlock:
                _mainCam.transform.position = Vector3.Lerp(_mainCam.transform.position, CamTranforms[9].transform.position, 10.0f * Time.deltaTime);
                _mainCam.transform.rotation = Quaternion.Lerp(_mainCam.transform.rotation, CamTranforms[9].transform.rotation, 10.0f * Time.deltaTime);
                break;

        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Skips the exit prompt while any PopUp or Loading object exists, so repeated presses
            // do not stack prompts.
            if (!FindObjectOfType<PopUp>() && !FindObjectOfType<Loading>())
            {
                GameObject quitGame = Instantiate(popup);
                quitGame.name = "Exit";
                quitGame.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
                quitGame.transform.SetParent(popUpParent.transform, false);
                IntegrationManager.Instance.ShowUnity_SkipableVideo();
                currnetMenu = MenuStae.exit;
            }
        }

        if (isCounter)
        {
            timerCash += Time.deltaTime;
            timerGold += Time.deltaTime;
            if (isCashUpdated)
            {
                // The threshold is below one frame's deltaTime, so in practice every frame adds
                // 10.
                if (timerCash >= 0.0001f)
                {
                    timerCash = 0;
                    cashCurrent += 10;
                    cashTxt.color = Color.cyan;
                    cashTxt.text = cashCurrent.ToString();
                }
                // Example: stored 1000 and inc 25 give target 1025; the shown value goes 1010,
                // 1020, 1030, then the stored total becomes exactly 1025 and the text shows it,
                // replacing the overshoot.
                if (cashCurrent >= cashTarget)
                {
                    isCashUpdated = false;
                    setHeaderUI("cash", cashValue);
                    cashTxt.color = Color.white;
                    // Clearing Value here lets the next UpdateCash start a fresh pending sum.
                    cashTarget = 0; cashValue = 0;
                    CashEffect.Stop();
                }
            }
            if (isGoldUpdated)
            {
                if (timerGold >= 0.0001f)
                {
                    timerGold = 0;
                    goldCurrent += 10;
                    goldTxt.color = Color.cyan;
                    goldTxt.text = goldCurrent.ToString();
                }
                if (goldCurrent >= goldTarget)
                {
                    isGoldUpdated = false;
                    setHeaderUI("gold", goldValue);
                    goldTxt.color = Color.white;
                    goldTarget = 0; goldValue = 0;
                    GoldEffect.Stop();
                }
            }
        }

        // MoveTowards at 10 per second takes a panel from 0 to 1 in 0.1 s and lands exactly on the
        // target, which the alpha == 1 checks in OpenMenu and Back depend on.
        if (currentAlphaObj && currentAlphaObj.alpha != nextTargetAlpha)
        {
            // Set the new alpha
            currentAlphaObj.alpha = Mathf.MoveTowards(currentAlphaObj.alpha, nextTargetAlpha, Time.deltaTime * 10.0f);
        }

        if (preAlphaObj && preAlphaObj.alpha != preTargetAlpha)
        {
            // Set the new alpha
            preAlphaObj.alpha = Mathf.MoveTowards(preAlphaObj.alpha, preTargetAlpha, Time.deltaTime * 10.0f);
        }
    }

    /// <summary>
    /// Shows the task whose GameObject name equals name at once, with no fade, and hides every
    /// other task; a name that matches none hides them all.
    /// </summary>
    public void OpenTask(string name)
    {
        foreach (GameObject t in Tasks)
        {
            if (t.name == name)
            {
                CanvasGroup canv = t.GetComponent<CanvasGroup>();
                canv.alpha = 1; canv.interactable = true; canv.blocksRaycasts = true;
            }
            else
            {
                CanvasGroup canv = t.GetComponent<CanvasGroup>();
                canv.alpha = 0; canv.interactable = false; canv.blocksRaycasts = false;
            }
        }
    }
    /// <summary>
    /// Fades in the menu called name and fades out any fully visible menu, leaving menus that are
    /// mid-fade alone. Some names also set the title text, the banner and the camera state.
    /// </summary>
    public void OpenMenu(string name)
    {
        foreach (GameObject t in Menues)
        {
            if (t.name == name)
            {
                CanvasGroup canv = t.GetComponent<CanvasGroup>();

                if (t.name == "StorePage") { UserName.text = "Weapon Loadout"; IntegrationManager.Instance.HideBanner(); currnetMenu = MenuStae.store; }
                else if (t.name == "SkinPage") { UserName.text = "Skin Store"; IntegrationManager.Instance.HideBanner(); }
                else if (t.name == "MainMenu") { IntegrationManager.Instance.ShowBanner(); UserName.text = "Super Army Frontline Mission"; currnetMenu = MenuStae.menu; }
                else if (t.name == "MissionSelection") { UserName.text = "Mission Selection"; }

                currentAlphaObj = canv; nextTargetAlpha = 1;
                canv.interactable = true; canv.blocksRaycasts = true;
            }
            else if (t.GetComponent<CanvasGroup>().alpha == 1)
            {
                CanvasGroup canv = t.GetComponent<CanvasGroup>();
                // Only one outgoing panel is tracked, so if several are fully visible, the last
                // one found is the one that fades.
                preAlphaObj = canv; preTargetAlpha = 0;
                canv.interactable = false; canv.blocksRaycasts = false;
            }
        }
    }

    /// <summary>
    /// Finds the first fully visible menu and steps back from it: MainMenu raises the exit prompt,
    /// StorePage returns to MissionSelection, and the other listed menus return to MainMenu.
    /// Unlisted menus do nothing.
    /// </summary>
    public void Back()
    {
        foreach (GameObject t in Menues)
        {
            if (t.GetComponent<CanvasGroup>().alpha == 1)
            {
                if (t.name == "MainMenu")
                {
                    // Checks for the Exit name that is given to the popup when it is created.
                    if (!GameObject.Find("Exit") && !FindObjectOfType<Loading>())
                    {
                        GameObject quitGame = Instantiate(popup);
                        quitGame.name = "Exit";
                        quitGame.transform.SetParent(popUpParent.transform, false);
                        quitGame.GetComponent<PopUp>().setPopUp("Exit", "Do you want to exit?", "Yes", "quit");
                        IntegrationManager.Instance.ShowUnity_SkipableVideo();
                    }
                    break;
                }
                else if (t.name == "MissionSelection")
                {
                    OpenMenu("MainMenu");
                    break;
                }
                else if (t.name == "Tasks")
                {
                    OpenMenu("MainMenu");
                    currnetMenu = MenuStae.menu;
                    break;
                }
                else if (t.name == "StorePage")
                {
                    OpenMenu("MissionSelection");
                    break;
                }
                else if (t.name == "MoreGames")
                {
                    OpenMenu("MainMenu");
                    currnetMenu = MenuStae.menu;
                    break;
                }
                else if (t.name == "MoreGames")
                {
                    OpenMenu("MainMenu");
                    currnetMenu = MenuStae.menu;
                    break;
                }

                else if (t.name == "Settings")
                {
                    OpenMenu("MainMenu");
                    currnetMenu = MenuStae.menu;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Queues a cash gain for the counter in Update instead of writing it at once. Calling it again
    /// mid-count adds to the pending sum and restarts the shown value from the stored total.
    /// </summary>
    public void UpdateCash(int inc)
    {
        isCounter = true;
        cashCurrent = PlayerPrefs.GetInt("total_cash");
        cashValue += inc;
        // The target is the stored total plus all that is pending. The stored total itself changes
        // only when the counter in Update reaches the target.
        cashTarget = PlayerPrefs.GetInt("total_cash") + cashValue;
        isCashUpdated = true;
        CashEffect.Play();
    }
    /// <summary>
    /// Sets up the gold counter fields, which Update advances as it does the cash counter.
    /// </summary>
    public void UpdateGold(int inc)
    {
        isCounter = true;
        goldCurrent = PlayerPrefs.GetInt("total_gold");
        goldValue += inc;
        goldTarget = PlayerPrefs.GetInt("total_gold") + goldValue;
        isGoldUpdated = true;
        GoldEffect.Play();
    }
    /// <summary>
    /// Adds inc to the stored energy with no bounds check and draws the bar as current over total,
    /// e.g. 7 of 10 fills 0.7.
    /// </summary>
    public void UpdateEnergy(int inc)
    {
        PlayerPrefs.SetInt("curr_energy", (PlayerPrefs.GetInt("curr_energy") + inc));
        currentEnergy = PlayerPrefs.GetInt("curr_energy");
        TotalEnergy = PlayerPrefs.GetInt("total_energy");
        energyBar.fillAmount = (currentEnergy * 1.0f) / TotalEnergy;
    }
    public void UpdateXP(int inc)
    {
        setHeaderUI("xp", inc);
    }
    /// <summary>
    /// Writes the callback text and raises the level but leaves xpNeeded unchanged; only the XP
    /// path reloads it.
    /// </summary>
    public void UpdateLevel(int inc)
    {
        callback.text = "Level " + inc + " Up";
        setHeaderUI("lvl", inc);
    }
    public void UpdateScore(int inc)
    {
        setHeaderUI("score", inc);
    }
    /// <summary>
    /// Deducts only when the stored cash covers cost, and otherwise returns false and changes
    /// nothing. The deduction is written at once and does not go through the animated counter.
    /// </summary>
    public bool buyFromCash(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_cash"))
        {
            PlayerPrefs.SetInt("total_cash", (PlayerPrefs.GetInt("total_cash") - cost));
            setHeaderUI("cash", 0);
            return true;
        }
        else return false;
    }

    /// <summary>
    /// Same rule as buyFromCash, applied to the stored gold.
    /// </summary>
    public bool buyFromGold(int cost)
    {
        if (cost <= PlayerPrefs.GetInt("total_gold"))
        {
            PlayerPrefs.SetInt("total_gold", (PlayerPrefs.GetInt("total_gold") - cost));
            setHeaderUI("gold", 0);
            return true;
        }
        else return false;
    }
    /// <summary>
    /// Saves the current state so prvState can return to it, then shows the button and switches to
    /// the more-games camera.
    /// </summary>
    public void MoreGameButton()
    {
        lastMenu = currnetMenu;
        moreGameButton.SetActive(true);
        currnetMenu = MenuStae.moreHame;
    }
    public void MenuState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.menu;
    }
    public void MissionState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.mission;
    }
    public void settingState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.stting;
    }
    public void TaskState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.task;
    }
    public void storeState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.store;
    }
    /// <summary>
    /// Unlike most state setters, ExiState and MoreGameState leave lastMenu as it is, so prvState
    /// returns to the state saved before them.
    /// </summary>
    public void ExiState()
    {
        currnetMenu = MenuStae.exit;
    }
    public void MoreGameState()
    {

        currnetMenu = MenuStae.moreHame;

    }
    public void GameAchState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.gameAchiement;
    }
    public void PurchaseTimeState()
    {
        lastMenu = currnetMenu;
        currnetMenu = MenuStae.purchasetime;
    }

    /// <summary>
    /// Restores lastMenu without changing it, so calling this twice gives the same state.
    /// </summary>
    public void prvState()
    {
        currnetMenu = lastMenu;
    }

}
