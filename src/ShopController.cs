/*
 * Runs the shop carousel over GameManager's balloonimals array. The index starts at the current
 * balloonimal, Next and Previous wrap around, and UpdateBallonimal redraws the image, name and
 * action button. An owned balloonimal shows "select", which makes it current and closes the shop;
 * an unowned one shows a score level, an ad count with a rewarded video, or a no-ads purchase,
 * depending on its acquire method. Each SetAction method clears the button's listeners before
 * adding its own, so only one handler is bound at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopController : MonoBehaviour {

    [SerializeField]
    Image balloonimalImage;
    [SerializeField]
    Text signText;
    [SerializeField]
    Button actionButton;
    [SerializeField]
    Text actionText;
    [SerializeField]
    Image cellHatch;
    [SerializeField]
    Image cell;
    [SerializeField]
    Image adsIcon;
    [SerializeField]
    Sprite adsSprite;
    [SerializeField]
    Sprite scoreSprite;

    /// <summary>
    /// Stays 0 if the current balloonimal is not found in the array.
    /// </summary>
    int currentBAIndex;
    BalloonimalDescriptor currentBalloonimal;

    GameManager gm;

    RectTransform rt;
    RectTransform rti;

    public Image newBalloonimal;

    public UnityEvent buyNoAds;
    
    // Use this for initialization
    void Start () {
        gm = GameManager.instance;
        currentBalloonimal = gm.currentBalloonimal;
        for (int i = 0, l = gm.balloonimals.Length; i != l; i++) {
            if (gm.balloonimals[i] == gm.currentBalloonimal) {
                currentBAIndex = i;
                break;
            }
        }
        rt = actionText.GetComponent<RectTransform>();
        rti = adsIcon.GetComponent<RectTransform>();
        UpdateBallonimal();
    }

    void UpdateBallonimal(){
        // While no-ads is active, every NoAds entry is marked owned before the redraw.
        if (AdsController.Instance().IsNoAds()) {
            for (int i = 0; i < gm.balloonimals.Length; i++){
                if (gm.balloonimals[i].aquireMethod == BalloonimalDescriptor.AquireMethods.NoAds) {
                    gm.balloonimals[i].acquired = true;
                }
            }
        }
        currentBalloonimal = gm.balloonimals[currentBAIndex];
        // The preview uses the first frame of the balloonimal's frame set.
        balloonimalImage.sprite = currentBalloonimal.frameset.frames[0];
        signText.text = currentBalloonimal.displayName;
        if (currentBalloonimal.acquired) {
            cellHatch.enabled = false;
            cell.enabled = false;
            SetActionSelect();
        } else {
            cellHatch.enabled = true;
            cell.enabled = true;
            switch (currentBalloonimal.aquireMethod)
            {
                case BalloonimalDescriptor.AquireMethods.Score:
                    SetActionScore();
                  break;
                case BalloonimalDescriptor.AquireMethods.Ads:
                    SetActionAds();
                  break;
                case BalloonimalDescriptor.AquireMethods.NoAds:
                    SetActionNoAds();
                    break;
                default:
                  break;
            }
        }
    }

    public void SetActionAds(){
        actionButton.onClick.RemoveAllListeners();

        adsIcon.sprite = adsSprite;
        adsIcon.enabled = true;
        // Shows ads watched over ads needed, for example "2/5", next to the ad icon, with the text
        // shifted right to make room.
        actionText.text = currentBalloonimal.payed.ToString() + "/" + currentBalloonimal.price.ToString();
        actionButton.onClick.AddListener(ShowAds);
        Vector2 off = rt.offsetMin;
        off.x = 160;
        rt.offsetMin = off;
        off = rti.anchoredPosition;
        off.x = 110;
        rti.anchoredPosition = off;
        actionText.alignment = TextAnchor.MiddleLeft;
    }
    public void SetActionSelect()
    {
        actionButton.onClick.RemoveAllListeners();

        adsIcon.enabled = false;
        actionText.text = "select";
        actionButton.onClick.AddListener(ActivateBalloonimal);
        Vector2 off = rt.offsetMin;
        off.x = 20;
        rt.offsetMin = off;
        actionText.alignment = TextAnchor.MiddleCenter;
    }
    public void SetActionScore()
    {
        actionButton.onClick.RemoveAllListeners();

        adsIcon.sprite = scoreSprite;
        adsIcon.enabled = true;
        int i = 0;
        // Finds the first level index whose height reaches the price and shows it 1-based: if
        // GetHeight(0) < price ≤ GetHeight(1), the label is "LVL.2".
        for (; gm.GetHeight(i) < currentBalloonimal.price; i++) { }
        actionText.text = "LVL." + (i + 1);
        Vector2 off = rt.offsetMin;
        off.x = 95;
        rt.offsetMin = off;
        actionText.alignment = TextAnchor.MiddleLeft;
        rt.offsetMin = off;
        off = rti.anchoredPosition;
        off.x = 60;
        rti.anchoredPosition = off;
    }

    public void SetActionNoAds(){
        actionButton.onClick.RemoveAllListeners();

        adsIcon.enabled = false;
        actionText.text = "buy no ads";
		actionButton.onClick.AddListener(BuyNoAds);
        Vector2 off = rt.offsetMin;
        off.x = 30;
        rt.offsetMin = off;
        actionText.alignment = TextAnchor.MiddleCenter;
    }

    void BuyNoAds(){
        Debug.Log("Buy No Ads");
       
        // The purchase itself is handled by whatever listeners the event carries.
        if (buyNoAds != null) {
            buyNoAds.Invoke();
        }
    }

	public void NextBalloonimal () {
        currentBAIndex ++;
        if (currentBAIndex >= gm.balloonimals.Length){
            currentBAIndex = 0;
        }
        UpdateBallonimal();
	}

    public void PreviousBalloonimal()
    {
        currentBAIndex--;
        if (currentBAIndex < 0)
        {
            currentBAIndex = gm.balloonimals.Length - 1;
        }
        UpdateBallonimal();
    }

    public void ActivateBalloonimal(){
        gm.currentBalloonimal = currentBalloonimal;
        gm.CloseShop();
    }

    /// <summary>
    /// Scanning from the end picks the highest-indexed owned Score balloonimal; if there is none,
    /// the sprite is left unchanged.
    /// </summary>
    public void ShowLastAvaliable(){
        if (gm == null) {
            gm = GameManager.instance;
        }
        for (int i = gm.balloonimals.Length-1; i >= 0 ; i --){
            var ba = gm.balloonimals[i];
            if (ba.acquired && ba.aquireMethod == BalloonimalDescriptor.AquireMethods.Score) {
                newBalloonimal.sprite = ba.frameset.frames[0];
                break;
            }
        }
    }
    /// <summary>
    /// Same scan as ShowLastAvaliable, but it makes that balloonimal current without redrawing the
    /// shop.
    /// </summary>
    public void SelectLastAvaliable() {
        if (gm == null) {
            gm = GameManager.instance;
        }
        for (int i = gm.balloonimals.Length-1; i >= 0; i--)
        {
            var ba = gm.balloonimals[i];
            if (ba.acquired && ba.aquireMethod == BalloonimalDescriptor.AquireMethods.Score)
            {
                currentBAIndex = i;
                gm.currentBalloonimal = ba;
                break;
            }
        }
    }

    /// <summary>
    /// Set only while an ad requested here is pending, so a callback that arrives without a
    /// request, or a second time, is ignored.
    /// </summary>
    bool waitingForAd;
    public void ShowAds(){
        waitingForAd = true;
        AdsController.Instance().ShowAd(AdsProvider.AdType.unskipablevideo, OnRewardedVideo);
    }

    void OnRewardedVideo(bool finished){
        if (!waitingForAd) {
            return;
        }
        waitingForAd = false;
        if (finished) {
            // The balloonimal becomes owned exactly when payed reaches price, and an unfinished
            // video adds nothing.
            currentBalloonimal.payed++;
            if (currentBalloonimal.payed == currentBalloonimal.price) {
                currentBalloonimal.acquired = true;
            }
            UpdateBallonimal();
        }
    }

    /// <summary>
    /// Purchase callback: marks every NoAds balloonimal owned, then redraws the current entry.
    /// </summary>
    public void IAPBuyed() {
        if (gm == null) {
            gm = GameManager.instance;
        }
        for (int i = 0; i < gm.balloonimals.Length; i++) {
            if (gm.balloonimals[i].aquireMethod == BalloonimalDescriptor.AquireMethods.NoAds) {
                gm.balloonimals[i].acquired = true;
            }
        }
        UpdateBallonimal();
    }
}
