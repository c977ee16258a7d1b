/*
 * Plays the intro movie at startup, then loads the "Init" scene asynchronously, and keeps this
 * object alive across scene loads. A PlayerPrefs flag, read as true when absent, makes the first
 * run unskippable. The flag is cleared and saved before the movie starts, so later runs allow
 * cancelling by input.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class MovieData : MonoBehaviour
{
    [System.NonSerialized]
    public ObscuredBool saveIsFirstPlay;

    private void Awake()
    {
        SetLoadData();
        DontDestroyOnLoad(gameObject);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (saveIsFirstPlay)
        {
            saveIsFirstPlay = false;
            SetSaveData();
            Handheld.PlayFullScreenMovie("GuoBao.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        }
        else
        {
            Handheld.PlayFullScreenMovie("GuoBao.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        }
        Application.LoadLevelAsync("Init");
    }

    public void SetSaveData()
    {
        PlayerPrefs.SetInt("saveIsFirstPlay", saveIsFirstPlay ? 1 : 0);
    }

    public void SetLoadData()
    {
        saveIsFirstPlay = PlayerPrefs.GetInt("saveIsFirstPlay", 1) == 1 ? true : false;
    }
}
