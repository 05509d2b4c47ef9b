using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loading screen on the loading prefab: loads the scene it is given.
/// </summary>
public class Loading : MonoBehaviour
{
    public void levelName(string name)
    {
        SceneManager.LoadScene(name);
    }
}
