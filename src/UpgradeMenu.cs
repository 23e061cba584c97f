/*
 * Drives the upgrade screen. It shows one panel at a time and fills balance, level, bonus and
 * price labels for three upgrades from UpgradeManager. It enables each buy button only when the
 * balance from GameManager.instance covers the price. Buying deducts the price, raises the level
 * and refreshes all labels. Each frame, the menu also shifts down as the camera rises.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeMenu : MonoBehaviour {

	public Camera cam;

    public List<GameObject> panels;

    public Text lblBalance;

    public Text lblFanEnergyLevel;
    public Text lblFanEnergy;
    public Text lblFanEnergyUpgradePrice, lblFanEnergyUpgradePriceDisabled;
    public Button btnFanEnergyUpgrade;
    public GameObject btnFanEnergyUpgradeDisabled;


    public Text lblAirCapacityLevel;
    public Text lblAirCapacity;
    public Text lblAirCapacityUpgradePrice, lblAirCapacityUpgradePriceDisabled;
    public Button btnAirCapacityUpgrade;
    public GameObject btnAirCapacityUpgradeDisabled;


    public Text lblOfflineEarningsLevel;
    public Text lblOfflineEarnings;
    public Text lblOfflineEarningsUpgradePrice, lblOfflineEarningsUpgradePriceDisabled;
    public Button btnOfflineEarningsUpgrade;
    public GameObject btnOfflineEarningsUpgradeDisabled;

    float camInitialPos;
    Vector3 meInitialPos;
    public AudioSource sfx;
    private int currentPanel;

    // Use this for initialization
    void Start () {
        camInitialPos = cam.transform.position.y;
        meInitialPos = transform.localPosition;
		SelectPanel(0);
	}

    void Update()
    {
        TrackCameraPosition();
    }

    public void TrackCameraPosition()
    {
        // Converts the camera's vertical travel to local units at 1920 per view height: with
        // orthographic size 5 the view is 10 units tall, so rising 2 units moves the menu 2 × 192
        // = 384 units down.
        float height = 2f * cam.orthographicSize;
        float px2unit = 1920f / height;
        float diff = cam.transform.position.y - camInitialPos;
        diff *= px2unit;
        transform.localPosition = meInitialPos + (diff * Vector3.down);
    }

    public void SelectPanel(int p)
    {
        // Reselecting the shown panel does nothing, not even the sound.
        if(p==currentPanel){ 
            return;
        }
        if (p < 0 || p >= panels.Count)
        {
            return;
        }
        currentPanel = p;
        sfx.Play();
        // Hide all, then show the chosen one, so only one panel is active.
        for (int i = 0; i < panels.Count; i++)
        {
            panels[i].SetActive(false);
        }
        panels[p].SetActive(true);

        UpdateInfo();
    }

    public void UpdateInfo()
    {
        int b = GameManager.instance.balance;
        lblBalance.text = string.Empty + b;

        // Stored levels start at 0, so they are shown one-based: level 0 reads LVL.1.
        lblFanEnergyLevel.text = "LVL." + (UpgradeManager.Instance().fanEnergyLevel + 1);
        // Shows the next level's bonus at 20% per level: level 0 reads +20%.
        lblFanEnergy.text = "+" + (20 * (UpgradeManager.Instance().fanEnergyLevel + 1)) + "%";
        lblFanEnergyUpgradePrice.text = string.Empty + UpgradeManager.Instance().FanEnergyUpgradePrice();
        lblFanEnergyUpgradePriceDisabled.text = string.Empty + UpgradeManager.Instance().FanEnergyUpgradePrice();
        // Complementary tests, price <= balance versus balance < price, make exactly one of button
        // and overlay apply; both price labels get the cost.
        btnFanEnergyUpgrade.interactable = (UpgradeManager.Instance().FanEnergyUpgradePrice() <= b);
        btnFanEnergyUpgradeDisabled.SetActive((b < UpgradeManager.Instance().FanEnergyUpgradePrice()));

        lblAirCapacityLevel.text = "LVL." + (UpgradeManager.Instance().airCapacityLevel + 1);
        // Compares the next level's capacity with level 0's: at level 0, 100 × 0.55 / 0.5 gives
        // 110, shown as +10%.
        lblAirCapacity.text = "+" + (int)(-100 + (100*UpgradeManager.Instance().GetAirCapacity(UpgradeManager.Instance().airCapacityLevel+1)/UpgradeManager.Instance().GetAirCapacity(0))) + "%";
        lblAirCapacityUpgradePrice.text = string.Empty + UpgradeManager.Instance().AirCapacityUpgradePrice();
        lblAirCapacityUpgradePriceDisabled.text = string.Empty + UpgradeManager.Instance().AirCapacityUpgradePrice();
        btnAirCapacityUpgrade.interactable = (UpgradeManager.Instance().AirCapacityUpgradePrice() <= b);
        btnAirCapacityUpgradeDisabled.SetActive((b < UpgradeManager.Instance().AirCapacityUpgradePrice()));
        
        lblOfflineEarningsLevel.text = "LVL." + (UpgradeManager.Instance().offlineEarningsLevel + 1);
        // Integer arithmetic: at level 0, 100 × 100 / 50 = 200, shown as +100%; at level 1, 150
        // gives +200%.
        lblOfflineEarnings.text = "+" + (-100 + (100*UpgradeManager.Instance().GetOfflineEarnings(UpgradeManager.Instance().offlineEarningsLevel+1)/UpgradeManager.Instance().GetOfflineEarnings(0))) + "%";
        lblOfflineEarningsUpgradePrice.text = string.Empty + UpgradeManager.Instance().OfflineEarningsUpgradePrice();
        lblOfflineEarningsUpgradePriceDisabled.text = string.Empty + UpgradeManager.Instance().OfflineEarningsUpgradePrice();
        btnOfflineEarningsUpgrade.interactable = (UpgradeManager.Instance().OfflineEarningsUpgradePrice() <= b);
        btnOfflineEarningsUpgradeDisabled.SetActive((b < UpgradeManager.Instance().OfflineEarningsUpgradePrice()));

    }

    public void UpgradeFanEnergy()
    {
        // The price is read before the level rises, so the current level's cost is charged: at fan
        // level 0, 300 is deducted, then the level becomes 1.
        GameManager.instance.balance -= UpgradeManager.Instance().FanEnergyUpgradePrice();
        UpgradeManager.Instance().UpgradeFanEnergy();

        UpdateInfo();
    }

    public void UpgradeAirCapacity()
    {
        GameManager.instance.balance -= UpgradeManager.Instance().AirCapacityUpgradePrice();
        UpgradeManager.Instance().UpgradeAirCapacity();

        UpdateInfo();
    }

    public void UpgradeOfflineEarnings()
    {
        GameManager.instance.balance -= UpgradeManager.Instance().OfflineEarningsUpgradePrice();
        UpgradeManager.Instance().UpgradeOfflineEarnings();

        UpdateInfo();
    }





}
