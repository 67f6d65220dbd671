/*
 * Runs the in-game interface of a run: the power-up icons and timer bar, the pause and confirm
 * dialogs, and the save-me screen that opens when the run ends. GameOverButton adds the run's
 * score to a daily total stored in PlayerPrefs and pays a day-based GoldBarz reward when the 5000
 * goal is reached. It then starts a ten-second CountDown, either directly or once the reward is
 * collected. While the countdown runs, the static forcePlay flag is true, and the player can pay
 * 150 TotalBottles or watch a rewarded video to resume. Otherwise CountDown shows the game-over
 * panel and an interstitial or video ad. At startup, Awake compares the stored last-play date with
 * today to advance or reset a day streak of 1 to 7.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ChartboostSDK;

//for ads
using UnityEngine.Advertisements; // Required when using Unity Monetization.

public class GamePlayUI : MonoBehaviour
{
    public GameObject gamePlayPanel;
    public GameObject pausePanel;
    public GameObject wiseDicPanel;
    public GameObject saveMePanel;
    public GameObject progressBar;
    public GameObject notEnoughGold;
    public Text notEnoughText;
    public GameObject congPanel;
    public Text CongText;
    public GameObject gameOverPanel;
    public GameObject NGPaused;
    public GameObject MMPaused;
    public Text scoreTxt, distTxt, goldTxt, multiTxt, sayThisText;
    public Text scoreFinalTxt, distFinalTxt, goldFinalTxt, multiFinalTxt;
    public Text lastDate, todDate;
    public GameObject p1;
    public GameObject p2;
    public GameObject p3;
    public GameObject p4;
    public GameObject bg;
    public Image bar;
    /// <summary>
    /// Assigned in Awake before GotoGamePlayPanel runs, because that method sets a clip on it and
    /// plays it.
    /// </summary>
    private AudioSource aSource;

    public AudioClip GamePlayBGMClip, OptionsPanelClip;

    public PersonController pc;

    /// <summary>
    /// forcePlay is true only while the save-me countdown or the resume delay runs. SaveMeBarz and
    /// SaveMeVideo act only while it is true and no resume is under way, so a second tap cannot pay
    /// or open an ad twice.
    /// </summary>
    [HideInInspector]
    public static bool forcePlay = false;

    /// <summary>
    /// True during the resume delay after a save-me payment or video.
    /// </summary>
    private bool resuming;


    /// <summary>
    /// Score recorded when a save-me resume happens; being static, it keeps its value across
    /// instances of this class.
    /// </summary>
    public static int resumed;
    /// <summary>
    /// Counts interstitials since the last Unity video: CountDown shows a Chartboost ad while it is
    /// below 3, and on the fourth game over shows a Unity ad and sets it back to 0.
    /// </summary>
    public int goNum;

    /// <summary>
    /// Seconds left on the save-me countdown. Fresh countdowns set it to 10 first, while
    /// NotEnoughBack and a skipped or failed ad restart CountDown without resetting it, so counting
    /// continues where it stopped.
    /// </summary>
    private int secondsLeft = 10;
    /// <summary>
    /// Daily score goal: ProgressBar fills pro with TodayScore / targetScore and pays the reward at
    /// 1 or more.
    /// </summary>
    private int targetScore = 5000;
    public Text countDownText;
    public Image pro;

    private void Awake()
    {
        // The flag is static, so without this it would keep the value left from the previous
        // scene.
        forcePlay = false;

        aSource = GetComponent<AudioSource>();
        aSource.clip = GamePlayBGMClip;

        // GotoGamePlayPanel already starts the gameplay clip; the Play below restarts it once the
        // saved music volume (default 0.7) has been applied.
        GotoGamePlayPanel();

        aSource.volume = PlayerPrefs.GetFloat("MusicVolume", 0.7f);
        aSource.Play();

        // Updates DayNo and TodayScore before this run can add to them in ProgressBar.
        SetDay();


        //for inter ads
        Chartboost.cacheInterstitial( CBLocation.Default );
    }


    /// <summary>
    /// Exactly one day later moves DayNo up by one, clamped to 1..7, and clears TodayScore. A
    /// larger gap restarts at day 1 and clears TodayScore. A result of 0 (same day) or -1 (stored
    /// date later than today) leaves both unchanged. Example: DayNo 0 on a first consecutive day
    /// becomes 1, and DayNo 7 stays 7.
    /// </summary>
    void SetDay()
    {
        int dayNo = PlayerPrefs.GetInt("DayNo", 0);
        int daysPassed = GiveMeDate();

        if (daysPassed == 1)
        {
            dayNo++;
            dayNo = Mathf.Clamp(dayNo, 1, 7);
            PlayerPrefs.SetInt("DayNo", dayNo);
            PlayerPrefs.SetInt("TodayScore", 0);

        }
        else if (daysPassed > 1)
        {
            PlayerPrefs.SetInt("DayNo", 1);
            PlayerPrefs.SetInt("TodayScore", 0);

        }

    }


    /// <summary>
    /// Compares the stored last date (LAdd, LAMM, LAyyyy, default 01 01 2016) with today and shows
    /// both. It returns 0 for the same day, the exact day count within one month, 1 for the day
    /// after a month or year end, 2 for any other forward gap across months or years, and -1 when
    /// the stored date is later. Example: stored 31 01 with today 01 02 of the same year gives 1;
    /// stored 05 03 with today 09 03 gives 4.
    /// </summary>
    int GiveMeDate()
    {

        string LAMM = PlayerPrefs.GetString("LAMM", "01");
        string LAdd = PlayerPrefs.GetString("LAdd", "01");
        string LAyyyy = PlayerPrefs.GetString("LAyyyy", "2016");

        // Two-digit formats make the string tests below, such as "01" or "31", match; int.Parse
        // throws if a stored part is not numeric.
        string CMM = System.DateTime.Now.Date.ToString("MM");
        string Cdd = System.DateTime.Now.Date.ToString("dd");
        string Cyyyy = System.DateTime.Now.Date.ToString("yyyy");

        lastDate.text = LAdd + " " + LAMM + " " + LAyyyy;
        todDate.text = Cdd + " " + CMM + " " + Cyyyy;


        int deff = -1;

        if (int.Parse(LAyyyy) == int.Parse(Cyyyy))
        {
            if (int.Parse(LAMM) == int.Parse(CMM))
            {
                if (int.Parse(LAdd) == int.Parse(Cdd))
                {
                    deff = 0;
                }
                else if (int.Parse(LAdd) < int.Parse(Cdd))
                {
                    deff = int.Parse(Cdd) - int.Parse(LAdd);

                }
            }
            else if (int.Parse(LAMM) < int.Parse(CMM))
            {
                // A jump of more than one month is always at least two days.
                if (int.Parse(LAMM) + 1 != int.Parse(CMM))
                {
                    deff = 2;
                }
                else
                {
                    // Only the 1st of the following month can be one day after the stored date.
                    if (Cdd != "01")
                    {
                        deff = 2;
                    }
                    else
                    {
                        if (LAMM == "02")
                        {
                            // Leap years are taken as divisible by 4, so February ends on the 29th
                            // in them.
                            if (int.Parse(LAyyyy) % 4 == 0)
                            {
                                if (LAdd == "29")
                                {
                                    deff = 1;
                                }
                                else
                                {
                                    deff = 2;
                                }
                            }
                            else
                            {
                                if (LAdd == "28")
                                {
                                    deff = 1;
                                }
                                else
                                {
                                    deff = 2;
                                }
                            }
                        }
                        else if (LAMM == "01" || LAMM == "03" || LAMM == "05" || LAMM == "07" || LAMM == "08" || LAMM == "10" || LAMM == "12")
                        {
                            if (LAdd == "31")
                            {
                                deff = 1;
                            }
                            else
                            {
                                deff = 2;
                            }
                        }
                        else
                        {
                            if (LAdd == "30")
                            {
                                deff = 1;
                            }
                            else
                            {
                                deff = 2;
                            }
                        }
                    }

                }
            }
        }
        else if (int.Parse(LAyyyy) < int.Parse(Cyyyy))
        {
            // Years more than one apart mean a gap of at least two days; for consecutive years
            // only 31 12 followed by 01 01 gives 1.
            if (int.Parse(LAyyyy) + 1 < int.Parse(Cyyyy))
            {
                deff = 2;
            }
            else
            {
                if (LAMM != "12")
                {
                    deff = 2;
                }
                else
                {
                    if (CMM != "01")
                    {
                        deff = 2;
                    }
                    else
                    {
                        if (LAdd != "31")
                        {
                            deff = 2;
                        }
                        else
                        {
                            if (Cdd != "01")
                            {
                                deff = 2;
                            }
                            else
                            {
                                deff = 1;
                            }
                        }
                    }
                }
            }

        }

        // Today is stored only for same-day or forward results, so a stored date later than today
        // (-1) is kept.
        if (deff != -1)
        {
            //change the date

            PlayerPrefs.SetString("LAMM", CMM);
            PlayerPrefs.SetString("LAdd", Cdd);
            PlayerPrefs.SetString("LAyyyy", Cyyyy);
        }

        return deff;
    }

    //Activate GamePlay Panel And Set Others Inactive; a save-me countdown still running is stopped
    void GotoGamePlayPanel()
    {
        StopCoroutine("CountDown");
        // Cleared together with the countdown, so SaveMeBarz and SaveMeVideo stop acting.
        forcePlay = false;
        aSource.clip = GamePlayBGMClip;
        aSource.Play();

        gamePlayPanel.SetActive(true);
        pausePanel.SetActive(false);
        wiseDicPanel.SetActive(false);
        saveMePanel.SetActive(false);
        gameOverPanel.SetActive(false);
    }

    /// <summary>
    /// Each physics step reads the PowerUp component on the player. A Joker, TigerClaw, WineBooster
    /// or Portal shows the matching icon p1 to p4 together with bg and starts UpdateTimer. With no
    /// PowerUp it stops every UpdateTimer, hides the icons and empties bar; any other type leaves
    /// the icons as they are.
    /// </summary>
    void FixedUpdate()
    {

        PowerUp ppu = pc.gameObject.GetComponent<PowerUp>();

        if (ppu != null)
        {



            if (ppu.powerUpType == PowerUp.PowerUpType.Joker)
            {
                p1.SetActive(true);
                p2.SetActive(false);
                p3.SetActive(false);
                p4.SetActive(false);
    
                bg.SetActive(true);

                // Started by name so that StopCoroutine("UpdateTimer") in the else branch can stop
                // these runs.
                StartCoroutine("UpdateTimer");
            }
            else if (ppu.powerUpType == PowerUp.PowerUpType.TigerClaw)
            {
                p1.SetActive(false);
                p2.SetActive(true);
                p3.SetActive(false);
                p4.SetActive(false);
    
                bg.SetActive(true);

                StartCoroutine("UpdateTimer");
            }
            else if (ppu.powerUpType == PowerUp.PowerUpType.WineBooster)
            {
                p1.SetActive(false);
                p2.SetActive(false);
                p3.SetActive(true);
                p4.SetActive(false);
    
                bg.SetActive(true);

                StartCoroutine("UpdateTimer");
            } else if (ppu.powerUpType == PowerUp.PowerUpType.Portal)
            {
                p1.SetActive(false);
                p2.SetActive(false);
                p3.SetActive(false);
                p4.SetActive(true);

                bg.SetActive(true);

                StartCoroutine("UpdateTimer");
            }



        }
        else
        {
            StopCoroutine("UpdateTimer");

            p1.SetActive(false);
            p2.SetActive(false);
            p3.SetActive(false);
            p4.SetActive(false);
            bg.SetActive(false);

            bar.fillAmount = 0f;
        }


    }


    /// <summary>
    /// Sets bar to the remaining share of the power-up, 1 - Progress, every 0.1 s for 20 steps,
    /// about two seconds of scaled time. Example: Progress 0.25 gives a fill of 0.75.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        PowerUp ppu = pc.gameObject.GetComponent<PowerUp>();

        if (ppu == null)
        {
            StopCoroutine("UpdateTimer");
        }
        else
        {
            for (int i = 0; i != 20; i++)
            {
                bar.fillAmount = 1f - ppu.Progress;
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// Ignored while already paused. Otherwise it switches to the options music, pauses through
    /// GameController and copies the current stats into the pause texts.
    /// </summary>
    public void PauseButtonPressed()
    {
        if (GameController.IsPaused == false)
        {
            aSource.clip = OptionsPanelClip;
            aSource.Play();

            GameController.Pause();

            gamePlayPanel.SetActive(false);
            pausePanel.SetActive(true);
            saveMePanel.SetActive(false);

            scoreTxt.text = StatsController.Instance.Score + "";
            distTxt.text = StatsController.Instance.Distance + " m";
            goldTxt.text = StatsController.Instance.BottlesCount + "";
            multiTxt.text = StatsController.Instance.Multiplier + " x";
        }
    }


    /// <summary>
    /// Both this and MainMenuPaused open the same confirm panel and differ only in which of
    /// NGPaused or MMPaused is visible; WiseDisNewGameButton or WiseDisMainMenuButton then acts on
    /// the answer.
    /// </summary>
    public void NewGamePaused()
    {
        wiseDicPanel.SetActive(true);
        NGPaused.SetActive(true);
        MMPaused.SetActive(false);
    }

    public void MainMenuPaused()
    {
        wiseDicPanel.SetActive(true);
        NGPaused.SetActive(false);
        MMPaused.SetActive(true);
    }


    /// <summary>
    /// Reset(1) is passed on the new-game paths and Reset(0) on the main-menu paths.
    /// </summary>
    public void NewGameGO()
    {
        // Stops any save-me countdown and restores the gameplay panel before the reset.
        GotoGamePlayPanel();
        GameController.Instance.Reset(1);
    }

    public void MainMenuGo()
    {
        GameController.Instance.Reset(0);
    }


    /// <summary>
    /// True confirms a new game. False closes the confirm panel and both of its variants, leaving
    /// the pause panel as it was.
    /// </summary>
    public void WiseDisNewGameButton(bool ans)
    {
        if (ans == true)
        {
            //Set GamePlay Screen The Resume Game Button Pressed
            GotoGamePlayPanel();
            GameController.Instance.Reset(1);
        }
        else
        {
            wiseDicPanel.SetActive(false);
            NGPaused.SetActive(false);
            MMPaused.SetActive(false);
        }
    }



    public void WiseDisMainMenuButton(bool ans)
    {
        if (ans == true)
        {
            GameController.Instance.Reset(0);
        }
        else
        {
            wiseDicPanel.SetActive(false);
            NGPaused.SetActive(false);
            MMPaused.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the save-me screen with the options music and hides the reward and not-enough panels
    /// left from an earlier run, then lets ProgressBar choose between a reward and the countdown.
    /// </summary>
    public void GameOverButton()
    {
        aSource.clip = OptionsPanelClip;
        aSource.Play();

        gamePlayPanel.SetActive(false);
        congPanel.SetActive(false);
        notEnoughGold.SetActive(false);

        saveMePanel.SetActive(true);

        //progress bar
        ProgressBar();
    }

    /// <summary>
    /// Adds this run's score to TodayScore while TodayScore is below targetScore. After a save-me
    /// resume only the score gained since then, Score - resumed, is added; for example, resumed
    /// 1200 and Score 2000 add 800. When the total reaches the goal, the DayNo reward is paid and
    /// the countdown waits for CollectGoldBarzButton. Otherwise, or when the goal was already met
    /// earlier today, the countdown starts at once.
    /// </summary>
    void ProgressBar()
    {
        if (PlayerPrefs.GetInt("TodayScore") < targetScore)
        {
            progressBar.SetActive(true);

            int todayScore;

            if (resumed > 0)
            {
                todayScore = PlayerPrefs.GetInt("TodayScore") + (StatsController.Instance.Score - resumed);
                PlayerPrefs.SetInt("TodayScore", todayScore);
            }
            else
            {
                todayScore = PlayerPrefs.GetInt("TodayScore") + StatsController.Instance.Score;
                PlayerPrefs.SetInt("TodayScore", todayScore);
            }

            // Float division. Example: 4000 stored plus 1500 gives 5500 / 5000 = 1.1, which
            // triggers the reward.
            pro.fillAmount = ((float)todayScore / targetScore);

            if (pro.fillAmount >= 1f)
            {
                //Congress
                congPanel.SetActive(true);
                notEnoughGold.SetActive(false);

                //set the goldBarz
                string introText = "You just received ";
                
                // DayNo 1 to 7 picks 500, 1000, 1500, 2500, 5000, 7500 or 10000 GoldBarz, added to
                // TotalBottles; any other value pays nothing and leaves CongText unchanged.
                int chosenDay = PlayerPrefs.GetInt("DayNo");

                if (chosenDay == 1)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 500);
                    CongText.text = introText + "500 GoldBarz";
                }
                else if (chosenDay == 2)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 1000);
                    CongText.text = introText + "1000 GoldBarz";
                }
                else if (chosenDay == 3)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 1500);
                    CongText.text = introText + "1500 GoldBarz";
                }
                else if (chosenDay == 4)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 2500);
                    CongText.text = introText + "2500 GoldBarz";
                }
                else if (chosenDay == 5)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 5000);
                    CongText.text = introText + "5000 GoldBarz";
                }
                else if (chosenDay == 6)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 7500);
                    CongText.text = introText + "7500 GoldBarz";
                }
                else if (chosenDay == 7)
                {
                    PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") + 10000);
                    CongText.text = introText + "10000 GoldBarz";
                }


            }
            else
            {
                //count down
                secondsLeft = 10;
                StartCoroutine("CountDown");
            }
        }
        else
        {
            // The goal was already met today, so this run's score is not added.
            progressBar.SetActive(false);
            secondsLeft = 10;
            //count down
            StartCoroutine("CountDown");
        }

    }


    /// <summary>
    /// Closes the reward panel and starts the countdown that ProgressBar held back for it.
    /// </summary>
    public void CollectGoldBarzButton()
    {
        congPanel.SetActive(false);
        notEnoughGold.SetActive(false);
        secondsLeft = 10;

        //count down
        StartCoroutine("CountDown");

    }


    /// <summary>
    /// Holds forcePlay true and time at normal speed while it counts secondsLeft down to 0, showing
    /// each value; the save-me handlers stop it by name. When it ends, the game-over panel opens,
    /// an ad is chosen by goNum, and the final stats and a random message are shown.
    /// </summary>
    IEnumerator CountDown()
    {
        forcePlay = true;
        Time.timeScale = 1;

        while (secondsLeft > 0)
        {
            countDownText.text = string.Empty + secondsLeft;
            // With timeScale set to 1 above, each wait lasts one second unless the scale is
            // changed elsewhere.
            yield return new WaitForSeconds(Time.timeScale);
            secondsLeft--;
            countDownText.text = string.Empty + secondsLeft;
        }

        forcePlay = false;

        saveMePanel.SetActive(false);
        gameOverPanel.SetActive(true);

        // goNum 0, 1 and 2 each show a Chartboost interstitial; the fourth game over shows a Unity
        // ad if one is ready and starts the cycle again.
        if (goNum < 3)
        {
            ShowAdCB();
            goNum = goNum + 1;
        }
        else
        {
            goNum = 0;

            //ads shows
            if (Advertisement.IsReady())
            {
                ShowAd();
            }
        }

        sayThisText.text = SayThis();

        scoreFinalTxt.text = StatsController.Instance.Score + "";
        distFinalTxt.text = StatsController.Instance.Distance + " m";
        goldFinalTxt.text = StatsController.Instance.BottlesCount + "";
        multiFinalTxt.text = StatsController.Instance.Multiplier + " x";
    }


    /// <summary> Shows an ad using Unity Monetization. </summary>
    public void ShowAd(string zone = "")
    {
        // An empty zone becomes null, which IsReady treats as the default placement; the ad then
        // shown is the "video" placement.
        if (string.Equals(zone, ""))
            zone = null;

        if (Advertisement.IsReady(zone))
            Advertisement.Show("video");
    }

    /// <summary>
    /// Shows the cached interstitial and caches the next one 5 seconds later through ReCacheAd.
    /// </summary>
    private void ShowAdCB()
    {
        Chartboost.showInterstitial( CBLocation.Default );
        StartCoroutine("ReCacheAd");
    }

    IEnumerator ReCacheAd()
    {
        yield return new WaitForSeconds(5f);
        Chartboost.cacheInterstitial(CBLocation.Default);
    }

    /// <summary> Pauses the game and waits until ads have shown.</summary>
    IEnumerator WaitForAd()
    {
        // The previous scale is kept so it can be restored once the ad closes.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

    string SayThis()
    {
        // The int overload excludes the upper bound, so choice is 0 to 3.
        int choice = Random.Range(0, 4);

        if (choice == 0)
        {
            return "Get Back Out There!";
        }
        else if (choice == 1)
        {
            return "I Know You Can Do Better Champ!";
        }
        else if (choice == 2)
        {
            return "Try Again and Turn Up!";
        }
        else
        {
            return "Nice Car. Please don't try to BREAK IT IN HALF next time!";
        }
    }


    /// <summary>
    /// Closes the pause and save-me panels and resumes through GameController; the music clip is
    /// left as the pause screen set it.
    /// </summary>
    public void ResumeButton()
    {
        gamePlayPanel.SetActive(true);
        saveMePanel.SetActive(false);
        pausePanel.SetActive(false);

        GameController.Resume();
    }

    /// <summary>
    /// Only switches panels; it neither resets the run nor stops a countdown.
    /// </summary>
    public void RestartButton()
    {

        gamePlayPanel.SetActive(true);
        saveMePanel.SetActive(false);
    }


    /// <summary>
    /// Acts only while the countdown runs (forcePlay), with at least 150 TotalBottles and no resume
    /// under way. It stops the countdown, deducts 150 (for example, 400 becomes 250) and starts the
    /// 1 s resume. Otherwise it shows the not-enough panel, and NotEnoughBack restarts the
    /// countdown from there.
    /// </summary>
    public void SaveMeBarz()
    {
        if (resuming) return;
        if ((PlayerPrefs.GetInt("TotalBottles") >= 150) && (forcePlay == true))
        {

            StopCoroutine("CountDown");

            forcePlay = false;

            //dedcut gold
            PlayerPrefs.SetInt("TotalBottles", PlayerPrefs.GetInt("TotalBottles") - 150);


            StartCoroutine("ResumeGameRentemexStyle");


        }
        else
        {
            notEnoughText.text = "You don't h\u0003ave 150 Gold Barz.\u0003\u0003\u0003";
            notEnoughGold.SetActive(true);
            // Cleared so a second tap cannot reach the paying branch until NotEnoughBack sets it
            // again.
            forcePlay = false;
        }
    }

    /// <summary>
    /// Sets forcePlay so the save-me buttons act again, and stops any running CountDown before
    /// starting a new one so only one copy counts. secondsLeft is not reset, so the count resumes
    /// where it was.
    /// </summary>
    public void NotEnoughBack()
    {
        forcePlay = true;
        StopCoroutine("CountDown");
        StartCoroutine("CountDown");

        notEnoughGold.SetActive(false);

    }

    //when save with ad clicked
    public void SaveMeVideo()
    {
        // Same guard as SaveMeBarz: acts only during the countdown and not while resuming.
        if (forcePlay && !resuming)
        {
            StopCoroutine("CountDown");
            // Cleared before the ad so a second tap cannot open another; AdCallbackhandler sets it
            // again on a skip or failure.
            forcePlay = false;

            //ads shows
            ShowRAd();
        }
    }

    /// <summary> Shows an rewarded ad using Unity Monetization. </summary>
    public void ShowRAd(string zone = "")
    {
        // Defaults to the rewardedVideo placement; a named zone is used as given.
        if (string.Equals(zone, ""))
            zone = "rewardedVideo";

        //ads callback
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;


        // If no ad is ready, the countdown stays stopped until NotEnoughBack restarts it.
        if (Advertisement.IsReady(zone))
            Advertisement.Show(zone, options);
        else
        {
            notEnoughText.text = "Problem loading video Ad\u0003\u0003\u0003";
            notEnoughGold.SetActive(true);
            forcePlay = false;
        }

    }

    /// <summary>
    /// Only Finished grants the resume. Failed or Skipped restarts the countdown from the seconds left.
    /// </summary>
    private void AdCallbackhandler(ShowResult resul)
    {
        switch (resul)
        {
            case ShowResult.Finished:
                StartCoroutine("ResumeGameRentemexStyle");
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                forcePlay = true;
                // Stop before Start so only one countdown runs; secondsLeft keeps its value.
                StopCoroutine("CountDown");
                StartCoroutine("CountDown");
                break;

        }
    }



    /// <summary>
    /// forcePlay stays true during the 1 s delay so that time runs; resuming keeps the save-me
    /// buttons from acting again.
    /// resumed is recorded for ProgressBar. resumeG is set before Reset(1), so it is already true
    /// when Reset runs.
    /// </summary>
    private IEnumerator ResumeGameRentemexStyle()
    {
        forcePlay = true;
        resuming = true;
        yield return new WaitForSeconds(1f);


        saveMePanel.SetActive(false);

        forcePlay = false;
        resuming = false;

        // Taken before Reset(1), so it holds the score reached when the player was saved.
        resumed = StatsController.Instance.Score;

        //Set GamePlay Screen The Resume Game Button Pressed
        GotoGamePlayPanel();
        GameController.resumeG = true;
        GameController.Instance.Reset(1);
    }

}
