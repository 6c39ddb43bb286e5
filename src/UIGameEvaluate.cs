/*
 * Rating prompt page: OK closes the page and opens the app store, and Close only closes it.
 */
using UnityEngine.UI;

public class UIGameEvaluate : BaseUIPage
{
    private Button okBtn;
    private Button closeBtn;

    public UIGameEvaluate() : base(UIPageType.Normal, UIPageMode.NeedBack, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameEvaluate";
    }

    protected override void Awake()
    {
        okBtn = transform.Find("Star/Button_Ok").GetComponent<Button>();
        okBtn.onClick.AddListener(delegate
        {
            // The page closes before the store call, so it is already gone when the app returns
            // from the store.
            UIManager.Instance.ClosePage<UIGameEvaluate>();
            PlatformUtil.Instance().OnGoAppStore();
        });

        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate
        {
            UIManager.Instance.ClosePage<UIGameEvaluate>();
        });
    }
}
