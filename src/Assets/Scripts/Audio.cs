/*
 * Keeps the music and click sources and two on/off settings in PlayerPrefs. Music is muted at
 * Awake and on each change, while the effects setting is read at each PlayBtnClick, so a change
 * applies from the next click.
 */
using UnityEngine;

public class Audio : MonoBehaviour
{
    public AudioSource music;
    public AudioSource btnClick;

    public bool MusicEnabled
    {
        // An unset key reads as enabled, so a first start plays music; any stored value other than
        // 1 means off.
        get { return !PlayerPrefs.HasKey("MusicEnabled") || PlayerPrefs.GetInt("MusicEnabled") == 1; }
        set
        {
            PlayerPrefs.SetInt("MusicEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
            music.mute = !value;
        }
    }

    public bool FXEnabled
    {
        get { return !PlayerPrefs.HasKey("FXEnabled") || PlayerPrefs.GetInt("FXEnabled") == 1; }
        set
        {
            PlayerPrefs.SetInt("FXEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    private void Awake()
    {
        music.mute = !MusicEnabled;
    }

    public void PlayBtnClick()
    {
        if (FXEnabled)
        {
            btnClick.Play();
        }
    }
}
