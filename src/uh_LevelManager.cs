/*
 * Runs a level as a series of enemy waves. Each gun selection resets the counters, shows only the
 * current level, and activates its first wave. The player is moved to the level's start point and,
 * after a delay, sent to that wave's position. EnemyDie counts kills, opens the next wave when the
 * current one is cleared, and reports completion once every enemy is dead.
 */
using UnityEngine;

public class uh_LevelManager : MonoBehaviour {

    [System.Serializable]
    public class Levels { 
        public string LevelName;
        public LevelSteps Level;
    }

    [System.Serializable]
    public class LevelSteps {
        public GameObject CurrentLevel;
        public Transform PlayerStartingPoint;
        /// <summary>
        /// Each entry is one wave, and every child of it counts as one enemy. PlayerPosition needs
        /// an entry for each wave index.
        /// </summary>
        public GameObject[] Enemies;
        public Transform[] PlayerPosition;
    }

    public Levels[] TotalLevel;
    public GameObject Player;
    public InputControl ref_InputControl;

    public int CurrentStep = 0;
    public int totalLevelStep = 0;
    public int TotalEnemyForCurrentStep = 0;
    public int totalEnemy = 0;
    public int totalEnemyDie = 0;
    int enemyLeft = 0;

    public int currentLevel=0;
    public bool isToActiveThis;

    public GamePlayController ref_GamePlayController;
    public GunSelectionScript ref_GunSelectionScript;

    void Awake() {

        if (ref_InputControl == null)
        {
            ref_InputControl = FindObjectOfType<InputControl>();
        }
        if (ref_GamePlayController == null)
        {
            ref_GamePlayController = FindObjectOfType<GamePlayController>();
        }
        if (ref_GunSelectionScript == null)
        {
            ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
        }

    }
    void Start()
    {
        // currentLevel is read once, here. SetInitialReference later indexes TotalLevel with it.
        currentLevel = ref_GamePlayController.level;
    }

    void OnEnable()
    {
        ref_GunSelectionScript.GunSelectionClicked += SetInitialReference;
    }

    void OnDisable()
    {
        ref_GunSelectionScript.GunSelectionClicked -= SetInitialReference;
    }

    void SetInitialReference() {
        totalEnemyDie = 0;
        totalLevelStep = 0;
        totalEnemy = 0;
        CurrentStep = 0;

        foreach (Levels lvl in TotalLevel)
        {
            lvl.Level.CurrentLevel.SetActive(false);
        }

        // Every wave starts hidden, and totalLevelStep ends up equal to the number of waves.
        foreach (GameObject SubLevels in TotalLevel[currentLevel].Level.Enemies)
        {
            SubLevels.SetActive(false);
            totalLevelStep++;
        }

        for (int i = 0; i < TotalLevel[currentLevel].Level.Enemies.Length; i++)
        {
            totalEnemy = totalEnemy + TotalLevel[currentLevel].Level.Enemies[i].transform.childCount;
        }
        print("total Enemies" + totalEnemy);
        print("total Steps" + totalLevelStep);
        TotalEnemyForCurrentStep = TotalLevel[currentLevel].Level.Enemies[CurrentStep].transform.childCount;

        TotalLevel[currentLevel].Level.CurrentLevel.SetActive(true);
        TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);
        Player.transform.position = TotalLevel[currentLevel].Level.PlayerStartingPoint.position;
        Player.transform.rotation = TotalLevel[currentLevel].Level.PlayerStartingPoint.rotation;
        Player.GetComponent<NavMeshAgent>().enabled = true;
        enemyLeft = totalEnemy;
        ref_GamePlayController.UpdatePressText(enemyLeft);
        // Invoke calls these methods by their names as strings, so renaming them stops the calls.
        // From level index 1 up, enemies are also alerted 5 s after setup.
        Invoke("WaitForWeaponToLoad",3f);
        if (currentLevel >= 1)
        {
            Invoke("AlertEnemeies", 5f);
        }
        
    }
    public void WaitForWeaponToLoad() {
        ref_InputControl.SetPlayerDest(TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]);
    }

    public void AlertEnemeies() {
       SniperEnemies[] allEnemy=FindObjectsOfType<SniperEnemies>();

       foreach (SniperEnemies enemy in allEnemy)
       {
           enemy.getAlert();
       }

    }
    /// <summary>
    /// Example: waves with 3 and 2 children give totalEnemy 5. The third death empties wave 0 and
    /// starts wave 1. The fifth death reaches totalEnemy and completes the level without advancing
    /// the wave.
    /// </summary>
    public void EnemyDie() {
        print("EnemyDie");
        totalEnemyDie++;
        enemyLeft--;
        ref_GamePlayController.UpdatePressText(enemyLeft);
        if (totalEnemyDie>=totalEnemy)
        {
            ref_GamePlayController.UpdatePressText(0);
            ref_GamePlayController.LevelCompleted();
        }
        else
        {
            TotalEnemyForCurrentStep--;
            if (TotalEnemyForCurrentStep <= 0)
            {
                StartNextStep();
            }
        }
    }

    public void StartNextStep() {
        CurrentStep++;
        // After the last wave, CurrentStep goes past totalLevelStep and nothing more happens. The
        // next wave's enemies are alerted 2 s after it appears.
        if (CurrentStep < totalLevelStep)
        {
            TotalEnemyForCurrentStep = TotalLevel[currentLevel].Level.Enemies[CurrentStep].transform.childCount;
            TotalLevel[currentLevel].Level.Enemies[CurrentStep].SetActive(true);
            ref_InputControl.SetPlayerDest(TotalLevel[currentLevel].Level.PlayerPosition[CurrentStep]);
            Invoke("AlertEnemeies", 2f);
        }
    }

}
