using System;
using UnityEngine;

/// <summary>
/// The behaviour the host starts. It shows the loading page, loads the static data and then the
/// saved data over the next frames, enters the home state, and offers the daily reward when today
/// is not yet signed in. Each frame it steps the timers and the shown pages.
/// </summary>
public class GameLogic : MonoBehaviour
{
    /// <summary>Debug builds revive and restart without ads.</summary>
    public static bool isDebug = false;

    private UIGameLoading loading;

    private int loadStep;

    private void Start()
    {
        UIManager.Instance.uiRoot = new GameObject("UIRoot").transform;
        UIManager.Instance.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
        loading = UIManager.Instance.ShowPage<UIGameLoading>();
        loading.SetSliderValue(0f);
    }

    private void Update()
    {
        if (loadStep < 3)
        {
            Load(loadStep++);
        }
        Singletion<TimeReckonManager>.Instance.Update();
        UIManager.Instance.Update();
    }

    private void Load(int step)
    {
        GamePlayerPrefsManager prefs = Singleton<GamePlayerPrefsManager>.Instance;
        if (step == 0)
        {
            GameStaticDataManager.LoadData();
            loading.SetSliderValue(0.5f);
        }
        else if (step == 1)
        {
            GameData.GameToken = prefs.GetIntData("PlayerToken");
            GameData.MaxGameScore = prefs.GetIntData("MaxScore");
            GameData.RoleIndex = prefs.GetIntData("PlayerRole");
            GameData.roleIndexs = prefs.GetRolesData();
            SoundManage sound = Singleton<SoundManage>.Instance;
            sound.SetSoundOpen(prefs.GetIntData("SoundOpen") == 1);
            sound.SetMusicOpen(prefs.GetIntData("MusicOpen") == 1);
            sound.SetShcokOpen(prefs.GetIntData("ShockOpen") == 1);
            loading.SetSliderValue(1f);
        }
        else
        {
            UIManager.Instance.ClosePage<UIGameLoading>();
            GameStateManager.Instance.EnterNextState(GameStateEnum.Start);
            prefs.GetSignInData(out string time, out int day);
            if (time == string.Empty || Convert.ToDateTime(time).Date != DateTime.Today)
            {
                UIManager.Instance.ShowPage<UIGameDailyReward>(day + 1);
            }
        }
    }
}
