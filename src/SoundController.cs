using UnityEngine;

/// <summary>
/// Plays the game's sounds. Each one plays only while the sound setting is "ON".
/// </summary>
public class SoundController : MonoBehaviour
{
    public AudioSource footstepsSound;
    public AudioSource bumpSound;
    public AudioSource keySound;

    public void StartFootstepsSound ()
    {
        PlaySound(footstepsSound);
    }

    public void StopFootstepsSound ()
    {
        footstepsSound.Stop();
    }

    public void PlayBumpSound ()
    {
        PlaySound(bumpSound);
    }

    public void PlayKeySound ()
    {
        PlaySound(keySound);
    }

    private void PlaySound (AudioSource sound)
    {
        if (PlayerPrefsManager.GetSoundStatus() == "ON") {
            sound.Play();
        }
    }
}
