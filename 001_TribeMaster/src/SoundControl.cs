using UnityEngine;

/// <summary>
/// Background music and sound effects; the music and effect switches are kept in PlayerPrefs.
/// </summary>
public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance;

    public AudioSource MusicSource;
    public AudioSource EffectSource;
    public string MusicName = "music";

    public bool Music
    {
        get { return PlayerPrefs.GetString("SoundMusic") != "0"; }
        set
        {
            PlayerPrefs.SetString("SoundMusic", value ? "1" : "0");
            OrderMusic();
        }
    }

    public bool Effect
    {
        get { return PlayerPrefs.GetString("SoundEffect") != "0"; }
        set { PlayerPrefs.SetString("SoundEffect", value ? "1" : "0"); }
    }

    void Awake()
    {
        Instance = this;
    }

    public void OrderMusic()
    {
        if (!Music)
        {
            MusicSource.Stop();
            return;
        }
        MusicSource.clip = GetClip(MusicName);
        MusicSource.loop = true;
        MusicSource.Play();
    }

    // An empty name (a popup row without a sound) plays nothing.
    public void PlayEffect(string name)
    {
        if (Effect && !string.IsNullOrEmpty(name))
        {
            EffectSource.PlayOneShot(GetClip(name));
        }
    }

    // A clip missing from Resources/Sound is a blank placeholder.
    private AudioClip GetClip(string name)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sound/" + name);
        return clip != null ? clip : AudioClip.Create(name, 1, 1, 44100, false);
    }
}
