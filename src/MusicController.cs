using UnityEngine;

/// <summary>
/// Plays the win music while the music setting is "ON".
/// </summary>
public class MusicController : MonoBehaviour
{
    public AudioSource winMusic;

    public void PlayWinMusic ()
    {
        if (PlayerPrefsManager.GetMusicStatus() == "ON") {
            winMusic.Play();
        }
    }
}
