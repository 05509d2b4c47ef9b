using UnityEngine;

/// <summary>
/// Mission-complete screen: credits the score and level bonus the mission stored, once.
/// </summary>
public class GameUp : MonoBehaviour
{
    public GameController GameC;

    /// <summary>
    /// GameStatus is set to "NONE" so that a restart does not credit the mission again.
    /// </summary>
    void Start()
    {
        if (GameC == null)
        {
            GameC = FindObjectOfType<GameController>();
        }
        GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));
        PlayerPrefs.SetInt("PlayerGameScore", 0);
        GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
        PlayerPrefs.SetString("GameStatus", "NONE");
    }

    /// <summary>
    /// Only a completed video credits the level bonus again; "incomplete" and "failed" credit
    /// nothing.
    /// </summary>
    public void doubleReward(string status)
    {
        if (status.Equals("completed"))
        {
            GameC.UpdateCash(PlayerPrefs.GetInt("LevelBonus"));
        }
    }
}
