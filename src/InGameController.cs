/*
 * Loads the player's weapons when the gun selection event fires. The method subscribed to that
 * event finds the chosen gun's position in PlayerWeapons.weaponOrder by object name, loads all
 * weapons after 0.5 s, switches to that gun, and 1.5 s later calls InputControl.RemoveAllWeapons.
 * ChangeWeapon does the same lookup for the next gun name.
 */
using UnityEngine;
using System.Collections;

public class InGameController : MonoBehaviour {

    public InputControl inputcontroller;
    public MainMenu menucontroller;
	public PlayerWeapons playerweapons;
    public CameraControl cameraconroller;
    public VisibleBody visiblebody;

    public GunSelectionScript ref_GunSelectionScript;

    /// <summary>
    /// This keeps its previous value (at first 1) when no weapon name matches. When several names
    /// match, the last match wins.
    /// </summary>
    int WeaponIndex = 1;
    void Awake() {
        SetInitialRefernce();
    }

    void SetInitialRefernce() {
        if (inputcontroller == null) {
            inputcontroller = FindObjectOfType<InputControl>();
        }
        if (menucontroller == null) {
            menucontroller = FindObjectOfType<MainMenu>();
        }
		if (playerweapons == null) {
			playerweapons = FindObjectOfType<PlayerWeapons> ();
		}
        if (ref_GunSelectionScript == null)
        {
            ref_GunSelectionScript = FindObjectOfType<GunSelectionScript>();
        }

    }

    void LoadAll() {

        inputcontroller.SetInitailReferences();
        UpdateWeaponIndex();
        StartCoroutine(GunLoadatStart());
    }
    void OnEnable()
    {
        // ref_GunSelectionScript is set in Awake, which Unity runs before OnEnable on the same
        // object. OnDisable removes the handler again so that it is never added twice.
        ref_GunSelectionScript.GunSelectionClicked += LoadAll;
    }

    void OnDisable()
    {
        ref_GunSelectionScript.GunSelectionClicked -= LoadAll;
    }

    void UpdateWeaponIndex() {
        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(inputcontroller.GetGunName()))
            {
                WeaponIndex=i;
                print("found");
            }
        }
    }

	/// <summary>
	/// The waits give LoadAllWeapon time to run before ChangeWeapon, and let the switch settle
	/// before RemoveAllWeapons.
	/// </summary>
	IEnumerator GunLoadatStart() {
		yield return new WaitForSeconds (0.5f);
		menucontroller.LoadAllWeapon ();
        inputcontroller.ChangeWeapon(WeaponIndex);
		yield return new WaitForSeconds(1.5f);
		inputcontroller.RemoveAllWeapons();


    }

    void InputControlls() {
       
    }

    public void ChangeWeapon() {
        string nextGunNumber = inputcontroller.GetNextGunNumber();

        for (int i = 0; i < playerweapons.weaponOrder.Length; i++)
        {
            
            if (playerweapons.weaponOrder[i].gameObject.name.Equals(nextGunNumber))
            {
                WeaponIndex = i;
                print("found");
            }
        }

        inputcontroller.ChangeWeapon(WeaponIndex);
    }
}
