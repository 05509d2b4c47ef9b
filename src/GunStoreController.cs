/*
 * Holds per-gun stats set in the Inspector, plus grenade settings, and shares them with the UI
 * scripts through the static Instance. Awake keeps the first copy across scene loads and destroys
 * later ones. For each gun with no stored time it seeds "<gun>_Time" as 0 and "<gun>_Skin" as
 * "NON". Grenade counts and gun times are read from PlayerPrefs.
 */
using UnityEngine;
public class GunStoreController : MonoBehaviour {


	[System.Serializable]
	public class GunStats{
		public string GunName = string.Empty;
		public float TotalBuyTime;
		public int CashToBuyTime;
		public int GunSkinPrice;

	}

	public GunStats[] AllGunsStat;

	public int GrenadeCount;
	public int CashToBuyGrenade;

	/// <summary>
	/// Static, so a copy created by a later scene load finds it already set and destroys itself.
	/// </summary>
	private static bool ObjCreated = false;

	public static GunStoreController _Instance = null;
	public static GunStoreController Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<GunStoreController>();
			}
			return _Instance;
		}
	}

	void Awake()
	{
		if (!ObjCreated) {
			DontDestroyOnLoad (this.gameObject);
			ObjCreated = true;
		} else {
			Destroy (this.gameObject);
		}
		// Also runs on a copy that is being destroyed, because Destroy takes effect at the end of
		// the frame. Seeding writes only missing keys, so running it twice changes nothing.
		SetInitailReferneces ();
	}

	public GunStoreUICnotroller ref_GunStoreUI;
	void Start()
	{
		if (ref_GunStoreUI == null) {
			ref_GunStoreUI = FindObjectOfType<GunStoreUICnotroller> ();
		}
	}
	void SetInitailReferneces()
	{
		foreach(GunStoreController.GunStats gStat in AllGunsStat){
			// Keyed on "_Time" only: when a time already exists, the "_Skin" key is left as it is.
			if (!PlayerPrefs.HasKey (gStat.GunName + "_Time")) {
				PlayerPrefs.SetFloat (gStat.GunName + "_Time",0f);
				PlayerPrefs.SetString (gStat.GunName + "_Skin","NON");
			}
		}
	}

	public void ConsumeGrenade()
	{
		int tempGrenadeCount = GetGrenadeCount ();

		tempGrenadeCount--;

		// Clamped at zero: a count of 0 becomes -1 and is stored as 0.
		if (tempGrenadeCount > 0) {
			PlayerPrefs.SetInt ("GrenadeCount", tempGrenadeCount);
		} else {
			PlayerPrefs.SetInt ("GrenadeCount", 0);
		}
	}

	public int GetGrenadeCount()
	{
		return PlayerPrefs.GetInt ("GrenadeCount");
	}


	public float GetGunTime(string GunName)
	{
		return PlayerPrefs.GetFloat (GunName + "_Time");
	}

	public int GetSkinPrice(string GunName)
	{
		int value = 0; 
		// Returns 0 for an unknown name; with duplicate names the last match wins.
		foreach(GunStoreController.GunStats gStat in AllGunsStat){
			if (gStat.GunName.Equals (GunName)) {
				value = gStat.GunSkinPrice;
			}
		}
		return value;
	}

	public void OpenRewardVideoCallBack()
	{
		if (ref_GunStoreUI == null) {
			ref_GunStoreUI = FindObjectOfType<GunStoreUICnotroller> ();
		}

		ref_GunStoreUI.OpenEarnedCash ();
		
	}
}
