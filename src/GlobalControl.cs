using UnityEngine;

/// <summary>
/// Saves the progress of a finished level through PlayerPrefsManager.
/// </summary>
public class GlobalControl : MonoBehaviour
{
    public void SetLevelStatus (int levelNum, int levelStatus)
    {
        // Only a higher status is saved, so unlocking a level with 0 never takes away its stars and a
        // replay keeps the best score.
        if (levelStatus > PlayerPrefsManager.GetLevelStatus(levelNum)) {
            PlayerPrefsManager.SetLevelStatus(levelNum, levelStatus);
        }
    }

    public void SetContinueLevelPref (int levelNum)
    {
        PlayerPrefsManager.SetContinueStatus(levelNum);
    }
}
