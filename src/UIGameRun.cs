/*
 * Runs the in-game HUD and the end-of-run screens. Awake finds child widgets by path and wires the
 * button handlers, Start resets which panels are visible, and Update refreshes the score, the
 * revive countdown and the animated token count every frame. Most game state lives in the
 * GameManager and GameEntityManager singletons, which this page reads and writes directly. Pausing
 * and reviving both set GameManager.isPause and call AllPause, and a three-step timer later clears
 * the flag and calls AllContinue. A death goes through OpenRecive, which either starts the revive
 * countdown or moves the game to the Over state, and OpenClearing takes a screenshot before it
 * shows the results panel.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameRun : BaseUIPage
{

    private Text scoreText;

    private Text tokenText;

    private Text countDownText;

    private Text maxScoreText;

    private Text comboText;

    private Text photoScoreText;

    private Text photoMaxScoreText;

    private Button pauseBtn;

    private Button reviveBtn;

    private Button refuseBtn;

    private Button continueBtn;

    private Button watchBtn;

    private Button againBtn;

    private Button collectionBtn;

    private Button shareBtn;

    /// <summary>
    /// Hp1bg to Hp4bg are the four life slots, shown by SetHpCount up to the current life. Hp1 to
    /// Hp4 are the filled icons inside those slots, switched on and off by SetHp.
    /// </summary>
    private GameObject Hp1bg;
    private GameObject Hp2bg;
    private GameObject Hp3bg;
    private GameObject Hp4bg;
    private GameObject Hp1;

    private GameObject Hp2;

    private GameObject Hp3;

    private GameObject Hp4;

    private Image reciveCountDownImage;

    private RawImage shootRawimage;

    private RawImage photoRaw;

    private ScrollCircle touch;

    private TouchCompoment touchPanel;

    private GameObject revicePanel;

    private GameObject clearingPanel;

    private GameObject hpPanel;

    private GameObject pausePanel;

    private GameObject challengePanel;

    private GameObject comboPanel;

    private GameObject accPanel;

    private GameObject tapPanel;

    private Texture2D sharePhoto;


    /// <summary>
    /// Share messages. Only the second one has a {0} placeholder, which is filled with the best
    /// score; string.Format ignores the extra argument for the other two.
    /// </summary>
    private string[] msgArr = new string[]
    {
        "I am playing Zombie Rush Now,Join us!",
        "WOW,I Got {0} Scores,Come to Play with me!",
        "I am the high ranking on the leaderboard of Zombie Rush,Let's play together!"
    };


    public UIGameRun() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }


    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameRun";
    }


    protected override void Awake()
    {
        scoreText = this.transform.Find("Text_Score").GetComponent<Text>();
        tokenText = this.transform.Find("GoldPanel/Text_Money").GetComponent<Text>();
        countDownText = this.transform.Find("Text_Countdown").GetComponent<Text>();
        maxScoreText = this.transform.Find("Clearing/Image_MaxScore/Text_MaxScore").GetComponent<Text>();
        comboText = this.transform.Find("Combo/Text_Num").GetComponent<Text>();
        photoScoreText = this.transform.Find("Photo/Text_Score").GetComponent<Text>();
        photoMaxScoreText = this.transform.Find("Photo/Image_MaxScore/Text_MaxScore").GetComponent<Text>();

        touchPanel = this.transform.Find("TouchPanel").GetComponent<TouchCompoment>();
        // The touch angle steers the player around the world up axis. For example, an angle of 30
        // sets TurnDirection to (0, 30, 0).
        touchPanel.OnAngleChangle = (_angle) =>
        {
            Singletion<GameEntityManager>.Instance.playerCtrl.TurnDirection =
                Vector3.up * _angle;
        };

        tapPanel = transform.Find("TapPanel").gameObject;

        pauseBtn = transform.Find("Button_Pause").GetComponent<Button>();
        // The interstitial is requested first, then OpenPause freezes the game and hides the
        // controls, and finally the pause panel is shown.
        pauseBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(pauseBtn);
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_2");

            OpenPause();
            pausePanel.SetActive(true);
        });


        reviveBtn = transform.Find("Resurrection/Image/Button_Agree").GetComponent<Button>();
        reviveBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(reviveBtn);
            // In debug mode the revive happens at once without an ad. Otherwise this handler only
            // requests the rewarded ad; the revive itself is done by the public ReviveCallback.
            if (GameLogic.isDebug)
            {
                ReviveCallback();
                return;
            }


            PlatformUtil.Instance().OnShowAdRewarded("ReviveReward", "MIXED_AD_1");
        });
        refuseBtn = transform.Find("Resurrection/Image/Button_Refuse").GetComponent<Button>();
        refuseBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(refuseBtn);
            // Refusing ends the run at once. ReviceCountdown keeps this button hidden during the
            // first half of the revive countdown.
            GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        });
        continueBtn = transform.Find("Pause/Button_Continue").GetComponent<Button>();
        continueBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(continueBtn);
            // The pause panel closes right away, but the game stays paused until the countdown in
            // StartPauseCountDown finishes.
            StartPauseCountDown();
        });


        watchBtn = transform.Find("Clearing/Button_WatchAdvertise").GetComponent<Button>();
        watchBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(watchBtn);
            PlatformUtil.Instance().OnShowAdRewarded("TokenReward", "MIXED_AD_2");
        });


        againBtn = transform.Find("Clearing/Button_Continue").GetComponent<Button>();
        againBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(againBtn);
            // The interstitial is skipped in debug mode, when NotAds is 1, or when fewer than 180
            // seconds have passed since lastDate. For example, a restart 100 s after lastDate
            // shows no ad. A restart at 200 s shows the ad and resets lastDate, which starts a new
            // 180-second window.
            if (GameLogic.isDebug ||
                (DateTime.Now - Singletion<GameManager>.Instance.lastDate).TotalSeconds < 180
                ||
                Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NotAds") == 1)
            {
                GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
                return;
            }


            Singletion<GameManager>.Instance.lastDate = DateTime.Now;
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_1");
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
        });

        collectionBtn = transform.Find("Clearing/Button_Collection").GetComponent<Button>();
        collectionBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(collectionBtn);
            PlatformUtil.Instance().OnGoAppStore();
        });

        shareBtn = transform.Find("Clearing/Image_Screenshots/Button_Share").GetComponent<Button>();
        shootRawimage = transform.Find("Clearing/Image_Screenshots/Shoot").GetComponent<RawImage>();
        photoRaw = transform.Find("Photo").GetComponent<RawImage>();
        shareBtn.onClick.AddListener(() =>
            {
                // Unity's integer Random.Range excludes its upper bound, so the index is 0, 1 or
                // 2.
                int index = UnityEngine.Random.Range(0, msgArr.Length);
                PlatformUtil.Instance().OnNativeShare(string.Format(msgArr[index], GameData.MaxGameScore.ToString()),
                    sharePhoto);
            }
        );
        Hp1bg = transform.Find("Hp/Image_Hp_Bg01").gameObject;
        Hp2bg = transform.Find("Hp/Image_Hp_Bg02").gameObject;
        Hp3bg = transform.Find("Hp/Image_Hp_Bg03").gameObject;
        Hp4bg = transform.Find("Hp/Image_Hp_Bg04").gameObject;
        Hp1 = transform.Find("Hp/Image_Hp_Bg01/Image").gameObject;
        Hp2 = transform.Find("Hp/Image_Hp_Bg02/Image").gameObject;
        Hp3 = transform.Find("Hp/Image_Hp_Bg03/Image").gameObject;
        Hp4 = transform.Find("Hp/Image_Hp_Bg04/Image").gameObject;

        reciveCountDownImage = transform.Find("Resurrection/Image/Button_Agree/Image_TimeCountdown")
            .GetComponent<Image>();

        revicePanel = transform.Find("Resurrection").gameObject;
        clearingPanel = transform.Find("Clearing").gameObject;
        hpPanel = transform.Find("Hp").gameObject;
        pausePanel = transform.Find("Pause").gameObject;
        challengePanel = transform.Find("Challenge").gameObject;
        comboPanel = transform.Find("Combo").gameObject;
        accPanel = transform.Find("AccState_Image").gameObject;
    }

    protected override void Start()
    {
        // Every overlay starts hidden, and only the HP panel and the pause button are visible. The
        // touch panel is hidden here so that the control-mode check below decides which input
        // panel appears.
        scoreText.text = string.Empty;
        tokenText.text = GameData.GameToken.ToString();
        countDownText.text = string.Empty;
        maxScoreText.text = string.Empty;

        revicePanel.SetActive(false);
        clearingPanel.SetActive(false);
        hpPanel.SetActive(true);
        pausePanel.SetActive(false);
        challengePanel.SetActive(false);
        pauseBtn.gameObject.SetActive(true);
        comboPanel.SetActive(false);
        accPanel.SetActive(false);
        photoRaw.gameObject.SetActive(false);
        countDownText.gameObject.SetActive(false);
        touchPanel.gameObject.SetActive(false);
        tapPanel.gameObject.SetActive(false);

        // Control mode 1 uses the drag-to-steer touch panel. Any other value shows the tap panel
        // instead.
        if (Singletion<GameManager>.Instance.operation == 1)
        {
            SetTouch(true);
        }
        else
        {
            tapPanel.gameObject.SetActive(true);
        }


        // SetHpCount sets how many life slots appear, and SetHp then fills them from the current
        // life.
        SetHpCount();
        SetHp();
    }


    public override void Update()
    {
        // The score is read from GameManager every frame rather than pushed by events.
        scoreText.text = Singletion<GameManager>.Instance.curScore.ToString();


        ReviceCountdown();

        UpdateToken();
    }

    /// <summary>
    /// Shows one slot per point of current life, up to four. For example, a life of 3 shows the
    /// first three slots, and a life of 0 or less shows none.
    /// </summary>
    private void SetHpCount()
    {
        Hp1bg.SetActive(false);
        Hp2bg.SetActive(false);
        Hp3bg.SetActive(false);
        Hp4bg.SetActive(false);
        if (Singletion<GameManager>.Instance.life >= 1)
        {
            Hp1bg.SetActive(true);
        }

        if (Singletion<GameManager>.Instance.life >= 2)
        {
            Hp2bg.SetActive(true);
        }

        if (Singletion<GameManager>.Instance.life >= 3)
        {
            Hp3bg.SetActive(true);
        }

        if (Singletion<GameManager>.Instance.life >= 4)
        {
            Hp4bg.SetActive(true);
        }
    }

    public void SetHp()
    {
        // hp is the number of lives lost: the role's maximum life minus the current life. Icons
        // are hidden from Hp1 upward. For example, a maximum of 4 and a life of 1 give hp 3, so
        // only Hp4 stays lit. A value outside 0 to 4 leaves the icons as they were.
        var hp = GameStaticDataManager.GetRoleDataBaseIndex(GameData.RoleIndex).Life -
                 Singletion<GameManager>.Instance.life;
        //全满 0
        //少1滴 1
        //少2滴 2
        //少3滴 3
        //全空 4
        if (hp == 0)
        {
            Hp1.SetActive(true);
            Hp2.SetActive(true);
            Hp3.SetActive(true);
            Hp4.SetActive(true);
           
        }

        if (hp == 1)
        {
            Hp1.SetActive(false);
            Hp2.SetActive(true);
            Hp3.SetActive(true);
            Hp4.SetActive(true);
        }

        if (hp == 2)
        {
            Hp1.SetActive(false);
            Hp2.SetActive(false);
            Hp3.SetActive(true);
            Hp4.SetActive(true);
        }


        if (hp == 3)
        {
            Hp1.SetActive(false);
            Hp2.SetActive(false);
            Hp3.SetActive(false);
            Hp4.SetActive(true);
        }

        if (hp == 4)
        {
            Hp1.SetActive(false);
            Hp2.SetActive(false);
            Hp3.SetActive(false);
            Hp4.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新金币数量  每次加钱时
    /// </summary>
    public void SetTokenCount()
    {
        tokenText.text = GameData.GameToken.ToString();
    }

    public void SetWatchBtnActive(bool _isShow)
    {
        watchBtn.gameObject.SetActive(_isShow);
    }


    public void SetComboCount()
    {
        comboText.text = Singletion<GameManager>.Instance.comboCount.ToString();

        comboPanel.SetActive(true);

        // The combo panel shows the new count and is hidden again one second later.
        var _tr = Singletion<TimeReckonManager>.Instance.CreateTimeReckon("Combo", this.gameobject);
        _tr.StartTimerForSecond(1f, () => { comboPanel.SetActive(false); });
    }


    public void SetAccPanel()
    {
        // The acceleration indicator follows GameManager.isCombo and is only updated when this
        // method is called.
        accPanel.SetActive(Singletion<GameManager>.Instance.isCombo);
    }

    public void OpenRecive()
    {
        // Input and the pause button are hidden first, so nothing can be pressed while the revive
        // choice is open.
        SetTouch(false);
        pauseBtn.gameObject.SetActive(false);
        hpPanel.SetActive(false);
        // A revive is offered only when revives remain or in debug mode; otherwise the run goes
        // straight to Over.
        if (Singletion<GameManager>.Instance.reviveCount > 0 ||GameLogic.isDebug)
        {
            revicePanel.SetActive(true);
            refuseBtn.gameObject.SetActive(false);
            // curCountdown is a fraction that starts full at 1. ReviceCountdown drains it over
            // Resurrection_WaitingTime seconds, and the fill image mirrors it.
            reviceCountdown = GameStaticDataManager.staticData.Resurrection_WaitingTime;
            curCountdown = 1f;
            reciveCountDownImage.fillAmount = curCountdown;
            isRevice = true;
        }
        else
        {
            GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        }
    }

    public void OpenClearing()
    {
        // The photo panel is filled with the current and best scores before the shot, so the
        // screenshot includes them. The callback hides the panel again.
        SetPhoto();
        Singleton<TakePhoto>.Instance.Shoot(photoRaw.GetComponent<RectTransform>(), UIManager.Instance.uiCamera,
            (t) =>
            {
                photoRaw.gameObject.SetActive(false);
                SetRawimage(t);
                maxScoreText.text = GameData.MaxGameScore.ToString();
                clearingPanel.SetActive(true);
                // Clearing isRevice stops ReviceCountdown from running behind the results screen.
                isRevice = false;
                revicePanel.SetActive(false);
                SetWatchBtnActive(true);
            });
    }

    /// <summary>
    /// This overload only sets the texture; the parameterless SetPhoto shows the panel and writes
    /// the scores.
    /// </summary>
    public void SetPhoto(Texture2D _t)
    {
        photoRaw.texture = _t;
    }

    void SetPhoto()
    {
        photoRaw.gameObject.SetActive(true);
        photoScoreText.text = Singletion<GameManager>.Instance.curScore.ToString();
        photoMaxScoreText.text = GameData.MaxGameScore.ToString();
    }

    public void SetRawimage(Texture2D _t)
    {
        // The stored texture is the image that shareBtn sends along with the share message.
        sharePhoto = _t;
        shootRawimage.texture = _t;
    }

    /// <summary>
    /// These fields hold the revive countdown state: the active flag, the total wait in seconds,
    /// and the remaining fraction. Refresh zeroes all three.
    /// </summary>
    private bool isRevice;
    private float reviceCountdown;

    private float curCountdown;

    private void ReviceCountdown()
    {
        if (!isRevice)
            return;
        // Dividing by the total wait makes the fraction reach 0 after exactly that many seconds.
        // For example, with a 5 s wait at 60 fps, each frame removes about 0.0033; the refuse
        // button appears after 2.5 s and the run ends at 5 s.
        curCountdown -= Time.deltaTime / reviceCountdown;
        reciveCountDownImage.fillAmount = curCountdown;
        // The refuse button appears once half of the wait has passed.
        if (curCountdown < 0.5f)
        {
            refuseBtn.gameObject.SetActive(true);
        }

        if (curCountdown <= 0)
        {
            GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
        }
    }

    protected override void Refresh()
    {
        isRevice = false;
        reviceCountdown = 0f;
        curCountdown = 0f;
    }

    public void StartPauseCountDown()
    {
        var _tr = Singletion<TimeReckonManager>.Instance.CreateTimeReckon("Continue", this.gameobject);
        // Each tick shows 3 minus the timer's countIndex. On completion the game unpauses,
        // entities resume, touch input returns and the pause button is shown again. The "3" set
        // below is the first number the player sees.
        _tr.StartTimerForPreMoment(3, 1f, () =>
            {
                countDownText.text =
                    (3 - _tr.countIndex).ToString();
            }, () =>
            {
                countDownText.text = string.Empty;
                countDownText.gameObject.SetActive(false);
                Singletion<GameManager>.Instance.isPause = false;
                pausePanel.SetActive(false);
                SetTouch(true);

                Singletion<GameEntityManager>.Instance.AllContinue();
                pauseBtn.gameObject.SetActive(true);
            }
        );


        countDownText.text = "3";
        countDownText.gameObject.SetActive(true);
        pausePanel.SetActive(false);
    }

    public void OpenPause()
    {
        SetTouch(false);
        pauseBtn.gameObject.SetActive(false);

        // The isPause flag and AllPause are always set together. Both are undone when the
        // countdown in StartPauseCountDown or ReviveCallback finishes.
        Singletion<GameManager>.Instance.isPause = true;
        Singletion<GameEntityManager>.Instance.AllPause();
    }


    private void SetTouch(bool _isshow)
    {
        // Showing the touch panel is allowed only in control mode 1, while hiding it always goes
        // through. This keeps the tap-mode layout free of the drag panel.
        if (Singletion<GameManager>.Instance.operation != 1 && _isshow)
        {
            return;
        }

        touchPanel.gameObject.SetActive(_isshow);
    }

    public void ReviveCallback()
    {
        TestExtend.PlayAudio(reviveBtn);

        Singletion<GameEntityManager>.Instance.playerCtrl.ReciveAnimation();
        isRevice = false;
        revicePanel.SetActive(false);
        // The game is paused 0.25 s after ReciveAnimation is called. Only then does the three-step
        // countdown begin.
        var _tr = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(this.gameobject);
        _tr.StartTimerForSecond(0.25f, () =>
        {
            Singletion<GameManager>.Instance.isPause = true;
            Singletion<GameEntityManager>.Instance.AllPause();
            countDownText.text = "3";
            countDownText.gameObject.SetActive(true);
            var _tr1 = Singletion<TimeReckonManager>.Instance.CreateTimeReckon("Revive", this.gameobject);
            _tr1.StartTimerForPreMoment(3, 1f, () =>
                {
                    countDownText.text =
                        (3 - _tr1.countIndex).ToString();
                }, () =>
                {
                    countDownText.text = string.Empty;
                    countDownText.gameObject.SetActive(false);
                    pauseBtn.gameObject.SetActive(true);
                    Singletion<GameManager>.Instance.isPause = false;
                    hpPanel.SetActive(true);
                    SetTouch(true);
                    // Life is reset to the role's maximum before SetHp runs, so hp comes out as 0
                    // and all four icons light up. reviveCount is decremented only here, after the
                    // countdown finishes, and not when the revive starts.
                    Singletion<GameManager>.Instance.life =
                        GameStaticDataManager.GetRoleDataBaseIndex(GameData.RoleIndex).Life;
                    Singletion<GameManager>.Instance.reviveCount--;

                    Singletion<GameEntityManager>.Instance.playerCtrl.Recive();
                    SetHp();
                    Singletion<GameEntityManager>.Instance.AllContinue();
                    Singletion<GameManager>.Instance.isDeath = false;
                }
            );
        });


    }

    private void UpdateToken()
    {
        // The displayed token count climbs by interval every frame until it reaches
        // GameData.GameToken, then snaps to it and stops. For example, starting at 100 with an
        // interval of 2.5 and a target of 110, it reaches 110 on the fourth frame. The step does
        // not depend on deltaTime.
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;

            if (Singletion<GameManager>.Instance.curToken >= GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }

            // The fractional running value is floored for display, so a value of 102.5 shows as
            // 102.
            tokenText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.curToken).ToString();
        }
    }
}
