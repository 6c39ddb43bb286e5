using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Home page of the Start state: play, and the way to the characters, settings, remove-ads and
/// rating pages. Opening it hides other pages.
/// </summary>
public class UIGameStart : BaseUIPage
{
    public UIGameStart() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameStart";
    }

    protected override void Awake()
    {
        AddButton("Button_Play", () => GameStateManager.Instance.EnterNextState(GameStateEnum.Run));
        AddButton("Button_Player", () => UIManager.Instance.ShowPage<UIGamePlayer>(GameData.RoleIndex));
        AddButton("Button_Setting", () => UIManager.Instance.ShowPage<UIGameSetting>());
        AddButton("Button_NotAds", () => UIManager.Instance.ShowPage<UIGameNotAds>());
        AddButton("Button_Evaluate", () => UIManager.Instance.ShowPage<UIGameEvaluate>());
    }

    private void AddButton(string path, UnityAction action)
    {
        Button btn = transform.Find(path).GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            btn.PlayAudio();
            action();
        });
    }
}
