/*
 * Moves a Red or Blue player half a unit per input on a grid, with Blue mirroring Red's
 * directions, and bounces both players back together when either one hits an obstacle. MovePlayer
 * sets a facing and a target, then starts the Move coroutine, which walks there and only then
 * records the new tile in playerPosition. Trigger contacts either finish the level at an unlocked
 * door, collect a key, or call ReturnToPosition on this player and on the other one.
 * ReturnToPosition cancels the walk and runs BackStep back to the last recorded tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    // Variables
    private Vector3 playerPosition;
    private Vector3 targetPosition;
    /// <summary>
    /// Stays true through both the walk and any bounce-back, so MovePlayer ignores input until Move
    /// or BackStep finishes.
    /// </summary>
    private bool isMoving;
    /// <summary>
    /// Set on entering an unlocked door and never cleared here, so input stays ignored for the rest
    /// of the level.
    /// </summary>
    private bool isComplete;
    /// <summary>
    /// Units per second: a 0.5 unit step takes 0.5 / 0.8 = 0.625 s, and BackStep's doubled 1.6
    /// covers the same distance in about 0.31 s.
    /// </summary>
    private float movementSpeedFactor = 0.8f;
    /// <summary>
    /// Handle of the running Move, kept so a bump can stop it; ReturnToPosition does nothing while
    /// it is null.
    /// </summary>
    private Coroutine movement_coroutine;
    private Animator playerAnimator;
    private SoundController soundController;

    // Start is called before the first frame update
    void Start()
    {
        playerAnimator = GetComponentInChildren<Animator>();
        // Both branches read this object's own transform; the choice depends only on which marker
        // component is attached.
        if (isRedPlayer())
        {
            playerPosition = gameObject.GetComponent<RedPlayer>().transform.position;
        }
        else
        {
            playerPosition = gameObject.GetComponent<BluePlayer>().transform.position;
        }
        soundController = FindObjectOfType<SoundController>();
    }

    /// <summary>
    /// GetComponent yields null when the component is absent, which converts to false; an object
    /// with neither marker is logged and then handled as Blue.
    /// </summary>
    private bool isRedPlayer ()
    {
        // Return wheder the player is Red or Blue
        if (gameObject.GetComponent<RedPlayer>()) {
            return true;
        }
        else if (gameObject.GetComponent<BluePlayer>()) {
            return false;
        }
        else {
            Debug.LogError(name + " >> PlayerMovement >> Player Cannot be neither Red nor Blue!");
            return false;
        }
    }

    private IEnumerator Move()
    {
        isMoving = true;
        playerAnimator.SetBool("isWalkingBool", true);
        // Only the Red player drives the footstep sound, so two players walking at the same time
        // don't start it twice.
        if (isRedPlayer()) {
            soundController.StartFootstepsSound();
        }
        // MoveTowards lands exactly on the target on the final frame, so this inequality ends the
        // loop.
        while (transform.position != targetPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, movementSpeedFactor * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        isMoving = false;
        playerAnimator.SetBool("isWalkingBool", false);
        if (isRedPlayer()) {
            soundController.StopFootstepsSound();
        }
        // Records the finished step, so a later bump returns here rather than to the previous
        // tile.
        playerPosition = transform.position;
    }

    private IEnumerator BackStep()
    {
        while (transform.position != playerPosition)
        {
            // Heads for playerPosition, which Move did not update for the interrupted step, so the
            // player slides back to the tile it started from.
            transform.position = Vector3.MoveTowards(transform.position, playerPosition, movementSpeedFactor * 2f * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // isMoving has stayed true since the stopped Move, which blocks new input for the whole
        // bounce.
        isMoving = false;
        playerAnimator.SetBool("isWalkingBool", false);
    }

    public void MovePlayer(string direction)
    {
        // Red's move counter goes up before the direction is checked, so an invalid string still
        // counts as a move.
        if ((!isMoving) && (!isComplete))
        {
            if (isRedPlayer()) {
                gameObject.GetComponent<PopupController>().incrementMoveCount();
            }

            if (direction == "Up") {
                MoveUp();
            }
            else if (direction == "Down") {
                MoveDown();
            }
            else if (direction == "Left") {
                MoveLeft();
            }
            else if (direction == "Right") {
                MoveRight();
            }
            else {
                Debug.LogError(name + ">> PlayerMovement.cs >> MovePlayer()>> (Invalid Direction string!)");
            }
        }
    }
    
    private void PlayerUp ()
    {
        // Child 0 is turned about the z axis to face the step: 0 degrees for up, 180 for down, 90
        // for left, 270 for right.
        transform.GetChild(0).transform.rotation = Quaternion.AngleAxis(0f, new Vector3(0f, 0f, 1f));
        // The target is built from playerPosition rather than the current position, so each step
        // ends exactly 0.5 units from the settled tile.
        targetPosition = playerPosition + new Vector3(0f, 0.5f, 0f);
        movement_coroutine = StartCoroutine(Move());
    }
    private void PlayerDown ()
    {
        transform.GetChild(0).transform.rotation = Quaternion.AngleAxis(180f, new Vector3(0f, 0f, 1f));
        targetPosition = playerPosition + new Vector3(0f, -0.5f, 0f);
        movement_coroutine = StartCoroutine(Move());
    }
    private void PlayerLeft ()
    {
        transform.GetChild(0).transform.rotation = Quaternion.AngleAxis(90f, new Vector3(0f, 0f, 1f));
        targetPosition = playerPosition + new Vector3(-0.5f, 0f, 0f);
        movement_coroutine = StartCoroutine(Move());
    }

    private void PlayerRight ()
    {
        transform.GetChild(0).transform.rotation = Quaternion.AngleAxis(270f, new Vector3(0f, 0f, 1f));
        targetPosition = playerPosition + new Vector3(0.5f, 0f, 0f);
        movement_coroutine = StartCoroutine(Move());
    }

    /// <summary>
    /// Blue is mirrored: an Up input sends Red up and Blue down, and the other three directions
    /// invert the same way.
    /// </summary>
    private void MoveUp()
    {
        if (isRedPlayer()){
            PlayerUp();
        }
        else{
            PlayerDown();
        }
    }
    private void MoveDown()
    {
        if (isRedPlayer()){
            PlayerDown();
        }
        else{
            PlayerUp();
        }
    }
    private void MoveLeft()
    {
        if (isRedPlayer()){
            PlayerLeft();
        }
        else{
            PlayerRight();
        }
    }
    private void MoveRight()
    {
        if (isRedPlayer()){
            PlayerRight();
        }
        else{
            PlayerLeft();
        }
    }
    private void BumpSoundTrigger ()
    {
        soundController.PlayBumpSound();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Contacts are told apart by the other object's name, so these scene objects must keep
        // exactly these names.
        if ((collider.name == "Door_Blue") || (collider.name == "Door_Red")){
            // Check whether the doors are unlocked
            if (FindObjectOfType<DoorController>().AreDoorsUnlocked()) {
                // Only the Red player reports completion, so the popup opens once even when both
                // players reach a door.
                playerAnimator.SetBool("isFallingBool", true);
                isComplete = true;
                if (isRedPlayer()) {
                    gameObject.GetComponent<PopupController>().LevelComplete();
                }
            }
            else {
                ReturnBothPlayersToPosition();
            }
            
        }
        else if ((collider.name == "Key_Blue") || (collider.name == "Key_Red")|| (collider.name == "Key_Gold")){
            FindObjectOfType<SoundController>().PlayKeySound();
            // The key is destroyed on first contact, so the second player cannot collect the same
            // key.
            Destroy(collider.gameObject);
        }
        else {
            // Any other collider counts as an obstacle and bounces both players.
            ReturnBothPlayersToPosition();
        }
    }

    /// <summary>
    /// The other player is found through its marker component; the null check in ReturnToPosition
    /// stops a player that is not mid-step from bouncing.
    /// </summary>
    private void ReturnBothPlayersToPosition ()
    {
        ReturnToPosition();
        if (isRedPlayer()) {
            TellBlueToReturn();
        }
        else {
            TellRedToReturn();
        }
    }

    private void TellBlueToReturn ()
    {
        FindObjectOfType<BluePlayer>().gameObject.GetComponent<PlayerMovement>().ReturnToPosition();
    }
    private void TellRedToReturn ()
    {
        FindObjectOfType<RedPlayer>().gameObject.GetComponent<PlayerMovement>().ReturnToPosition();
    }
    public void ReturnToPosition()
    {
        // movement_coroutine is cleared on the way back, so when both characters bump in the same
        // step each returns once and the bump sound plays once.
        if (movement_coroutine == null) {
            return;
        }
        if (isRedPlayer()) {
            // Bump and footstep sounds are tied to the Red player, as in Move.
            BumpSoundTrigger();
            soundController.StopFootstepsSound();
        }
        StopCoroutine(movement_coroutine);
        movement_coroutine = null;
        StartCoroutine(BackStep());
    }
}
