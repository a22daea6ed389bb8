/*
 * Holds the scene's level number, writes it into the LevelNumber label on Start and returns it on
 * request.
 */
using UnityEngine;

public class LevelDisplay : MonoBehaviour
{
    // Set by the scene, from 1 to 10.
    public int levelNumber = 1;

    void Start ()
    {
        GameObject.Find("LevelNumber").GetComponent<UnityEngine.UI.Text>().text = levelNumber.ToString();
    }

    public int GetLevelNumber ()
    {
        return levelNumber;
    }
}
