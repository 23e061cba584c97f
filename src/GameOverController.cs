/*
 * Counts down the continue offer on the game-over screen. Each unscaled frame it empties a circle
 * and shows the whole seconds left; when the time runs out it calls the manager's Refuse. Continue
 * pauses the countdown while an ad plays, and only a successful ad resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverController : MonoBehaviour {

    public int secondToEnd;
    public Text digitField;

    public float timePassed;

    public Image circle;

    GameManager gm;

    private void Start()
    {
        timePassed = 0;
        gm = GameManager.instance;
    }

    void OnEnable()
    {
        waitingForAd = false;
    }

    bool waitingForAd = false;

    private void Update()
    {

        if(waitingForAd)
        {
            return;
        }


        timePassed += Time.unscaledDeltaTime;

        // The fill runs from 1 to 0: with secondToEnd at 5 and 2.5 seconds passed, the fill is 0.5
        // and the digit reads 3.
        circle.fillAmount = 1 - (timePassed / secondToEnd); 

        // Whole seconds left, with the time passed truncated.
        digitField.text = (secondToEnd - (int)timePassed).ToString();

        if(timePassed >= secondToEnd)
        {
            CancelScreen();
        }

        
    }

    public void CancelScreen()
    {
        gm.Refuse();
    }

    public void Continue()
    {
        waitingForAd = true;

        AdsController.Instance().ShowAd(AdsProvider.AdType.unskipablevideo, delegate (bool b)
        {

            if (!waitingForAd)
            {
                return;
            }

            waitingForAd = false;

            if (!b)
            {
                return;
            }


            gm.ContinueGame();

        });

        
    }
}
