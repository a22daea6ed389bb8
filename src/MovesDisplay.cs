/*
 * Writes a given move count as text into the scene's MovesNumber label.
 */
using UnityEngine;

public class MovesDisplay : MonoBehaviour
{
    public void ChangeMoveCounterDisplay (int moveCount)
    {
        GameObject.Find("MovesNumber").GetComponent<UnityEngine.UI.Text>().text = moveCount.ToString();
    }
}
