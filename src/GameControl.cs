/*
 * Runs one race level. While the race is running, FixedUpdate steers the car from device tilt,
 * counts the time down and moves a progress marker along a route bar. Pause, arrest and timeout
 * set time scale to 0 and show a panel. A win instead stops control through the isWin flag, then
 * converts the remaining seconds into score and stores and lights the stars. Boost energy, jump
 * charges and missile charges are counters shown as button fill and a count label. Gift pickups
 * reach this class through the static singleton, which Start assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Start assigns this only while it is empty, so the first instance to start keeps it.
    /// </summary>
    public static GameControl singleton;

    public float energyRecharge = 20f;

    public GameObject gamePauseBg;
    public GameObject arrestedBg;
    public GameObject arrestedBgWithWatchVideoButton;
    public GameObject watchVideoButton;
    public GameObject purchaseBg;

    public GameObject timeoutBg;
    public GameObject gameWinBg;
    public GameObject final;

    public TMP_Text timeConclusion;
    public TMP_Text scoreConclusion;
    public Text coinText;
    public Text coinsToReleaseText;
    public Text purchaseTipsText;

    /// <summary>
    /// Time.timeScale as captured in Start. Every resume and scene change restores this value
    /// instead of a fixed 1.
    /// </summary>
    private float timeScale;

    /// <summary>
    /// Time.time of the last landing on each wheel. Two landings less than 0.1 s apart count as a
    /// flat landing that recharges boost.
    /// </summary>
    private float timeOfLandOnBackWheel;
    private float timeOfLandOnFrontWheel;
    /// <summary>
    /// Boost is ready at 100. It starts full and has no upper cap, so recharges can push it, and
    /// the button fill, past full.
    /// </summary>
    private float speedUpEnergy;
    public Button speedUpButton;

    public Button upButton;
    public int upAmount = 0;
    public TMP_Text upAmountText;

    public Button missileButton;
    public int missileAmount = 0;
    public TMP_Text missileAmountText;

    public TMP_Text countDownText2;
    public TMP_Text scoreText;
    public float countDown = 60f;
    private int score = 0;

    public Image routeSign;
    public Image taxiSign;
    public Image finalSign;

    /// <summary>
    /// Route-bar geometry in UI units, computed once in Start.
    /// </summary>
    private float lengthOfRoute;
    private float widthOfRoute;
    private float widthOfTaxiSign;
    private float widthOfFinalSign;
    private float taxiSignPositionScale;

    public CinemachineVirtualCamera cvc;

    public AudioSource winAudio;
    public AudioSource beepAudio;
    public AudioSource starAudio;
    public Image star1Image;
    public Image star2Image;
    public Image star3Image;
    public int star1Score;
    public int star2Score;
    public int star3Score;
    public int currentLevel = 0;

    private bool isWin = false;
    private bool isTimeOut = false;
    private bool isRescueUsed = false;
    public bool isRaceBegan = false;
    public int coinsToRelease = 2;


    void Start()
    {
        // Captured before any Pause can zero it, so later resumes get the level's own scale back.
        timeScale = Time.timeScale;

        if(singleton == null) 
        {
            singleton = this;
        }


        speedUpEnergy = 100;
        if (speedUpButton && speedUpButton.GetComponent<ButtonFiller>())
        {
            speedUpButton.GetComponent<ButtonFiller>().setValue(speedUpEnergy/100);
        }
        

        // The starting count sets the button: 0 empties the fill, 1 fills it with no number, and 2
        // or more fills it and shows the count.
        switch(upAmount)
        {
            case 0:
                upButton.GetComponent<ButtonFiller>().setValue(0);
                upAmountText.text = string.Empty;
                break;
            case 1:
                upButton.GetComponent<ButtonFiller>().setValue(1);
                upAmountText.text = string.Empty;
                break;
            default:
                upButton.GetComponent<ButtonFiller>().setValue(1);
                upAmountText.text = upAmount.ToString();
                break;
        }

        switch(missileAmount)
        {
            case 0:
                missileButton.GetComponent<ButtonFiller>().setValue(0);
                missileAmountText.text = string.Empty;
                break;
            case 1:
                missileButton.GetComponent<ButtonFiller>().setValue(1);
                missileAmountText.text = string.Empty;
                break;
            default:
                missileButton.GetComponent<ButtonFiller>().setValue(1);
                missileAmountText.text = missileAmount.ToString();
                break;
        }



        widthOfTaxiSign = taxiSign.rectTransform.rect.width;
        widthOfFinalSign = finalSign.rectTransform.rect.width;
        widthOfRoute = routeSign.rectTransform.rect.width;
        // Marker travel is the bar width less half of each sign. For example, a bar of 400 with a
        // taxi sign of 40 and a final sign of 60 gives 400 - 20 - 30 = 350.
        lengthOfRoute = widthOfRoute - 0.5f*widthOfTaxiSign - 0.5f*widthOfFinalSign;
        // Converts world x into UI units along the bar. With the final object at x 700 and a
        // travel of 350, the scale is 0.5 UI units per world unit.
        taxiSignPositionScale = lengthOfRoute/final.transform.position.x;

        Admob.singleton.RequestRewardBasedVideo();
    }

    private void FixedUpdate()
    {
        // Nothing runs before BeginRace, after a win or after a timeout. While arrested or paused,
        // time scale 0 stops fixed steps.
        if(isRaceBegan && !isWin && !isTimeOut)
        {
            float horizontalAxisAcc = Input.acceleration.x;
            CarController.singleton.SetCarRotation(horizontalAxisAcc);

            countDown -= Time.fixedDeltaTime;
            countDownText2.text = Mathf.RoundToInt(countDown).ToString();
            // TimeOut sets isTimeOut, so counting stops from the next step, but UpdateSign still
            // runs once in this step.
            if (countDown <= 0)
            {
                countDown = 0;
                TimeOut();
            }
            UpdateSign();
        }
    }

    public void BeginRace()
    {
        isRaceBegan = true;
    }

    void UpdateSign()
    {
        // At car x 0 the marker sits at the bar's left end: -0.5*widthOfRoute +
        // 0.5*widthOfTaxiSign. Using the numbers above, a car at x 700 gives -200 + 20 + 350 =
        // 170, half the final sign's width from the right end.
        taxiSign.transform.localPosition= new Vector2(-0.5f*widthOfRoute+widthOfTaxiSign*0.5f+taxiSignPositionScale*CarController.singleton.transform.position.x, taxiSign.transform.localPosition.y);
    }

    /// <summary>
    /// Freezes time and silences sirens and engine, but sets no flag, so each caller shows its own
    /// panel.
    /// </summary>
    private void Pause()
    {
        Time.timeScale = 0;
        PolicePool.singleton.PauseSiren();

        CarController.singleton.PauseEngineSound();

        Admob.singleton.RequestInterstitial();
    }

    public void GamePause()
    {
        Pause();
        gamePauseBg.SetActive(true);
    }

    /// <summary>
    /// Undoes Pause for the pause panel only. It does not clear isTimeOut or isWin.
    /// </summary>
    public void GameContinue()
    {
        gamePauseBg.SetActive(false);
        Time.timeScale = timeScale;
        PolicePool.singleton.ResumeSiren();

        CarController.singleton.PlayEngineSound();
    }

    public void GameRestart()
    {
        // Time.timeScale carries across scene loads, so the next scene would otherwise start
        // frozen after a pause.
        Time.timeScale = timeScale;

        string sceneStr = SceneManager.GetActiveScene().name;
        if (LevelData.singleton.isAdRemoved)
        {            
            SceneTransitions.singleton.TransitToSceneByName(sceneStr);
        }
        else
        {
            SceneTransitions.singleton.TransitToSceneByNameAfterAd(sceneStr);
        }    
    }

    public void TransitToMenu()
    {
        Time.timeScale = timeScale;

        if (LevelData.singleton.isAdRemoved)
        {   
            SceneTransitions.singleton.TransitToSelectLevel();
        }
        else
        {
            SceneTransitions.singleton.TransitToSelectLevelAfterAd();
        }
    }

    public void TransitToNextLevel()
    {
        Time.timeScale = timeScale;


        // Scene names take currentLevel + 2, so currentLevel 3 loads "Level5".
        string nextLevel = string.Format("Level{0}", currentLevel+2);

        if (LevelData.singleton.isAdRemoved)
        {            
            SceneTransitions.singleton.TransitToSceneByName(nextLevel);
        }
        else
        {
            SceneTransitions.singleton.TransitToSceneByNameAfterAd(nextLevel);
        }    
    }

    public void Arrested()
    {
        Debug.Log("Arrested");

        // Unlike TimeOut, no flag is set, so FixedUpdate resumes once GetReleased restores the
        // time scale.
        Pause();
        
        // A rescue is offered with the video button until one has been used.
        if (isRescueUsed)
        {
            arrestedBg.SetActive(true);
        }
        else
        {
            arrestedBgWithWatchVideoButton.SetActive(true);
        }
    }

    public void TimeOut()
    {
        Debug.Log("TimeOut");

        // Set before pausing so that counting stays stopped even if something later restores the
        // time scale.
        isTimeOut = true;
        Pause();
        
        timeoutBg.SetActive(true);
    }

    /// <summary>
    /// Spends coinsToRelease through LevelData and, on success, hands over to
    /// CarController.Released. On failure it opens the purchase panel. Time scale stays 0 here;
    /// GetReleased restores it.
    /// </summary>
    public void GameRescueByMoney()
    {
        Debug.Log("GameRescueByMoney");
        if(LevelData.singleton.CoinsConsume(coinsToRelease))
        {
            CarController.singleton.Released();
        }
        else
        {
            purchaseTipsText.text = "Buy 24 coins.(" + Purchaser.productPriceStrCoins24 + ")";
            purchaseBg.SetActive(true);
        }
    }

    public void GameRescueByWatchMovie()
    {
        Debug.Log("GameRescueByWatchMovie");        
        AdManager.singleton.showRewardedAd();
    }

    public void GameWin()
    {
        // The isWin guard turns repeated win triggers into no-ops. Time is not paused, so the
        // scaled 3 s Invoke delay still runs.
        if(!isWin)
        {
            isWin = true;
            cvc.enabled = false;
            CarController.singleton.DisableControl();

            PolicePool.singleton.DisableChasing();
            winAudio.Play();
            Invoke("DisaplayGameWinBoard", 3);

            Admob.singleton.RequestInterstitial();
        }
    }

    /// <summary>
    /// Stars light 1 s apart, each with a higher pitch, and the chain stops at the first threshold
    /// the score does not meet.
    /// </summary>
    void LightStars1()
    {
        if(score >= star1Score)
        {
            Debug.Log("star1Image.enabled");
            star1Image.fillAmount = 1;
            starAudio.pitch = 0.4f;
            starAudio.Play();
            if(score >= star2Score)
            {
                Invoke("LightStars2", 1f);
            }
        }
    }

    void LightStars2()
    {
        if(score >= star2Score)
        {
            Debug.Log("star2Image.enabled");
            star2Image.fillAmount = 1;
            starAudio.pitch = 0.45f;
            starAudio.Play();
            if(score >= star3Score)
            {
                Invoke("LightStars3", 1f);
            }
        }
    }

    void LightStars3()
    {
        if(score >= star3Score)
        {
            star3Image.fillAmount = 1;
            starAudio.pitch = 0.6f;
            starAudio.Play();
        }
    }

    /// <summary>
    /// Every 0.2 s this takes one second off countDown and adds 100 points. For example, 12.3 s
    /// left runs 12.3, 11.3, … 0.3, which is 13 steps and 1300 points, because a partial second
    /// still scores.
    /// </summary>
    void ConvertTimeToScore()
    {
        if(countDown > 0)
        {
            beepAudio.Play();
            countDown -= 1;
            if(countDown < 0)
            {
                countDown = 0;
            }
            timeConclusion.text = Mathf.RoundToInt(countDown).ToString();
            score += 100;
            scoreConclusion.text = score.ToString();
            Invoke("ConvertTimeToScore", 0.2f);
        }
        else
        {
            // Each threshold is checked on its own, so the last one met sets the count even if the
            // thresholds are not ascending. The result is stored before any star lights.
            int star = 0;
            if(score >= star1Score)
            {
                star = 1;
            }
            if(score >= star2Score)
            {
                star = 2;
            }
            if(score >= star3Score)
            {
                star = 3;
            }
            LevelData.singleton.CompleteLevel(currentLevel, star);

            Invoke("LightStars1", 1f);
        }
        
    }

    public void DisaplayGameWinBoard()
    {
        // The HUD values are the starting point for the conversion shown on the win board.
        timeConclusion.text = countDownText2.text;
        scoreConclusion.text = scoreText.text;
        gameWinBg.SetActive(true);

        ConvertTimeToScore();
    }

    public void LandOnBackWheel()
    {
        timeOfLandOnBackWheel = Time.time;
        
        // Both stamps start at 0, so a first landing within 0.1 s of level start also counts as
        // flat.
        if(timeOfLandOnBackWheel-timeOfLandOnFrontWheel<0.1f)
        {
            SpeedUpEnergyRecharge();
        }
    }

    public void LandOnFrontWheel()
    {
        timeOfLandOnFrontWheel = Time.time;

        if(timeOfLandOnFrontWheel-timeOfLandOnBackWheel<0.1f)
        {
            SpeedUpEnergyRecharge();
        }
    }

    /// <summary>
    /// Adds energyRecharge with no cap. At the default of 20, five flat landings take an empty bar
    /// to 100.
    /// </summary>
    public void SpeedUpEnergyRecharge()
    {
        CarController.singleton.LittleSpeedUp();
        speedUpEnergy += energyRecharge;
        if (speedUpButton && speedUpButton.GetComponent<ButtonFiller>())
        {
            speedUpButton.GetComponent<ButtonFiller>().setValue(speedUpEnergy/100);
        }
    }

    public void SpeedUp()
    {
        if( isRaceBegan && speedUpEnergy >= 100)
        {
            CarController.singleton.SpeedUp();
            // The energy is reset to 0 rather than reduced by 100, so any excess above 100 is
            // lost.
            speedUpEnergy = 0;
            if (speedUpButton && speedUpButton.GetComponent<ButtonFiller>())
            {
                speedUpButton.GetComponent<ButtonFiller>().setValue(0);
            }
        }
    }

    public void UpAmountAdd()
    {
        upAmount++;
        // Going from 0 to 1 fills the button. From 2 onward the number is shown.
        if(upAmount == 1)
        {
            upButton.GetComponent<ButtonFiller>().setValue(1);
            upAmountText.text = string.Empty;
        }
        else
        {
            upAmountText.text = upAmount.ToString();
        }
    }

    public void UpAmountUsed()
    {
        // Callers check that the count is above 0 first, as Up does. Dropping back to 1 hides the
        // number, matching how a single charge is shown.
        upAmount--;
        if(upAmount == 0)
        {
            upButton.GetComponent<ButtonFiller>().setValue(0);
            upAmountText.text = string.Empty;
        }
        else
        {
            upAmountText.text = upAmount > 1 ? upAmount.ToString() : string.Empty;
        }
    }

    public void Up()
    {
        if(isRaceBegan && upAmount>0)
        {
            // The counter drops before the jump is triggered.
            UpAmountUsed();
            CarController.singleton.JumpUp();
        }
    }

    public void MissileAmountAdd()
    {
        missileAmount++;
        if(missileAmount == 1)
        {
            missileButton.GetComponent<ButtonFiller>().setValue(1);
            missileAmountText.text = string.Empty;
        }
        else
        {
            missileAmountText.text = missileAmount.ToString();
        }
    }

    public void MissileAmountUsed()
    {
        missileAmount--;
        if(missileAmount == 0)
        {
            missileButton.GetComponent<ButtonFiller>().setValue(0);
            missileAmountText.text = string.Empty;
        }
        else
        {
            missileAmountText.text = missileAmount > 1 ? missileAmount.ToString() : string.Empty;
        }
    }

    public void LaunchMissile()
    {
        if(isRaceBegan && missileAmount>0)
        {
            MissileAmountUsed();
            MissilePool.singleton.LauchMissile();
        }
    }

    /// <summary>
    /// HUD score during the race. The win conversion later adds time points on top of it.
    /// </summary>
    public void GetScore(int s)
    {
        score += s;
        scoreText.text = score.ToString();
    }

    public void GetReleased()
    {
        // Marks the rescue as used, so the next Arrested shows the panel without the video button.
        isRescueUsed = true;

        PolicePool.singleton.ClearAllPolice();
        arrestedBg.SetActive(false);
        arrestedBgWithWatchVideoButton.SetActive(false);
        
        // Resumes the game under the arrested panel that Arrested showed, now hidden.
        Time.timeScale = timeScale;
    }

    public void PurchaseStart()
    {
        Purchaser.singleton.BuyCoins24();
    }

    public void PurchaseCancel()
    {
        purchaseBg.SetActive(false);
    }

    public void PurchaseComplete()
    {
        Debug.Log("GameControl PurchaseComplete");
        // Refreshes the coin label as "x" plus the total. It neither spends coins nor releases the
        // car, so the player must press rescue again.
        coinText.text = string.Format("x{0}", LevelData.singleton.GetCoins());

        purchaseBg.SetActive(false);
    }

}
