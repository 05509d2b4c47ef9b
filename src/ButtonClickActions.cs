using UnityEngine;

/// <summary>
/// Menu helper of the "Main" scene: plays the click sound and starts the mission scene.
/// </summary>
public class ButtonClickActions : MonoBehaviour
{
    public AudioClip ClickSound;
    public GameObject LoadingPrefab;
    public GameObject CanvasObj;

    public void click()
    {
        if (PlayerPrefs.GetString("Sounds").Equals("True"))
        {
            GetComponent<AudioSource>().PlayOneShot(ClickSound);
        }
    }

    public void PlaGame()
    {
        click();
        GameObject loadObj = Instantiate(LoadingPrefab);
        loadObj.transform.SetParent(CanvasObj.transform, false);
        loadObj.GetComponent<Loading>().levelName("GamePlay");
    }
}
