using UnityEngine;

/// <summary>
/// Shortcuts the pages call on their components.
/// </summary>
public static class TestExtend
{
    /// <summary>Plays the click sound.</summary>
    public static void PlayAudio(this Component component)
    {
        SoundManage sound = Singleton<SoundManage>.Instance;
        sound.PlayMusic(sound.GetAudioClipBaseIndex(SoundManage.Click));
    }

    public static void SetActive(this Component component, bool value)
    {
        component.gameObject.SetActive(value);
    }
}
