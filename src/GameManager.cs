/*
 * Runs one play session after another from a single scene object. It moves through menu, intro cut
 * scene, play and death, switching screens, the fan, the character and the time scale at each
 * step. During play, Update treats the highest height the character has reached as the score,
 * raises the level when that score passes the target height, and spawns level templates above the
 * last one in a repeating cycle. A death runs DeathBegin and then DeathPause, which either opens
 * the continue screen or turns the score into balance before GoStart resets the run. Offline
 * earnings are banked in PlayerPrefs with a time stamp across pause, focus loss and quit, then
 * paid out by a coin-animation coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    

    /// <summary>
    /// Awake sets this only while it is still null, so the first manager to wake keeps it;
    /// GameOverController reads it in its Start.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// DeathPause compares the character's y against this; below it, the continue screen is skipped
    /// and the score is paid out at once.
    /// </summary>
    public int minScoreToContinue;

    /// <summary>
    /// Awake selects element 0 before LoadStatus can replace it with the saved id, so this array
    /// must hold at least one entry.
    /// </summary>
    public BalloonimalDescriptor[] balloonimals;
    

    public float destroyDistance;
    /// <summary>
    /// When this object's y comes within this distance of the last level's top edge (either side),
    /// Update spawns one more level that frame.
    /// </summary>
    public float spawnNewOffset;
    /// <summary>
    /// Every Update destroys each queued object and empties the list, so anything added here is
    /// removed on the next Update call.
    /// </summary>
    public List<GameObject> toDestroy; 
    /// <summary>
    /// SpawnNext instantiates these in array order and wraps back to index 0 after the last one.
    /// </summary>
    public LevelController[] levelTemplates;

    public float scorePerSecond;

    /// <summary>
    /// DeathPause waits this many scaled seconds after the death fall starts before it picks
    /// continue or payout.
    /// </summary>
    public float deathTime;

    /// <summary>
    /// GoStart hides it and GoPLay shows it, so it is visible only during play.
    /// </summary>
    public SpriteRenderer pump;


    /// Events
    public UnityEngine.Events.UnityEvent OnGameRestart;
    /// <summary>
    /// GoDeath invokes this before it switches the state to Death.
    /// </summary>
    public UnityEngine.Events.UnityEvent OnDeath;
    public UnityEngine.Events.UnityEvent OnContinue;

    


    /// <summary>
    /// The target height for the current level and the divisor of the progress bar. It uses the
    /// same rule as GetHeight: level 0 → 50, level 1 → 100, level 3 → 300.
    /// </summary>
    int nextLevelHeight = 100;
    
    public enum States
    {
        MainMenu,
        StartScene,
        Play,
        Death,
        GameOver,
        Shop,
        Tutor
    }

    /// <summary>
    /// Chooses how GirlHited punishes a hit. KnockOut disables the fan for one second; EnergyLose
    /// removes a twentieth of the fan's energy and swaps the face sprite for 0.2 seconds.
    /// </summary>
    public enum Detention 
    { 
        KnockOut,
        EnergyLose
    }

    public Detention detention = Detention.EnergyLose;

    public States currentState
    {
        get;
        private set;
    }

    /// <summary>
    /// The highest y the character has reached in this run; during Play it can only rise. GoStart
    /// folds it into the record and then resets it to 0.
    /// </summary>
    public float currentScore { get; private set; }

    /// <summary>
    /// LoadStatus loads it, GoStart raises it from currentScore, and SaveStatus stores it under
    /// "record".
    /// </summary>
    public int currentRecord { get; private set; }

    /// <summary>
    /// Each get and set goes straight to PlayerPrefs, so "balance += n" reads the stored value and
    /// writes the sum back.
    /// </summary>
    public int balance
    {
        get 
        {
            return PlayerPrefs.GetInt("Balance",0);
        }
        set
        {
            PlayerPrefs.SetInt("Balance", value);
        }
    }

    /// <summary>
    /// GoStart resets this to 1. DeathPause post-decrements it only after the height check passes,
    /// so the first qualifying death sees 1 &gt; 0 and gets the continue screen, while later ones
    /// see 0 or less.
    /// </summary>
    int continues = 1;

    /// <summary>
    /// The newest level piece; its top edge decides when to spawn. GoStart points it back at
    /// startLevel.
    /// </summary>
    [SerializeField]
    LevelController lastLevel;
    [SerializeField]
    LevelController startLevel;
    
    /// <summary>
    /// Starts at -1 so the first SpawnNext uses template 0. GoStart does not reset it, so the
    /// template cycle carries across runs.
    /// </summary>
    int lastTemplate;
    int maxTemplateNumber;

    [SerializeField]
    GameObject gameScore;
    [SerializeField]
    GameObject startMenu;
    [SerializeField]
    GameObject gameOverScreen;
    [SerializeField]
    GameObject shopScreen;
    [SerializeField]
    GameObject tutorScreen;
    
    /// <summary>
    /// Element 0 is the player character: its y drives the score, and it receives the frame set and
    /// air supply. SetCharacterActive toggles every element.
    /// </summary>
    [SerializeField]
    List<GameObject> charObject;
    /// <summary>
    /// A separate body shown in place of graphRoot when the character dies; DeathBegin copies
    /// graphRoot's pose onto it.
    /// </summary>
    [SerializeField]
    GameObject deathObject;
    [SerializeField]
    GameObject graphRoot;

    [SerializeField]
    GameObject startScene;
    [SerializeField]
    GameObject cutScene;

    [SerializeField]
    GameObject fan;

    /// <summary>
    /// GoStart opens this when a level-up during the run set newBalloonimal.
    /// </summary>
    public GameObject newBalloonimalMenu;
    public Transform startPoint;

    BalloonimalDescriptor _currentBalloonimal;
    

    /// <summary>
    /// The setter pushes the frame set into the start scene, the cut scene and the character, so
    /// assign through this property rather than the field.
    /// </summary>
    public BalloonimalDescriptor currentBalloonimal 
    {
        get { return _currentBalloonimal; }
        set 
        { 
            _currentBalloonimal = value;
            UpdateBalloonimal();
        }
    }

    public GameObject takeScoresPanel;
    public Text earnedScores;
    public GameObject btnX2;

    /// <summary>
    /// Copies the current frame set into three FrameSelector components. Each lookup has to find
    /// one, or the assignment throws.
    /// </summary>
    private void UpdateBalloonimal()
    {
        FrameSelector fs = null;

        fs = startScene.GetComponentInChildren<FrameSelector>();
        fs.frameSet = _currentBalloonimal.frameset;

        fs = cutScene.GetComponentInChildren<FrameSelector>();
        fs.frameSet = _currentBalloonimal.frameset;

        fs = charObject[0].GetComponent<FrameSelector>();
        fs.frameSet = _currentBalloonimal.frameset;


    }

    /// <summary>
    /// An Inspector context-menu action that wipes every PlayerPrefs key, including balance,
    /// record, offline earnings and the first-launch flag.
    /// </summary>
    [ContextMenu("ClearPrefs")]
    public void ClearPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The order matters. Element 0 is chosen before LoadStatus, so a saved id that matches nothing
    /// still leaves a valid selection. The button positions are captured here because GoStart,
    /// called from Start, restores them.
    /// </summary>
    private void Awake()
    {
        if (null == instance)
        {
            instance = this;
        }

        toDestroy = new List<GameObject>();

        lastTemplate = -1;
        maxTemplateNumber = levelTemplates.Length-1;

        currentBalloonimal = balloonimals[0];

        LoadStatus();

        btnShopInitialPos = btnShop.anchoredPosition;
        btnTutorInintialPos = btnTutor.anchoredPosition;
    }

    /// <summary>
    /// Offline earnings are checked before GoStart. "FirstLaunch" defaults to 1 and is cleared as
    /// soon as the tutor is scheduled, so the tutor opens on its own only once.
    /// </summary>
    void Start() 
    {
        if(!AdsController.Instance().IsNoAds())
        {
            AdsController.Instance().ShowTopBanner();
        }


        CheckOfflineEarnings();
        
        GoStart();

        if(PlayerPrefs.GetInt("FirstLaunch", 1) == 1)
        {
            StartCoroutine(ShowTutor());
            PlayerPrefs.SetInt("FirstLaunch", 0);
        }

    }


    /// <summary>
    /// Counts down with unscaled time because GoStart has just set timeScale to 0, which would stop
    /// a scaled wait from ever ending.
    /// </summary>
    IEnumerator ShowTutor()
    {
        float time = 0.5f;
        while (time > 0)
        {
            time -= Time.unscaledDeltaTime;
            yield return null;
        }

        tutorScreen.SetActive(true);


    }

    /// <summary>
    /// GirlHited sets this; when it runs down to zero, Update undoes that hit's effect.
    /// </summary>
    float knockoutTimer;

    private void Update()
    {

        if(knockoutTimer > 0)
        {
            // Uses scaled time, so the timer freezes while timeScale is 0.
            knockoutTimer -= Time.deltaTime;

            if(knockoutTimer <= 0)
            {
                if(detention == Detention.KnockOut)
                {
                    fan.GetComponent<FanController>().disabled = false;
                }
                else
                {
                    girlFaceSR.sprite = girlFaceNormal;
                }
            }
        }

        // Eases the fan-energy icon back to white from the grey that GirlHited sets; the factor of
        // 10 times the frame time gives an exponential fade.
        fanEnergyImage.color = Color.Lerp(fanEnergyImage.color, Color.white, 10 * Time.unscaledDeltaTime);
        
        CleanObjectsToDel();

        if (currentState == States.MainMenu)
        {
            // The menu shows progress toward the record and returns early, so no levels spawn in
            // the menu.
            levelProgress.SetValue((float)currentRecord / nextLevelHeight);
            lblScore.text = "" + currentRecord;
            return;
        }
        else if(currentState == States.Death || currentState == States.GameOver)
        {
            // Death and game over show the frozen score but do not return, so the level-spawning
            // check below still runs.
            levelProgress.SetValue( currentScore / nextLevelHeight );
            lblScore.text = "" + ((int)currentScore);
        }
        else if (currentState != States.Play)
        {
            // StartScene and any other state show zero and return before spawning.
            levelProgress.SetValue( 0.0f / nextLevelHeight );
            lblScore.text = "0";
            return;
        }

        if (currentState == States.Play)
        {
            // Taking the maximum means falling never lowers the score.
            currentScore = Mathf.Max(currentScore, charObject[0].transform.position.y);

            
            float progress = (currentScore / nextLevelHeight);
            
            levelProgress.SetValue(progress);
            lblScore.text = "" + ((int)(currentScore));

            // Once the score passes the target, the level goes up and the target grows beyond the
            // score. For example, at level 1 (target 100) a score of 100 moves to level 2 with
            // target 200, so progress drops to 0.5.
            if (awaitingNextLevel && progress >= 1)
            {
                // Checked before the increment, so leaving any level up to 5 flags a new
                // balloonimal for the next GoStart.
                if(UpgradeManager.Instance().currentLevel <= 5)
                {
                    newBalloonimal = true;
                }
                

                UpgradeManager.Instance().currentLevel++;
                
                if (UpgradeManager.Instance().currentLevel < 2)
                {
                    nextLevelHeight = 50 + UpgradeManager.Instance().currentLevel * 50;
                }
                else
                {
                    nextLevelHeight = UpgradeManager.Instance().currentLevel * 100;
                }

                lblNextLevelHeight.text = "" + nextLevelHeight;
                lblNextLevelHeight2.text = "" + nextLevelHeight;

                lblLevel.text = "LVL."+UpgradeManager.Instance().currentLevel;

                levelProgress.SetValue(currentScore / nextLevelHeight);
            }


        }




        // Only one level is spawned per frame, so a large gap is filled over several frames.
        float distToTop = Mathf.Abs(transform.position.y - lastLevel.topEdge.position.y);

        if (distToTop < spawnNewOffset)
        {
            SpawnNext();
        }
    }

    /// <summary>
    /// The count is captured before the loop and the list is cleared afterwards, so each queued
    /// object is destroyed exactly once.
    /// </summary>
    void CleanObjectsToDel()
    {
        int max = toDestroy.Count;
        for(int i = 0; i != max; i++)
        {
            Destroy(toDestroy[i]);
        }

        toDestroy.Clear();
    }

    /// <summary>
    /// Cycles through the templates and stacks the new piece so that its bottom edge meets the
    /// previous top edge.
    /// </summary>
    void SpawnNext()
    {
        lastTemplate++;

        if(lastTemplate > maxTemplateNumber)
        {
            lastTemplate = 0;
        }


        LevelController lc = Instantiate(levelTemplates[lastTemplate]);
        // The y is the previous top edge minus the bottom edge's local offset. For example, a top
        // at 40 and a bottom offset of -5 place the new piece at 45, putting its bottom edge at
        // 40.
        lc.transform.position = new Vector3(0, lastLevel.topEdge.position.y-lc.bottomEdge.localPosition.y, 0);
        lastLevel = lc.GetComponent<LevelController>();
    }

    

    /// <summary>
    /// The same rule Update and GoStart use for nextLevelHeight: 0 → 50, 1 → 100, 2 → 200, 5 → 500.
    /// </summary>
    public int GetHeight(int l)
    {
        int result = 0;

        if (l < 2)
        {
            result = 50 + l * 50;
        }
        else
        {
            result = l * 100;
        }

        return result;
    }

    /// <summary>
    /// Captured in Awake; GoStart restores them after HideBtnShop has moved the buttons.
    /// </summary>
    Vector2 btnShopInitialPos;
    Vector2 btnTutorInintialPos;

    public RectTransform btnShop;
    public RectTransform btnTutor;

    /// <summary>
    /// Disables both buttons first, then slides them to y = 0 over one second of unscaled time and
    /// snaps them to that position at the end.
    /// </summary>
    IEnumerator HideBtnShop()
    {
        btnShop.GetComponent<Button>().interactable = false;
        btnTutor.GetComponent<Button>().interactable = false;

        Vector2 hidedPos1 = btnShopInitialPos;
        hidedPos1.y = 0;

        Vector2 hidedPos2 = btnTutorInintialPos;
        hidedPos2.y = 0;
        
        float t = 0;
        while (t < 1)
        {
            btnShop.anchoredPosition = Vector2.Lerp(btnShopInitialPos, hidedPos1, t);

            btnTutor.anchoredPosition = Vector2.Lerp(btnTutorInintialPos, hidedPos2, t);

            t += Time.unscaledDeltaTime;
            yield return null;
        }

        btnShop.anchoredPosition = hidedPos1;
        btnTutor.anchoredPosition = hidedPos2;
    }


    /// <summary>
    /// Resets everything for a new run. It folds the score into the record, recomputes level
    /// targets and balloonimal ownership, shows the menu, freezes time and saves.
    /// </summary>
    public void GoStart()
    {
        Debug.Log("GoStart");

        mainTheme.gameObject.SetActive(true);

        StopCoroutine("HideBtnShop");
        btnShop.anchoredPosition = btnShopInitialPos;
        btnShop.GetComponent<Button>().interactable = true;

        btnTutor.anchoredPosition = btnTutorInintialPos;
        btnTutor.GetComponent<Button>().interactable = true;


        // Offers a large banner after three or more deaths unless a rewarded ad was watched since
        // the last GoStart; the death count resets only when this branch runs.
        if(numDeath >= 3 && !adShowed)
        {
            numDeath = 0;
            if(!AdsController.Instance().IsNoAds())
            {
                AdsController.Instance().TryToShowLargeBanner(true);
            }
        }

        adShowed = false;

        continues = 1;

        upgradeMenu.UpdateInfo();

        charObject[0].transform.position = startPoint.position;

        MainCharacterController mcc = charObject[0].GetComponent<MainCharacterController>();
        float aircap = UpgradeManager.Instance().GetAirCapacity();
        // Refills the air supply; the second argument is 0.05 divided by the air capacity, so a
        // capacity of 2 gives 0.025.
        mcc.SetAirSupply(1, (0.05f / aircap));

        OnGameRestart.Invoke();

        pump.enabled = false;

        // This has to happen before currentScore is zeroed further down.
        if(currentRecord < currentScore)
        {
            currentRecord = (int)currentScore;
        }

        awaitingNextLevel = true;

        levelProgress.SetValue(0);
        if (UpgradeManager.Instance().currentLevel < 2)
        {
            nextLevelHeight = 50 + UpgradeManager.Instance().currentLevel * 50;
        }
        else
        {
            nextLevelHeight = UpgradeManager.Instance().currentLevel * 100;
        }


        lblNextLevelHeight.text = "" + nextLevelHeight;
        lblNextLevelHeight2.text = "" + nextLevelHeight;

        lblLevel.text = "LVL."+UpgradeManager.Instance().currentLevel;

        // The score is a height, so the best-result marker sits at world y equal to the record.
        if (currentRecord > 0)
        {
            betResultText.text = "" + currentRecord;
            bestResultMark.gameObject.SetActive(true);
            bestResultMark.position = currentRecord * Vector3.up;
        }
        else
        {
            bestResultMark.gameObject.SetActive(false);
        }

        currentScore = 0;
        GetComponentInParent<CameraController>().ResetPosition();

        lastLevel = startLevel;

        gameScore.SetActive(false);
        startMenu.SetActive(true);
        SetCharacterActive(false);
        
        startScene.SetActive(true);
        cutScene.SetActive(false);

        

        gameOverScreen.SetActive(false);
        fan.SetActive(false);
        fan.GetComponent<FanController>().energy = UpgradeManager.Instance().GetFanEnergy();
        fan.GetComponent<FanController>().maxEnergy = UpgradeManager.Instance().GetFanEnergy();
        deathObject.SetActive(false);

        // Freezes physics and scaled timers while the menu is open; GoPLay and ContinueGame set
        // the time scale back to 1.
        Time.timeScale = 0;

        currentState = States.MainMenu;

        // Score-unlocked balloonimals are recomputed from the record and no-ads ones from the ads
        // status; any other acquisition method keeps its saved flag.
        for(int i = 0; i < balloonimals.Length; i++)
        {
            if(balloonimals[i].aquireMethod == BalloonimalDescriptor.AquireMethods.Score)
            {
                if(balloonimals[i].price<=currentRecord)
                {
                    balloonimals[i].acquired = true;
                }
                else
                {
                    balloonimals[i].acquired = false;
                }
            }
            else if(balloonimals[i].aquireMethod == BalloonimalDescriptor.AquireMethods.NoAds)
            {
                if(AdsController.Instance().IsNoAds())
                {
                    balloonimals[i].acquired = true;
                }
                else
                {
                    balloonimals[i].acquired = false;
                }
            }
        }

        if(newBalloonimal)
        {
            shopScreen.GetComponent<ShopController>().ShowLastAvaliable();
            newBalloonimalMenu.SetActive(true);
            
        }

        newBalloonimal = false;

        SaveStatus();

        

    }

    /// <summary>
    /// Starts the intro: the shop and tutor buttons slide away, the menu music stops, and the state
    /// becomes StartScene, so Update shows zero.
    /// </summary>
    public void GoCutScene()
    {
        StartCoroutine(HideBtnShop());
        mainTheme.gameObject.SetActive(false);
        Debug.Log("GoCutScene");
        gameScore.SetActive(true);
        startMenu.SetActive(false);
        startScene.SetActive(false);
        cutScene.SetActive(true);
        currentState = States.StartScene;
    }

    /// <summary>
    /// Starts play. It refills fan energy and air, shows the character, restores time to 1 and
    /// launches the character upward at 3 units per second.
    /// </summary>
    public void GoPLay()
    {
        Debug.Log("GoPlay");
        pump.enabled = true;
        fan.SetActive(true);
        fan.GetComponent<FanController>().energy = UpgradeManager.Instance().GetFanEnergy();
        fan.GetComponent<FanController>().maxEnergy = UpgradeManager.Instance().GetFanEnergy();
        MainCharacterController mcc = charObject[0].GetComponent<MainCharacterController>();
        float aircap = UpgradeManager.Instance().GetAirCapacity();
        mcc.SetAirSupply(1, (0.05f / aircap));

        startMenu.SetActive(false);
        cutScene.SetActive(false);
        SetCharacterActive(true);
        graphRoot.SetActive(true);
        charObject[0].GetComponent<MainCharacterController>().invulnerable = false;
        Time.timeScale = 1;

        charObject[0].GetComponent<Rigidbody2D>().velocity = new Vector3(0,3,0);

        currentState = States.Play;
    }

    /// <summary>
    /// Only the state change and the death animation start here; DeathBegin and DeathPause decide
    /// what follows.
    /// </summary>
    public void GoDeath(bool down)
    {
        Debug.Log("Death");

        OnDeath.Invoke();
        
        

        currentState = States.Death;

        
        StartCoroutine(DeathBegin(down));
    }

    /// <summary>
    /// Both checks run, but detention holds one value, so exactly one punishment applies.
    /// </summary>
    public void GirlHited()
    {
        
        if(detention == Detention.KnockOut)
        {
            knockoutTimer = 1;
            fan.GetComponent<FanController>().disabled = true;
        }
        if(detention == Detention.EnergyLose)
        {
            FanController fc = fan.GetComponent<FanController>();
            // Takes a twentieth of the current energy, so repeated hits shrink it geometrically:
            // 100 → 95 → 90.25.
            fc.energy -= fc.energy / 20f;

            fanEnergyImage.color = new Color(0.5f, 0.5f, 0.5f);

            girlFaceSR.sprite = girlFaceHited;
            knockoutTimer = 0.2f;

        }


     
    }

    /// <summary>
    /// Shows the death body in the character's pose and turns it upright. It hovers without gravity
    /// for 0.4 real seconds, then gets an upward kick (5 when down is true, else 4) under gravity
    /// 4. After that, DeathPause takes over.
    /// </summary>
    IEnumerator DeathBegin(bool down)
    {
        graphRoot.SetActive(false);

        deathObject.transform.position = graphRoot.transform.position;

        deathObject.transform.rotation = graphRoot.transform.rotation;

        deathObject.SetActive(true);

        Transform center = deathObject.transform.Find("Center");

        // The angle that maps the Center child's up onto world up, applied around that child, so
        // the body stands upright about that point.
        deathObject.transform.RotateAround(center.position, Vector3.forward, Quaternion.FromToRotation(center.up, Vector3.up).eulerAngles.z);

        deathObject.GetComponent<Rigidbody2D>().gravityScale = 0;

        yield return new WaitForSecondsRealtime(0.4f);

        deathObject.GetComponent<Rigidbody2D>().gravityScale = 4;

        if (down)
        {
            deathObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 5, 0);
        }
        else
        {
            deathObject.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 4, 0);
        }

        StartCoroutine(DeathPause(deathTime));
    }

    /// <summary>
    /// Freezes time and opens the countdown screen. Setting waiting to true keeps DeathPause
    /// suspended until Refuse or ContinueGame clears it.
    /// </summary>
    public void GameOver()
    {
        Debug.Log("GameOver");

        fan.SetActive(false);

        deathObject.SetActive(false);
        Time.timeScale = 0;

        gameOverScreen.SetActive(true);
        gameOverScreen.GetComponent<GameOverController>().timePassed = 0;
        waiting = true;
        refused = false;
    }

    /// <summary>
    /// Earned balance is ten times the whole-number score: a score of 123.7 pays 1230.
    /// </summary>
    public void Refuse()
    {
        refused = true;
        waiting = false;

        takeScoresPanel.SetActive(true);
        btnX2.SetActive(true);

        earnedScoresAmount = 10 * (int)currentScore;

        earnedScores.text = "" + earnedScoresAmount;

        gameOverScreen.SetActive(false);
    }

    /// <summary>
    /// Resumes the same run: the score, record and levels are kept, while fan energy and air are
    /// refilled. Clearing waiting and refused lets DeathPause end without calling GoStart.
    /// </summary>
    public void ContinueGame()
    {
        adShowed = true;
        
        refused = false;
        waiting = false;

        Debug.Log("Continue game");

        OnContinue.Invoke();

        Time.timeScale = 1;
        gameOverScreen.SetActive(false);
        graphRoot.SetActive(true);
        fan.SetActive(true);
        fan.GetComponent<FanController>().energy = UpgradeManager.Instance().GetFanEnergy();
        fan.GetComponent<FanController>().maxEnergy = UpgradeManager.Instance().GetFanEnergy();

        MainCharacterController mcc = charObject[0].GetComponent<MainCharacterController>();
        float aircap = UpgradeManager.Instance().GetAirCapacity();
        mcc.SetAirSupply(1, (0.05f / aircap));

        deathObject.SetActive(false);
        currentState = States.Play;

        GetComponentInParent<CameraController>().Continue();
    }

    public void OpenShop()
    {
        shopScreen.SetActive(true);
    }

    public void CloseShop()
    {
        shopScreen.SetActive(false);
    }

    public void OpenTutor()
    {
        Debug.LogError("Open tutor");
        tutorScreen.SetActive(true);
    }

    public void CloseTutor()
    {
        tutorScreen.SetActive(false);
        startMenu.SetActive(true);

    }

    int numDeath = 0;

    bool waiting;
    bool refused;

    /// <summary>
    /// Waits in scaled time, which is running during the death fall. It then either opens the
    /// continue screen or pays out and resets, and it stays alive until the player has chosen.
    /// </summary>
    IEnumerator DeathPause(float seconds)
    {
        
        yield return new WaitForSeconds(seconds);

        numDeath++;

        // Because of short-circuiting, a continue is used up only when the height qualifies.
        if(charObject[0].transform.position.y >= minScoreToContinue && (continues--) >0)
        {
            GameOver();
        }
        else
        {
            // With a score of 0 the panel stays hidden, the wait below ends at once and GoStart
            // follows straight away.
            earnedScoresAmount = 10 * (int)currentScore;

            
            if(earnedScoresAmount > 0)
            {
                takeScoresPanel.SetActive(true);
            }

            btnX2.SetActive(true);

            fan.SetActive(false);
            earnedScores.text = "" + earnedScoresAmount;

            // TakeEarnedScoresCoroutine hides this panel once the payout animation finishes.
            while(takeScoresPanel.activeSelf) 
            {
                yield return null;
            }

            GoStart();
            yield break;
           
        }
        

        // Refuse or ContinueGame clears this flag.
        while(waiting)
        {
            yield return null;
        }

        while (takeScoresPanel.activeSelf)
        {
            yield return null;
        }

        // After a continue, refused is false, so this coroutine ends without resetting; a later
        // death starts a new DeathPause.
        if(refused)
        {
            GoStart();
        }

    }

    

    bool newBalloonimal;

    /*
        MENU
    */
    public Text lblZeroLevel;
    public Text lblZeroLevel2;
    public Text lblNextLevelHeight;
    public Text lblNextLevelHeight2;
    public ProgressBar levelProgress;

    /// <summary>
    /// GoStart sets this to true; Update only raises the level while it is set.
    /// </summary>
    bool awaitingNextLevel = false;

    public Text lblScore;
    public Text lblLevel;

    public Text lblOfflineEarnings;

    public GameObject offlineEarningsMenu;


    public UpgradeMenu upgradeMenu;


    /// <summary>
    /// Banks unclaimed offline earnings before the final save.
    /// </summary>
    private void OnApplicationQuit()
    {
        AboutExit();
        SaveStatus();
        
    }

    /// <summary>
    /// Pause and focus loss can both run AboutExit; the second call adds nothing because the first
    /// one zeroes offlineEarnings.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            AboutExit();

        }
        else
        {
            CheckOfflineEarnings();
        }
        
    }

    private void OnApplicationFocus(bool focus)
    {
        if(!focus)
        {
            AboutExit();
        }
        else
        {
            CheckOfflineEarnings();
        }
    }


    /// <summary>
    /// Moves the unclaimed offline earnings held in memory into PlayerPrefs and restarts the
    /// offline timer from now.
    /// </summary>
    private void AboutExit()
    {
        int earnedBefore = PlayerPrefs.GetInt("OfflineEarnings", 0);
        earnedBefore += offlineEarnings;
        Debug.Log("about exit " + offlineEarnings + " " + earnedBefore);
        
        offlineEarnings = 0;

        PlayerPrefs.SetInt("OfflineEarnings", earnedBefore);
        OfflineTimeTracker.Instance().NewStamp();
    }

    int offlineEarnings;
    
    /// <summary>
    /// Earnings are the rate per hour times the seconds away, divided by 3600 and truncated, plus
    /// the stored amount. For example, 7200 seconds at a rate of 30 adds 60. The menu opens only
    /// after more than 5 seconds away with a positive total; otherwise the total is stored and 0 is
    /// returned.
    /// </summary>
    private int CheckOfflineEarnings()
    {
        Debug.Log("check " + offlineEarnings);
        float seconds = OfflineTimeTracker.Instance().GetSeconds();
        int rate = UpgradeManager.Instance().GetOfflineEarnings();

        int storedEarnings = PlayerPrefs.GetInt("OfflineEarnings", 0);

        int result = storedEarnings + (int)(seconds * rate / 3600f);

        if(seconds > 5 && result > 0)
        {
            offlineEarningsMenu.SetActive(true);
            Debug.Log("Earned "+result);
            PlayerPrefs.SetInt("OfflineEarnings", 0);
            OfflineTimeTracker.Instance().NewStamp();

            lblOfflineEarnings.text = result + "$";
        }
        else
        {
            PlayerPrefs.SetInt("OfflineEarnings", result);
            OfflineTimeTracker.Instance().NewStamp();
            result = 0;
        }
        
        // The menu pays this amount; if the app is paused before the player claims it, AboutExit
        // stores it again.
        offlineEarnings += result;

        return result;
    }

    
    bool adShowed;

    /// <summary>
    /// The waitingForAdEnd guard makes only the first ad callback count, and only a successful
    /// result doubles the amount and pays it.
    /// </summary>
    public void DoubleOfflineEarnings()
    {
        waitingForAdEnd = true;

        AdsController.Instance().ShowAd(AdsProvider.AdType.unskipablevideo, delegate (bool b) 
        {

            if (!waitingForAdEnd)
            {
                return;
            }

            waitingForAdEnd = false;

            if (!b)
            {
                return;
            }


            adShowed = true;

            offlineEarnings *= 2;
            TakeOfflineEarnings();

        });
    }

    /// <summary>
    /// Shares coroutineRunning with the score payout, so only one payout animation runs at a time.
    /// </summary>
    public void TakeOfflineEarnings()
    {
        if (coroutineRunning)
        {
            return;
        }

        StartCoroutine(TakeOfflineEarningsCoroutine());
    }

    /// <summary>
    /// Pays offlineEarnings into balance over a duration of the amount divided by 50, clamped to
    /// 0.1–1.5 seconds. For example, 30 takes 0.6 seconds at 50 per second, and 1000 takes 1.5
    /// seconds at about 667 per second.
    /// </summary>
    public IEnumerator TakeOfflineEarningsCoroutine()
    {
        

        coroutineRunning = true;

        float time = offlineEarnings / 50.0f;

        time = Mathf.Clamp(time, 0.1f, 1.5f);
        float rate = offlineEarnings / time;


        int added = 0;

        GameObject lastGenerated = null;

        while (time > 0)
        {
            int toAdd = (int)(rate * Time.unscaledDeltaTime);

            // At least 1 per frame but never past the total, so small amounts still move and a
            // total of 0 adds nothing.
            if (toAdd < 1)
            {
                toAdd = 1;
            }

            if (toAdd + added > offlineEarnings)
            {
                toAdd = offlineEarnings - added;
            }

            balance += toAdd;
            added += toAdd;

            lblOfflineEarnings.text = "" + (offlineEarnings - added);

            time -= Time.unscaledDeltaTime;





            // Spawns one coin per frame as a copy of the template, under the same parent.
            for (int i = 0; i < 1; i++)
            {
                FlyingCoin coin = Instantiate(flyingCoin2);

                coin.gameObject.SetActive(true);
                coin.transform.SetParent(flyingCoin2.transform.parent);
                coin.transform.localScale = Vector3.one;
                coin.transform.position = flyingCoin2.transform.position;

                lastGenerated = coin.gameObject;
            }

            yield return null;
        }


        // Pays any remainder when the time runs out before the per-frame steps reach the full
        // amount.
        if (added < offlineEarnings)
        {
            balance += offlineEarnings -added;
        }

        

        lblOfflineEarnings.text = "0";
        offlineEarnings = 0;

        // Holds the menu open until the last coin object has been destroyed.
        while (lastGenerated != null)
        {
            yield return null;
        }



        offlineEarningsMenu.SetActive(false);


        coroutineRunning = false;
        Debug.Log("Finished");

    }


    public void OpenVK()
    {
        Application.OpenURL("https://vk.com/sampledevstudio");
    }


    public void OpenFB()
    {
        Application.OpenURL("https://www.facebook.com/sampledevstudio/");
    }


    public void OpenTwitter()
    {
        Application.OpenURL("https://twitter.com/sampledevstudio");
    }

    public void SetCharacterActive(bool state)
    {
        for(int i = 0; i < charObject.Count; i++)
        {
            charObject[i].SetActive(state);
        }
    }


    /// <summary>
    /// Set while either payout coroutine runs; TakeOfflineEarnings, TakeEarnedScores and X2 return
    /// early while it is set.
    /// </summary>
    bool coroutineRunning;
    int earnedScoresAmount;


    public FlyingCoin flyingCoin;
    public FlyingCoin flyingCoin2;

    bool waitingForAdEnd;

    public void TakeEarnedScores()
    {
        if (coroutineRunning)
        {
            return;
        }

        StartCoroutine(TakeEarnedScoresCoroutine());
    }

    /// <summary>
    /// Works like the offline payout, but the duration is the amount divided by 500. A 1230 payout
    /// clamps to 1.5 seconds at 820 per second.
    /// </summary>
    IEnumerator TakeEarnedScoresCoroutine()

    {

        coroutineRunning = true;

        float time = earnedScoresAmount / 500.0f;

        time = Mathf.Clamp(time, 0.1f, 1.5f);
        float rate = earnedScoresAmount / time;


        int added = 0;

        GameObject lastGenerated = null;

        while (time > 0)
        {
            int toAdd = (int)(rate * Time.unscaledDeltaTime);

            if(toAdd < 1)
            {
                toAdd = 1;
            }

            if(toAdd+added > earnedScoresAmount)
            {
                toAdd = earnedScoresAmount - added;
            }

            balance += toAdd;
            added += toAdd;

            earnedScores.text = "" + (earnedScoresAmount - added);

            time -= Time.unscaledDeltaTime;




            
            for (int i = 0; i < 1; i++)
            {
                FlyingCoin coin = Instantiate(flyingCoin);

                coin.gameObject.SetActive(true);
                coin.transform.SetParent(flyingCoin.transform.parent);
                coin.transform.localScale = Vector3.one;
                coin.transform.position = flyingCoin.transform.position;

                lastGenerated = coin.gameObject;
            }
            

            yield return null;
        }


        if(added < earnedScoresAmount)
        {
            balance += earnedScoresAmount - added;
        }

        earnedScores.text = "0";
        earnedScoresAmount = 0;

        while(lastGenerated!=null)
        {
            yield return null;
        }

        

        // Hiding this panel is what releases the wait in DeathPause, which then calls GoStart.
        takeScoresPanel.SetActive(false);


        coroutineRunning = false;
        Debug.Log("Finished");



    }

    /// <summary>
    /// After a successful ad, doubles the pending score payout and starts it; does nothing while a
    /// payout is running.
    /// </summary>
    public void X2()
    {
        if(coroutineRunning)
        {
            return;
        }

        waitingForAdEnd = true;

        AdsController.Instance().ShowAd(AdsProvider.AdType.unskipablevideo, delegate (bool b)
        {

            if (!waitingForAdEnd)
            {
                return;
            }

            waitingForAdEnd = false;

            if (!b)
            {
                return;
            }
            

            adShowed = true;
            earnedScoresAmount *= 2;
            earnedScores.text = "" + earnedScoresAmount;
            TakeEarnedScores();

            

        });
    }

    /// <summary>
    /// The acquired flag is stored inverted (0 means acquired, 1 means not), and LoadStatus reads
    /// "== 0" to match.
    /// </summary>
    void SaveStatus()
    {
        int all = balloonimals.Length;
        string id;
        for (int i = 0; i != all; i++)
        {
            id = balloonimals[i].id + "_acquired";
            PlayerPrefs.SetInt(id, balloonimals[i].acquired ? 0 : 1);

            id = balloonimals[i].id + "_payed";
            PlayerPrefs.SetInt(id, balloonimals[i].payed);
        }

        PlayerPrefs.SetInt("record", currentRecord);
        PlayerPrefs.SetString("balloonimal", currentBalloonimal.id);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keys that are missing leave the Inspector values in place. A saved id that matches no
    /// element keeps the Awake selection, and the record defaults to 0.
    /// </summary>
    void LoadStatus()
    {
        int all = balloonimals.Length;
        string id;
        string balInd = PlayerPrefs.GetString("balloonimal");

        for (int i = 0; i != all; i++)
        {
            id = balloonimals[i].id + "_acquired";
            if (PlayerPrefs.HasKey(id))
            {
                balloonimals[i].acquired = PlayerPrefs.GetInt(id) == 0;
            }

            id = balloonimals[i].id + "_payed";
            if (PlayerPrefs.HasKey(id))
            {
                balloonimals[i].payed = PlayerPrefs.GetInt(id);
            }

            if (balloonimals[i].id == balInd)
            {
                currentBalloonimal = balloonimals[i];
            }
        }



        

        currentRecord = PlayerPrefs.GetInt("record");

    }

    public void ButtonSound()
    {
        sfx.Play();
    }

    public AudioSource sfx;
    public AudioSource mainTheme;

    /// <summary>
    /// GirlHited greys this icon and Update fades it back to white.
    /// </summary>
    public Image fanEnergyImage;

    public SpriteRenderer girlFaceSR;
    public Sprite girlFaceNormal;
    public Sprite girlFaceHited;

    public Transform bestResultMark;
    public Text betResultText;
}
