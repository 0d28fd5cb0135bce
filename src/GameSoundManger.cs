/*
 * Holds the music and sound-effect audio sources and a static instance set in Awake. Volumes pass
 * straight through to the sources, and playSound loads a clip from Resources/Sound and plays it
 * once.
 */
using UnityEngine;

public class GameSoundManger : MonoBehaviour
{
    public static GameSoundManger Instance;

    public AudioSource musicSource;

    public AudioSource soundSource;

    // 0 or 1
    public float musicVol
    {
        get { return musicSource.volume; }
        set { musicSource.volume = value; }
    }

    public float soundsVol
    {
        get { return soundSource.volume; }
        set { soundSource.volume = value; }
    }

    void Awake()
    {
        Instance = this;
    }

    public void playSound(string name)
    {
        soundSource.PlayOneShot(Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip);
    }
}
