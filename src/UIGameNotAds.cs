/*
 * Remove-ads offer page: Refuse closes it, Synchronize restores an earlier purchase and Buy starts
 * a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameNotAds : BaseUIPage
{
    private Button closeBtn;
    private Button restoreBtn;
    private Button buyBtn;

    public UIGameNotAds() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameNotAds";
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("Request/Static_Image_Bg/Button_Refuse").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate
        {
            UIManager.Instance.ClosePage<UIGameNotAds>();
        });
        restoreBtn = transform.Find("Request/Static_Image_Bg/Button_Synchronize").GetComponent<Button>();
        restoreBtn.onClick.AddListener(delegate
        {
            // Restore and Buy both pass the same product id, "removeads".
            PlatformUtil.Instance().OnRestoreIAP("removeads");
        });
        buyBtn = transform.Find("Request/Static_Image_Bg/Button_Buy").GetComponent<Button>();
        buyBtn.onClick.AddListener(delegate
        {
            // The price is parsed from a fixed literal, and 0 is passed as the third argument.
            PlatformUtil.Instance().OnBuyGoogs("removeads", double.Parse("2.99"), 0);
        });
    }
}
