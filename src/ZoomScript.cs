/*
 * Toggles the game camera between a closer and a wider view and rearranges the HUD to suit each
 * one. Start caches the HUD transforms by GameObject name, so those objects must exist at that
 * point. ZoomClicked flips between ZoomIn and ZoomOut and records the new state afterwards. ZoomIn
 * shrinks the orthographic size, moves the zoom and back buttons, gives the zoom button its
 * zoom-out icon, and places each label beside its number in a smaller font. ZoomOut restores the
 * wider view, the zoom-in icon, the larger fonts and the label-above-number layout.
 */
using UnityEngine;

public class ZoomScript : MonoBehaviour
{
    /// <summary>
    /// Starts false, so the first click zooms in.
    /// </summary>
    private bool isZoomed = false;

    private Transform zoomButtonPanel;
    private Transform backButtonPanel;
    private Transform levelNumber;
    private Transform levelText;
    private Transform movesNumber;
    private Transform movesText;

    public Sprite zoomInIcon;
    public Sprite zoomOutIcon;

    void Start ()
    {
        zoomButtonPanel = GameObject.Find("ZoomButtonPanel").transform;
        backButtonPanel = GameObject.Find("BackButtonPanel").transform;
        levelNumber = GameObject.Find("LevelNumber").transform;
        levelText = GameObject.Find("LevelText").transform;
        movesNumber = GameObject.Find("MovesNumber").transform;
        movesText = GameObject.Find("MovesText").transform;
    }

    public void ZoomClicked()
    {
        if (isZoomed) {
            ZoomOut();
            isZoomed = false;
        }
        else {
            ZoomIn();
            isZoomed = true;
        }
    }

    private void ZoomIn()
    {
        // Orthographic size is half the visible height in world units, so 2.75 shows 5.5 units
        // vertically against 6.75 when zoomed out.
        GameObject.Find("GameCamera").GetComponent<Camera>().orthographicSize = 2.75f;
        // The zoom button moves 80 units left of its wider-view spot at x 640.
        zoomButtonPanel.localPosition = new Vector3(560f,-297.5f);
        zoomButtonPanel.GetChild(0).GetComponent<SpriteRenderer>().sprite = zoomOutIcon;
        backButtonPanel.localPosition = new Vector3(-543.75f,-112.5f);
        // The back button's icon shrinks from scale 75 to 45 and shifts up and left, while its
        // panel rises from y 0 to -112.5.
        backButtonPanel.GetChild(0).localScale = new Vector3(45f,45f);
        backButtonPanel.GetChild(0).localPosition = new Vector3(-20f,15f);
        // Labels and numbers share y -30 here, with each label to the left of its number on one
        // row.
        levelNumber.localPosition = new Vector3(30f, -30f);
        levelNumber.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 20;
        levelText.localPosition = new Vector3(-60f, -30f);
        levelText.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 20;
        movesNumber.localPosition = new Vector3(0f, -30f);
        movesNumber.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 20;
        movesText.localPosition = new Vector3(-100f, -30f);
        movesText.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 20;
    }

    private void ZoomOut()
    {
        GameObject.Find("GameCamera").GetComponent<Camera>().orthographicSize = 3.375f;
        zoomButtonPanel.localPosition = new Vector3(640f,-297.5f);
        zoomButtonPanel.GetChild(0).GetComponent<SpriteRenderer>().sprite = zoomInIcon;
        backButtonPanel.localPosition = new Vector3(-543.75f,0f);
        backButtonPanel.GetChild(0).localScale = new Vector3(75f,75f);
        backButtonPanel.GetChild(0).localPosition = new Vector3(0f,0f);
        levelNumber.localPosition = new Vector3(0f, -25f);
        levelNumber.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 40;
        // The labels go back above their numbers, at y 25 against -25, with level text at size 40
        // and moves text at 30.
        levelText.localPosition = new Vector3(0f, 25f);
        levelText.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 40;
        movesNumber.localPosition = new Vector3(0f, -25f);
        movesNumber.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 30;
        movesText.localPosition = new Vector3(0f, 25f);
        movesText.gameObject.GetComponent<UnityEngine.UI.Text>().fontSize = 30;
    }

}
