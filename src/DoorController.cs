using UnityEngine;

public class DoorController : MonoBehaviour
{
    public bool AreDoorsUnlocked ()
    {
        // The doors open once every key is taken. Keys are told apart by name, as in PlayerMovement.
        return !GameObject.Find("Key_Blue") && !GameObject.Find("Key_Red") && !GameObject.Find("Key_Gold");
    }
}
