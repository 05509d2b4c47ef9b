// Stand-in for the first-person kit: player weapons, weapon loading, input control, camera and body.
using UnityEngine;

/// <summary>
/// One weapon object per gun (named as the guns), the current one and which are held.
/// </summary>
public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public int currentWeapon;
    public bool[] heldWeapons = new bool[0];
}

public class MainMenu : MonoBehaviour
{
    public void LoadAllWeapon()
    {
        PlayerWeapons weapons = FindObjectOfType<PlayerWeapons>();
        weapons.heldWeapons = new bool[weapons.weaponOrder.Length];
        System.Array.Fill(weapons.heldWeapons, true);
        Debug.Log("Weapons: all " + weapons.heldWeapons.Length + " loaded");
    }
}

public class InputControl : MonoBehaviour
{
    public PlayerWeapons playerWeapons;
    public GunSelectionScript gunSelectionScript;

    public void SetInitailReferences()
    {
        playerWeapons = FindObjectOfType<PlayerWeapons>();
        gunSelectionScript = FindObjectOfType<GunSelectionScript>();
        Debug.Log("InputControl: references set");
    }

    public string GetGunName()
    {
        return gunSelectionScript.currentSelectedGun;
    }

    public void ChangeWeapon(int index)
    {
        GameObject[] order = playerWeapons.weaponOrder;
        playerWeapons.currentWeapon = index;
        for (int i = 0; i < order.Length; i++)
        {
            order[i].SetActive(i == index);
        }
        Debug.Log("InputControl: " + order[index].name + " taken");
    }

    public void RemoveAllWeapons()
    {
        bool[] held = playerWeapons.heldWeapons;
        for (int i = 0; i < held.Length; i++)
        {
            held[i] = i == playerWeapons.currentWeapon;
        }
        Debug.Log("InputControl: all weapons but the current one removed");
    }

    /// <summary>
    /// The next held weapon after the current one, wrapping round; the current one if alone.
    /// </summary>
    public string GetNextGunNumber()
    {
        GameObject[] order = playerWeapons.weaponOrder;
        int current = playerWeapons.currentWeapon;
        for (int step = 1; step < order.Length; step++)
        {
            if (playerWeapons.heldWeapons[(current + step) % order.Length])
            {
                return order[(current + step) % order.Length].name;
            }
        }
        return order[current].name;
    }

    public void SetPlayerDest(Transform dest)
    {
        FindObjectOfType<NavMeshAgent>().SetDestination(dest.position);
        Debug.Log("InputControl: player sent to " + dest.name);
    }
}

public class CameraControl : MonoBehaviour
{
}

public class VisibleBody : MonoBehaviour
{
}
