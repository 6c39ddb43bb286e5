/*
 * Loading page whose slider a caller drives through SetSliderValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameLoading : BaseUIPage
{
    private Slider slider;

    public UIGameLoading() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameLoading";
    }

    protected override void Awake()
    {
        slider = transform.Find("Slider").GetComponent<Slider>();
    }

    public void SetSliderValue(float _value)
    {
        // Unity's Slider clamps the value to its own min and max.
        slider.value = _value;
    }
}
