// Stand-in for the FPS kit's input control: records the touch controls as the kit's input state and plays the player's action animations.
using UnityEngine;

public class InputControl : MonoBehaviour
{
    public enum Destination
    {
        None,
        Next,
        Left,
        Right
    }

    [SerializeField] private Animator playerAnimator;

    public bool fireHold;
    public bool crouch;
    public bool zoomHold;
    public bool reloadPress;
    public bool nextWeaponHold;
    public bool prevWeaponHold;
    public bool grenadeHold;
    public bool prone;
    public bool jump;
    public bool sprint;
    public bool gameTypeChanged;
    /// <summary>
    /// The last way the cover destination was moved.
    /// </summary>
    public Destination destinationMove;

    public void Fire(bool isHold)
    {
        fireHold = isHold;
    }

    /// <summary>
    /// Each press toggles crouching; a release changes nothing.
    /// </summary>
    public void Crouch(bool isPressed)
    {
        if (isPressed)
        {
            crouch = !crouch;
        }
    }

    public bool IsCrouch()
    {
        return crouch;
    }

    public void ZoomWeapon()
    {
        zoomHold = !zoomHold;
    }

    public void RelodWeapon()
    {
        reloadPress = true;
    }

    public void SelectNextWeapon(bool isHold)
    {
        nextWeaponHold = isHold;
    }

    public void SelectPreviousWeapon(bool isHold)
    {
        prevWeaponHold = isHold;
    }

    public void SelectGrenade(bool isHold)
    {
        grenadeHold = isHold;
    }

    public void Prone(bool isProne)
    {
        prone = isProne;
    }

    public void Jump(bool isJump)
    {
        jump = isJump;
    }

    public void Sprint()
    {
        sprint = !sprint;
    }

    public void ChangeGameType()
    {
        gameTypeChanged = !gameTypeChanged;
    }

    public void NextDestination()
    {
        destinationMove = Destination.Next;
    }

    public void LeftDestination()
    {
        destinationMove = Destination.Left;
    }

    public void RightDestination()
    {
        destinationMove = Destination.Right;
    }

    public void DrinkAnimation()
    {
        playerAnimator.SetTrigger("Drink");
    }

    public void OpenAnimation()
    {
        playerAnimator.SetTrigger("Open");
    }

    public void OpenKickAnimation()
    {
        playerAnimator.SetTrigger("OpenKick");
    }
}
