/*
 * Runs the character select page. Moving the paged scroll view drives the selection: OnPageChanged
 * loads the role with ID page + 1, unlocks free roles, and shows Play, Buy or Get by ownership and
 * BuyMod. Buying or getting a role records it as owned, and SetCurRole makes it current and
 * rebuilds the scene. An eight-hour cooldown on the token-reward ad is stored as a timestamp under
 * "TokenReward", and UpdateTime counts it down each frame. UpdateToken moves GameManager's
 * displayed balance one step per frame toward GameData.GameToken.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGamePlayer : BaseUIPage
{
    private Button backBtn;
    private Button watchBtn;
    private Button playBtn;
    private Button buyBtn;
    private Button getBtn;
    private Text desText;
    private Text tokenText;
    private Text priceText;
    private Text dailyText;
    private Text receiveText;
    private UIPageView pageView;
    private GameObject receivedPanel;
    /// <summary>
    /// Holds the role's Index field, which is not the page position; a page maps to the role with
    /// ID page + 1.
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// The "Role" transform on the selected page, null until the first page change, so the previous
    /// role can be scaled back down.
    /// </summary>
    private Transform curSelect;
    /// <summary>
    /// Seconds left on the ad cooldown; 28800 is 8 hours.
    /// </summary>
    private double surplusTime;
    private bool isUpdateTime;

    public UIGamePlayer() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGamePlayer";
    }

    protected override void Awake()
    {
        backBtn = transform.Find("Button_Black").GetComponent<Button>();
        backBtn.onClick.AddListener(delegate
        {
            transform.PlayAudio();
            UIManager.Instance.ClosePage();
        });
        watchBtn = transform.Find("Button_GiveMoney").GetComponent<Button>();
        watchBtn.onClick.AddListener(delegate
        {
            watchBtn.PlayAudio();
            // The timestamp and cooldown start when the button is pressed, before the ad is
            // requested.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("TokenReward", System.DateTime.Now.ToString());
            receivedPanel.SetActive(true);
            watchBtn.SetActive(false);
            isUpdateTime = true;
            surplusTime = 28800;
            TimeSpan ts = new TimeSpan(0, 0, (int)surplusTime);
            receiveText.text = ts.ToString();
            PlatformUtil.Instance().OnShowAdRewarded("TokenReward", "MIXED_AD_3");
        });

        playBtn = transform.Find("Button_StartGame").GetComponent<Button>();
        playBtn.onClick.AddListener(delegate
        {
            playBtn.PlayAudio();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        buyBtn = transform.Find("Button_BuyPlayer").GetComponent<Button>();
        buyBtn.onClick.AddListener(delegate
        {
            buyBtn.PlayAudio();
            // Price is a float in the role data and is truncated to int here.
            int price = (int)GameStaticDataManager.GetRoleDataBaseIndex(selectIndex).Price;
            // With too few tokens the click does nothing, with no message.
            if (GameData.GameToken < price)
            {
                return;
            }
            // The old balance lets the counter animate down to the new total.
            int curToken = GameData.GameToken;
            GameData.GameToken -= price;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
            Singletion<GameManager>.Instance.SetCurToken(curToken);
            // OnPageChanged shows this button only for roles not yet owned, and SetCurRole hides
            // it afterwards.
            GameData.roleIndexs.Add(selectIndex);
            Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(GameData.roleIndexs);
            PlatformUtil.Instance().OnPurchase(GameStaticDataManager.GetRoleDataBaseIndex(selectIndex).Name, double.Parse(price.ToString()));
            SetCurRole();
        });

        getBtn = transform.Find("Button_GetPlayer").GetComponent<Button>();
        getBtn.onClick.AddListener(delegate
        {
            getBtn.PlayAudio();
            // The button can only be clicked once the sign-in count reaches the role's Price, as
            // checked in OnPageChanged.
            GameData.roleIndexs.Add(selectIndex);
            Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(GameData.roleIndexs);
            SetCurRole();
        });

        receivedPanel = transform.Find("Image_Received").gameObject;
        desText = transform.Find("Des").GetComponent<Text>();
        tokenText = transform.Find("GoldPanel/Text_Money").GetComponent<Text>();
        priceText = transform.Find("Button_BuyPlayer/Text").GetComponent<Text>();
        dailyText = transform.Find("Button_GetPlayer/Text").GetComponent<Text>();
        receiveText = transform.Find("Image_Received/Text_Time").GetComponent<Text>();
        pageView = transform.Find("RoleScroll").GetComponent<UIPageView>();
        pageView.OnPageChanged = delegate (int index) {
            RoleData curData = GameStaticDataManager.GetRoleDataBaseID(index + 1);
            selectIndex = curData.Index;
            desText.text = curData.Description;
            float price = curData.Price;
            // A free role is added and saved the first time its page is shown, so it then takes
            // the owned branch below.
            if (price == 0 && !GameData.roleIndexs.Contains(selectIndex))
            {
                GameData.roleIndexs.Add(selectIndex);
                Singleton<GamePlayerPrefsManager>.Instance.SaveRolesData(GameData.roleIndexs);
            }
            // An owned role becomes the current role as soon as its page is shown, which rebuilds
            // the scene on each such scroll.
            if (GameData.roleIndexs.Contains(selectIndex))
            {
                SetCurRole();
            }
            else
            {
                playBtn.gameObject.SetActive(false);
                // BuyMod 1 sells the role for tokens. BuyMod 7 unlocks it by sign-in days, with
                // Price holding the days needed: 3 signed days against Price 5 shows "3/5 Day"
                // with the button disabled.
                if (curData.BuyMod == 1)
                {
                    priceText.text = price.ToString();
                    buyBtn.gameObject.SetActive(true);
                    getBtn.gameObject.SetActive(false);
                }
                else if (curData.BuyMod == 7)
                {
                    buyBtn.gameObject.SetActive(false);
                    int day = Singleton<GamePlayerPrefsManager>.Instance.GetSingleSignInData(curData.Index.ToString());
                    string getValue = string.Empty;
                    if (day >= curData.Price)
                    {
                        getValue = "Get";
                        // A disabled Button component stays visible but ignores clicks.
                        getBtn.enabled = true;
                    }
                    else
                    {
                        getValue = string.Format("{0}/{1} Day", day, curData.Price);
                        getBtn.enabled = false;
                    }
                    dailyText.text = getValue;
                    getBtn.gameObject.SetActive(true);
                }
            }

            // The previous role tweens back to scale 100 and the new one grows to 200 over 0.3 s.
            // On the first selection the new role is set to 200 at once.
            if (curSelect != null)
            {
                curSelect.DOScale(Vector3.one * 100, 0.3f);
                curSelect = pageView.content.GetChild(index).Find("Role");
                curSelect.DOScale(Vector3.one * 200, 0.3f);
            }
            else
            {
                curSelect = pageView.content.GetChild(index).Find("Role");
                curSelect.localScale = Vector3.one * 200;
            }
        };
    }

    protected override void Start()
    {
        tokenText.text = GameData.GameToken.ToString();
        if (data != null)
        {
            // data is an optional role Index to open on, turned into a page through ID - 1.
            pageView.pageTo(GameStaticDataManager.GetRoleDataBaseIndex((int)data).ID - 1);
        }
        string timeStr = Singleton<GamePlayerPrefsManager>.Instance.GetStringData("TokenReward");
        DateTime curDate = DateTime.Now;
        isUpdateTime = false;
        // An empty string means the reward was never taken.
        if (timeStr == string.Empty)
        {
            receivedPanel.SetActive(false);
            watchBtn.SetActive(true);
        }
        else
        {
            // Parses the string written by DateTime.Now.ToString() with the current culture.
            DateTime useDate = Convert.ToDateTime(timeStr);
            var timeSpan = curDate.Subtract(useDate);
            // Once 8 hours have passed, the watch button is offered again.
            if (timeSpan.TotalHours >= 8)
            {
                receivedPanel.SetActive(false);
                watchBtn.SetActive(true);
                return;
            }
            else
            {
                isUpdateTime = true;
                // For example, a claim two hours ago leaves 28800 - 7200 = 21600 s, shown as
                // 06:00:00.
                surplusTime = 28800 - timeSpan.TotalSeconds;
                receivedPanel.SetActive(true);
                watchBtn.SetActive(false);
                TimeSpan ts = new TimeSpan(0, 0, (int)surplusTime);
                receiveText.text = ts.ToString();
            }
        }
    }

    public override void Update()
    {
        base.Update();
        UpdateToken();
        UpdateTime();
    }

    void SetCurRole()
    {
        buyBtn.gameObject.SetActive(false);
        getBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        GameData.RoleIndex = selectIndex;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerRole", GameData.RoleIndex);
        Singletion<GameEntityManager>.Instance.ClearEntity();
        // The entities are cleared and the scene is rebuilt, so the newly chosen role appears.
        Singletion<GameEntityManager>.Instance.InitScene();
    }

    void UpdateToken()
    {
        if (Singletion<GameManager>.Instance.isUpdateToken)
        {
            // When the gap left is smaller than one step, the step is cut to the gap so the last
            // step lands exactly. For example, a balance of 1000 with curToken 990 and interval 25
            // gives interval 10, then curToken becomes 1000 and the update stops.
            if (Mathf.Abs(GameData.GameToken - Singletion<GameManager>.Instance.curToken) < Mathf.Abs(Singletion<GameManager>.Instance.interval))
            {
                Singletion<GameManager>.Instance.interval = GameData.GameToken - Singletion<GameManager>.Instance.curToken;
            }
            Singletion<GameManager>.Instance.curToken += Singletion<GameManager>.Instance.interval;
            if (Singletion<GameManager>.Instance.curToken == GameData.GameToken)
            {
                Singletion<GameManager>.Instance.curToken = GameData.GameToken;
                Singletion<GameManager>.Instance.isUpdateToken = false;
            }
            // curToken is floored for display, so a fractional step never shows decimals.
            tokenText.text = Mathf.FloorToInt(Singletion<GameManager>.Instance.curToken).ToString();
        }
    }

    void UpdateTime()
    {
        if (!isUpdateTime)
        {
            return;
        }
        surplusTime -= Time.deltaTime;
        // Below one second the countdown ends, before it can show 00:00:00.
        if (surplusTime < 1)
        {
            isUpdateTime = false;
            receivedPanel.SetActive(false);
            watchBtn.SetActive(true);
            return;
        }
        // The int cast drops the fraction, so 21599.7 s shows 05:59:59.
        TimeSpan ts = new TimeSpan(0, 0, (int)surplusTime);
        receiveText.text = ts.ToString();
    }
}
