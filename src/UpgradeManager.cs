/*
 * Keeps upgrade levels and a current level in PlayerPrefs, each defaulting to 0. It turns the
 * levels into stat values and prices for fan energy, air capacity and offline earnings. Instance
 * finds or creates the component, and Awake keeps the first one. Upgrade methods only raise a
 * level and leave charging to the caller.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

    private static UpgradeManager instance;

    // Use this for initialization
    void Start () {
		
	}

    // Update is called once per frame
    void Update () {
		
	}

    public static UpgradeManager Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<UpgradeManager>();
        }
        if (instance == null)
        {
            GameObject go = new GameObject("UpgradeManager");
            instance = go.AddComponent<UpgradeManager>();

        }
        return instance;
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }
    }


    public int currentLevel
    {
        get { return PlayerPrefs.GetInt("CurrentLevel", 0); }
        set { PlayerPrefs.SetInt("CurrentLevel", value); }
    }

    /** fan energy **/

    public int fanEnergyLevel
    {
        get { return PlayerPrefs.GetInt("FanEnergyLevel", 0); }
        set { PlayerPrefs.SetInt("FanEnergyLevel", value); }
    }

    public int GetFanEnergy()
    {
        int l = fanEnergyLevel;
        // Adds one per level: level 3 gives 5 + 3 = 8.
        return 5 + (int)(5 * l * 0.2f);
    }

    public int FanEnergyUpgradePrice()
    {
        int l = fanEnergyLevel;
        // Adds 60 per level: level 0 costs 300, level 2 costs 420.
        return  300 + (int)(300 * l * 0.2f);
    }

    public void UpgradeFanEnergy()
    {
        fanEnergyLevel++;
    }


    /** air capacity **/

    public int airCapacityLevel
    {
        get { return PlayerPrefs.GetInt("AirCapacityLevel", 0); }
        set { PlayerPrefs.SetInt("AirCapacityLevel", value); }
    }

    public float GetAirCapacity(int l = -1)
    {
        // Any negative argument, including the default, means the stored level.
        if (l < 0)
        {
            l = airCapacityLevel;
        }

        // Level 4 gives 0.5 + 0.2 = 0.7.
        return 0.5f + (0.05f * l);

    }

    public int AirCapacityUpgradePrice()
    {
        int l = airCapacityLevel;

        // Level 0 costs 100, level 4 costs 500.
        return (l + 1) * 100;
    }

    public void UpgradeAirCapacity()
    {
        airCapacityLevel++;
    }

    /** offline earnings**/

    public int offlineEarningsLevel
    {
        get { return PlayerPrefs.GetInt("OfflineEarningsLevel", 0); }
        set { PlayerPrefs.SetInt("OfflineEarningsLevel", value); }
    }

    public int GetOfflineEarnings(int l = -1)
    {
        if (l < 0)
        {
            l = offlineEarningsLevel;
        }

        // As with air capacity, any negative argument uses the stored level; level 2 gives 50 +
        // 100 = 150.
        return 50 + (l * 50);

    }

    public int OfflineEarningsUpgradePrice()
    {
        // Twenty times current earnings: level 0 costs 1000, level 2 costs 3000.
        return 20 * GetOfflineEarnings();
    }

    public void UpgradeOfflineEarnings()
    {
        offlineEarningsLevel++;
    }

}
