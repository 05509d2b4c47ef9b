using UnityEngine;

/// <summary>
/// An enemy; the level manager puts the active ones on alert.
/// </summary>
public class SniperEnemies : MonoBehaviour
{
    public bool isAlert;

    public void getAlert()
    {
        isAlert = true;
    }
}
