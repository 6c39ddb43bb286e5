/*
 * Settings page with three on/off switches: sound, music and shock. Each switch is a pair of
 * buttons of which only one is visible at a time. Start shows the pairs from the saved values,
 * where only 1 counts as on. Each click calls the matching Set method, which swaps the visible
 * button, saves the new value under the same key and passes it on to SoundManage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameSetting : BaseUIPage
{
    private Button closeBtn;

    private Button soundOpen;

    private Button soundClose;

    private Button musicOpen;
    private Button musicClose;
    private Button shockOpen;
    private Button shockClose;

    public UIGameSetting() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
    {
    }


    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameSetting";
    }


    protected override void Awake()
    {
        closeBtn = transform.Find("Button_Black").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            // Closes whichever page UIManager has open, which is this one while it has focus.
            UIManager.Instance.ClosePage();
        });

        soundOpen = transform.Find("Button_SoundOpen").GetComponent<Button>();
        // The Open button is the one visible while the setting is on, so clicking it saves 0 and
        // brings up the Close button. The Close buttons do the reverse and save 1.
        soundOpen.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetSoundState(0);
        });
        soundClose = transform.Find("Button_SoundClose").GetComponent<Button>();
        soundClose.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetSoundState(1);
        });

        musicOpen = transform.Find("Button_MusicOpen").GetComponent<Button>();
        musicOpen.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetMusicState(0);
        });
        musicClose = transform.Find("Button_MusicClose").GetComponent<Button>();
        musicClose.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetMusicState(1);
        });
        shockOpen = transform.Find("Button_ShockOpen").GetComponent<Button>();
        shockOpen.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetShockState(0);
        });
        shockClose = transform.Find("Button_ShockClose").GetComponent<Button>();
        shockClose.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetShockState(1);
        });
    }

    protected override void Start()
    {
        // These are the same keys the Set methods write, so the buttons reopen in their last saved
        // state.
        int _sound = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("SoundOpen");
        int _music = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("MusicOpen");
        int _shcok = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("ShockOpen");

        bool _issoundOpen = _sound == 1;
        soundOpen.gameObject.SetActive(_issoundOpen);
        soundClose.gameObject.SetActive(!_issoundOpen);

        bool _issMusicOpen = _music == 1;
        musicOpen.gameObject.SetActive(_issMusicOpen);
        musicClose.gameObject.SetActive(!_issMusicOpen);

        bool _shcokOpen = _shcok == 1;
        shockOpen.gameObject.SetActive(_shcokOpen);
        shockClose.gameObject.SetActive(!_shcokOpen);
    }

    private void SetSoundState(int _state)
    {
        // Any nonzero state counts as on here, while Start treats only 1 as on. The buttons only
        // ever pass 0 or 1, so the two checks agree.
        bool _stateIsOpen = _state != 0;
        soundOpen.gameObject.SetActive(_stateIsOpen);
        soundClose.gameObject.SetActive(!_stateIsOpen);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("SoundOpen", _state);
        Singleton<SoundManage>.Instance.SetSoundOpen(_stateIsOpen);
    }

    private void SetMusicState(int _state)
    {
        bool _stateIsOpen = _state != 0;
        musicOpen.gameObject.SetActive(_stateIsOpen);
        musicClose.gameObject.SetActive(!_stateIsOpen);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("MusicOpen", _state);
        Singleton<SoundManage>.Instance.SetMusicOpen(_stateIsOpen);
    }

    private void SetShockState(int _state)
    {
        bool _stateIsOpen = _state != 0;
        shockOpen.gameObject.SetActive(_stateIsOpen);
        shockClose.gameObject.SetActive(!_stateIsOpen);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("ShockOpen", _state);
        // The shock setting goes to SoundManage as well, through its SetShcokOpen method.
        Singleton<SoundManage>.Instance.SetShcokOpen(_stateIsOpen);
    }
}
