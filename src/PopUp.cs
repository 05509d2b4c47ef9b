using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog on the popup prefab: shows a title, a message and a button label, and its button carries
/// out the action it was given ("quit", "ok" or "addreward").
/// </summary>
public class PopUp : MonoBehaviour
{
    public Text TitleText, MessageText, ButtonText;
    string popUpAction;

    public void setPopUp(string title, string message, string buttonLabel, string action)
    {
        TitleText.text = title;
        MessageText.text = message;
        ButtonText.text = buttonLabel;
        popUpAction = action;
    }

    /// <summary>
    /// "addreward" credits the 100 cash the reward popup promises before closing.
    /// </summary>
    public void ButtonPressed()
    {
        if (popUpAction == "quit")
        {
            Application.Quit();
        }
        else if (popUpAction == "ok")
        {
            Destroy(gameObject);
        }
        else if (popUpAction == "addreward")
        {
            FindObjectOfType<GameController>().UpdateCash(100);
            Destroy(gameObject);
        }
    }
}
