/*
 * Runs the weekly sign-in reward page. Awake maps each reward day number to its tile from the
 * static reward table, and Start marks every day before today as claimed. A claim goes through
 * SetDailySucceed, with a multiplier of 1 from the plain button or 2 from the public
 * DailyRewardDouble; the x2 button itself only requests a rewarded ad. A claim saves the sign-in,
 * adds the coins, and starts timers for the balance counter, a burst of flying coins and closing
 * the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Weekly login reward page. data holds the sign-in day count, and each use reduces it to a day
/// of the week, 1..7, to pick the tile for today.
/// </summary>
public class UIGameDailyReward : BaseUIPage
{
    /// <summary>
    /// Keyed by reward.Days, not ID. Start and SetDailySucceed look up days 1..7, so the table must
    /// hold each of those days or the lookup throws.
    /// </summary>
    private Dictionary<int,Transform> dayDic = new Dictionary<int, Transform>();
    private Button getBtn;
    private Button getDoubleBtn;
    private Transform content;
    private Transform goldPos;
    public UIGameDailyReward() : base(UIPageType.Normal,UIPageMode.DoNothing,UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameDailyReward";
    }

    protected override void Awake()
    {
        getBtn = transform.Find("Button_Get").GetComponent<Button>();
        getDoubleBtn = transform.Find("Button_Getx2").GetComponent<Button>();
        content = transform.Find("Content");
        goldPos = transform.Find("GoldPos");

        getBtn.onClick.AddListener(delegate {
            SetDailySucceed(1);
        });
        getDoubleBtn.onClick.AddListener(delegate {
            PlatformUtil.Instance().OnShowAdRewarded("DailyRewardDouble", "MIXED_AD_4");
        });

        foreach (GameDailyReward reward in GameStaticDataManager.dailyRewardDataDic.Values)
        {
            // The tile is the content child at ID - 1, so IDs are 1-based and must not exceed the
            // child count.
            Transform trans = content.GetChild(reward.ID - 1);
            trans.Find("Static_Text").GetComponent<Text>().text = string.Format("{0} Day", reward.Days);
            trans.Find("Text_Coins").GetComponent<Text>().text = string.Format("+{0}", reward.GetGoldCoins);
            // Dictionary.Add throws if two rewards share the same Days.
            dayDic.Add(reward.Days,trans);
        }
    }

    protected override void Start()
    {
        foreach (Transform trans in dayDic.Values)
        {
            // Clears every claimed mark first, so only days before today end up marked.
            trans.Find("Static_Image").SetActive(false);
        }
        // Example: data 9 gives curDay 2, so day 1 shows as claimed. A multiple of 7 gives 7, so
        // days 1..6 do.
        int curDay = ((int)data - 1) % 7 + 1;
        for (int i = 1; i < curDay; i++)
        {
            dayDic[i].Find("Static_Image").SetActive(true);
        }
        PlatformUtil.Instance().OnCloseElect();
    }

    public void DailyRewardDouble()
    {
        SetDailySucceed(2);
    }

    void SetDailySucceed(int _dCount)
    {
        // Uses the same reduction as Start, so the tile marked here is today's tile.
        int curDay = ((int)data - 1) % 7 + 1;
        dayDic[curDay].Find("Static_Image").SetActive(true);

        Singleton<GamePlayerPrefsManager>.Instance.GetSignInData(out string preTimeStr, out int prevDay);
        // A stored day equal to data means this count was already paid. The method returns with
        // the tile marked and the page left open, because the close timer below is never started.
        if (prevDay == (int)data)
        {
            return;
        }
        Singleton<GamePlayerPrefsManager>.Instance.SaveSignInData(System.DateTime.Now.ToString(), (int)data);

        // The old balance is handed to SetCurToken after 0.2 s, so the counter counts up from it
        // to the new total.
        int curToken = GameData.GameToken;
        // For example, a 50-coin day claimed through the doubled path adds 100.
        GameData.GameToken += GameStaticDataManager.GetDailyRewardBaseDays(curDay).GetGoldCoins * _dCount;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
        TimeReckon timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        timeReckon.StartTimerForSecond(0.2f,delegate {
            Singletion<GameManager>.Instance.SetCurToken(curToken);
        });
        Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.GoldCoins));

        timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        timeReckon.StartTimerForPreMoment(10,0.05f,delegate {
            // Each tick puts a pooled coin at today's tile. SetParent keeps its world position, so
            // DOLocalMove to zero flies it into goldPos in 0.2 s, and the coin then goes back to
            // the pool.
            Transform trans = GamePoolManager.CreateUIGold(dayDic[curDay]).transform;
            trans.localScale = Vector3.one;
            trans.localPosition = Vector3.zero;
            trans.SetParent(goldPos);
            Tweener t = trans.DOLocalMove(Vector3.zero, 0.2f);
            t.onComplete = delegate
            {
                GamePoolManager.RecoverUIGold(trans.gameObject);
            };
        },delegate {

        });

        timeReckon = Singletion<TimeReckonManager>.Instance.CreateTimeReckon(gameobject);
        // After one second the page closes and OnShowElect gets a 400x400 rect at the right edge,
        // centred vertically.
        timeReckon.StartTimerForSecond(1f,delegate {
            UIManager.Instance.ClosePage<UIGameDailyReward>();
            PlatformUtil.Instance().OnShowElect(Screen.width - 400, Screen.height / 2 - 200, 400, 400);
        });
    }
}
