/*
 * Wraps PlayerPrefs in static getters and setters for the sound and music switches, the level to
 * continue from and a per-level status. Setters check their ranges first, and out-of-range values
 * are logged as errors instead of being saved.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
    //defines keys, this is generic key and not tied to specific object in code
    const string Sound_Key = "Sound_Key";
    const string Music_Key = "Music_Key";

    const string Continue_Key = "Continue_Key";
    /// <summary>
    /// Prefix that is joined to the level number, giving keys such as Level_Key_3.
    /// </summary>
    const string Level_Key = "Level_Key_";

    public static int GetContinueStatus()
    {
        // Defaults to level 1 when nothing has been saved.
        return PlayerPrefs.GetInt(Continue_Key, 1);
    }

    public static void SetContinueStatus(int levelNum)
    {
        // Valid level numbers run from 1 to 10.
        if (levelNum >= 1 && levelNum <= 10) {
            PlayerPrefs.SetInt(Continue_Key, levelNum);
        }
        else {
            Debug.LogError( "PlayerPrefsManager >> SetContinueStatus() >> levelNum out of boundary!");
        }
    }

    public static int GetLevelStatus(int levelNum)
    {
        // An unsaved level reads as -1, except level 1, which reads 0 so it is never reported as
        // locked.
        if (levelNum == 1) {
            return PlayerPrefs.GetInt(Level_Key + levelNum.ToString(), 0);
        }
        else {
            return PlayerPrefs.GetInt(Level_Key + levelNum.ToString(), -1);
        }
    }

    public static void SetLevelStatus(int levelNum, int levelStatus)
    {
        // Statuses range from -1 to 3, and -1 is refused for level 1 so it can never be stored as
        // locked.
        if (levelNum == 1 && levelStatus == -1) {
            Debug.LogError ("PlayerPrefsManager >> SetLevelStatus() >> Cannot Lock Level 1!");
        }
        else if ((levelNum >= 1 && levelNum <= 10) && (levelStatus >= -1 && levelStatus <= 3)) {
            PlayerPrefs.SetInt(Level_Key + levelNum.ToString(), levelStatus);
        }
        else {
            Debug.LogError("PlayerPrefsManager >> SetLevelStatus() >> Level Number or Status out of bounds! >> num:" + levelNum + " status:" + levelStatus);
        }
    }

    public static string GetSoundStatus ()
    {
        // Stored as the strings ON and OFF, with ON when nothing is saved.
        return PlayerPrefs.GetString(Sound_Key, "ON");
    }

    public static string GetMusicStatus ()
    {
        return PlayerPrefs.GetString(Music_Key, "ON");
    }

    public static void SetSoundStatus (bool soundStatus)
    {
        if (soundStatus) {
            PlayerPrefs.SetString(Sound_Key, "ON");
        } else {
            PlayerPrefs.SetString(Sound_Key, "OFF");
        }
    }

    public static void SetMusicStatus (bool musicStatus)
    {
        if (musicStatus) {
            PlayerPrefs.SetString(Music_Key, "ON");
        } else {
            PlayerPrefs.SetString(Music_Key, "OFF");
        }
    }
}
