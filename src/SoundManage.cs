using UnityEngine;

/// <summary>
/// The game's sounds: effects play only while sound is on, and the background music follows the
/// music flag. The vibration flag is kept for the effects that shake.
/// </summary>
public class SoundManage
{
    public const int Click = 0;

    public const int GoldCoins = 1;

    public bool isSoundOpen;

    public bool isMusicOpen;

    public bool isShockOpen;

    private readonly AudioClip[] clips =
    {
        Resources.Load<AudioClip>("Sounds/Click"),
        Resources.Load<AudioClip>("Sounds/GoldCoins")
    };

    private readonly AudioSource effect;

    private readonly AudioSource music;

    public SoundManage()
    {
        GameObject sound = new GameObject("SoundManage");
        effect = sound.AddComponent<AudioSource>();
        music = sound.AddComponent<AudioSource>();
        music.clip = Resources.Load<AudioClip>("Sounds/Music");
    }

    public void SetSoundOpen(bool open)
    {
        isSoundOpen = open;
    }

    public void SetMusicOpen(bool open)
    {
        isMusicOpen = open;
        if (open)
        {
            music.Play();
        }
        else
        {
            music.Stop();
        }
    }

    public void SetShcokOpen(bool open)
    {
        isShockOpen = open;
    }

    public void PlayMusic(AudioClip clip)
    {
        if (isSoundOpen)
        {
            effect.clip = clip;
            effect.Play();
        }
    }

    public AudioClip GetAudioClipBaseIndex(int index)
    {
        return clips[index];
    }
}
