/*
 * Counts the player's moves and, when the level is complete, plays the win music. Three seconds
 * later it rates the run with zero to three stars, saves that rating and unlocks the next level
 * through GlobalControl, then shows the overlay with gold and grey stars.
 */
using UnityEngine;

public class PopupController : MonoBehaviour
{
    private Transform overlayParent;
    private int moveCount = 0;

    public Sprite Star_Grey;
    public Sprite Star_Gold;

    // Start is called before the first frame update
    void Start()
    {
        overlayParent = GameObject.Find("OverlayParent").transform;
    }

    public void incrementMoveCount ()
    {
        // PlayerMovement calls this only for the Red player, so the count is one per input, not
        // one per character.
        moveCount++;
        FindObjectOfType<MovesDisplay>().ChangeMoveCounterDisplay(moveCount);
    }

    public void LevelComplete ()
    {
        FindObjectOfType<MusicController>().PlayWinMusic();
        // Invoke finds the method by name, so this string must match ShowPopup exactly.
        Invoke("ShowPopup", 3.0f);
    }

    private void ShowPopup ()
    {
        int levelNum = FindObjectOfType<LevelDisplay>().GetLevelNumber();
        int stars = StarsCalculator(levelNum, moveCount);

        FindObjectOfType<GlobalControl>().SetLevelStatus(levelNum, stars);
        // Level 10 is the last, so only levels 1 to 9 unlock a next level and move the continue
        // point.
        if (levelNum <= 9) {
            FindObjectOfType<GlobalControl>().SetLevelStatus(levelNum+1, 0);
            FindObjectOfType<GlobalControl>().SetContinueLevelPref(levelNum+1);

        }

        GameObject Canvas_Overlay = overlayParent.Find("Canvas_Overlay").gameObject;
        Destroy(GameObject.Find("Obstacles").gameObject);
        Canvas_Overlay.SetActive(true);
        // Assign star variations
        Transform starsPanel = Canvas_Overlay.transform.GetChild(0).GetChild(0).Find("StarsPanel");
        starsPanel.GetChild(0).GetComponent<SpriteRenderer>().sprite = AssignStar(0, stars);
        starsPanel.GetChild(1).GetComponent<SpriteRenderer>().sprite = AssignStar(1, stars);
        starsPanel.GetChild(2).GetComponent<SpriteRenderer>().sprite = AssignStar(2, stars);
    }

    private int StarsCalculator(int level, int moves)
    {
        // The limits grow by 4 per level: level 3 gives 18 moves for three stars, 22 for two and
        // 26 for one, and 27 or more moves earns none.
        int maxMoves = 10 + (4 * (level - 1));
        int twoStars = maxMoves + 4;
        int oneStar = maxMoves + 8;

        if (moves <= maxMoves) {
            return 3;
        }
        else if (moves <= twoStars) {
            return 2;
        }
        else if (moves <= oneStar) {
            return 1;
        }
        else{
            return 0;
        }
    }

    private Sprite AssignStar(int index, int stars)
    {
        // Slot index lights gold while the star count exceeds it, so 2 stars gives gold, gold,
        // grey.
        if (stars >= index + 1) {
            return Star_Gold;
        }
        else {
            return Star_Grey;
        }
    }
}
