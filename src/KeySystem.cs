/*
 * Opens and closes a door that needs a key. ShowButton(true) reads the HasKey flag from game data.
 * With a key, it registers OnButtonClick on the UI button and shows the open or close icon;
 * without one, it shows a no-key popup. A click may first turn the player toward playerPos. It
 * then plays an open animation, waits, and rotates openRotationObj between its starting angles and
 * openAngle in a coroutine that restarts itself. In kick mode the door only opens, and the button
 * is not offered again once it is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KeySystem : MonoBehaviour
{
    public delegate void System(bool isUnlock);
    public static event System Unlock;

    /// <summary>
    /// Refreshed from game data on every ShowButton call, so a key picked up after Start is
    /// honored.
    /// </summary>
    [SerializeField] bool isKey;
    [SerializeField] private GameObject openRotationObj;
    [SerializeField] private Vector3 openAngle;
    [SerializeField, Range(0, 5)]
    private float openSpeed = 3f;
    private Vector3 startAngle;
    /// <summary>
    /// Elapsed-time counter shared by the open, close and player-turn coroutines. AnimationDelay
    /// and RFPS_PlayerRotate reset it before each motion.
    /// </summary>
    private float tempTime;
    private bool isOpen;
    [SerializeField] private bool openThroughKick;
    [SerializeField] private bool isRotatePlayer;
    [SerializeField] private Transform playerPos;
    private Sprite openSprite;
    private Sprite closeSprite;
    [SerializeField, Range(0, 5)]
    private float animationDelay;
    [SerializeField, Range(0, 5)]
    private float animationKickDelay;

    private Transform playerTrans;

    private void Start()
    {
        startAngle = openRotationObj.transform.localEulerAngles;
        openSprite = SelnoRel.GameController.Instance.gameData.DoorOpenIcon;
        closeSprite = SelnoRel.GameController.Instance.gameData.DoorCloseIcon;
    }

    public void ShowButton(bool isActive)
    {
        if (openThroughKick) {
            // A kick door never closes, so once it is open a show request returns before touching
            // the button.
            if (isOpen && isActive)
                return;
        }
        isKey = SelnoRel.GameController.Instance.gameData.HasKey;
        if (isKey) {
            // The same flag that shows the button also adds or removes the click handler. Show and
            // hide calls must come in pairs, or the handler is added twice.
            if (isActive)
                RFPSUIController.onClick += OnButtonClick;
            else
                RFPSUIController.onClick -= OnButtonClick;

            RfpsGameController.Instance.uiController.ShowButton(isOpen ? closeSprite : openSprite, isActive);
        } else {
            if (isActive) {
                SelnoRel.PopUpSystem.Instance.ShowPopUp("Don't have Key", "OK", "Watch Video", "You dont have key to unlock find Key aur Watch Video to Unlock", null, true);
                SelnoRel.PopUpSystem.NoButton += WatchVideo;
            }
        }
    }

    void WatchVideo()
    {
        print("Watch video");
        SelnoRel.PopUpSystem.NoButton -= WatchVideo;
    }

    void OnButtonClick()
    {
        if (isRotatePlayer) {
            RFPS_PlayerRotate();
        } else {
            Open();
        }
        // One press per show: the handler removes itself and hides the button.
        RFPSUIController.onClick -= OnButtonClick;
        RfpsGameController.Instance.uiController.ShowButton(openSprite, false);
    }

    private void Open()
    {
        StopCoroutine(AnimationDelay());
        StartCoroutine(AnimationDelay());
    }

    IEnumerator AnimationDelay()
    {
        tempTime = 0;
        // Kick mode only opens, and only while closed; the normal mode toggles by isOpen.
        if (openThroughKick) {
            RfpsGameController.Instance.inputControl.OpenKickAnimation();
            yield return new WaitForSeconds(animationKickDelay);
            if (!isOpen) {
                StopCoroutine(OpenRotation());
                StartCoroutine(OpenRotation());
            }
        } else {
            RfpsGameController.Instance.inputControl.OpenAnimation();
            yield return new WaitForSeconds(animationDelay);
            if (isOpen) {
                StopCoroutine(CloseRotation());
                StartCoroutine(CloseRotation());
            } else {
                StopCoroutine(OpenRotation());
                StartCoroutine(OpenRotation());
            }
        }
        StopCoroutine(AnimationDelay());
    }

    IEnumerator OpenRotation()
    {
        // Each run moves the door for one frame, using a factor of tempTime times openSpeed. After
        // that frame it either marks the door open or starts a fresh run.
        tempTime += Time.deltaTime;
        openRotationObj.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(startAngle), Quaternion.Euler(openAngle), tempTime * openSpeed);
        yield return null;
        // Vector3 equality is approximate, so a tiny float error still counts as arrived.
        if (openRotationObj.transform.localEulerAngles == openAngle) {
            isOpen = true;
            StopCoroutine(OpenRotation());
        } else {
            StopCoroutine(OpenRotation());
            StartCoroutine(OpenRotation());
        }
    }

    IEnumerator CloseRotation()
    {
        tempTime += Time.deltaTime;
        openRotationObj.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(openAngle), Quaternion.Euler(startAngle), tempTime * openSpeed);
        yield return null;
        if (openRotationObj.transform.localEulerAngles == startAngle) {
            isOpen = false;
            StopCoroutine(CloseRotation());
        } else {
            StopCoroutine(CloseRotation());
            StartCoroutine(CloseRotation());
        }
    }

    void RFPS_PlayerRotate()
    {
        playerTrans = RfpsGameController.Instance.fpsPlayer.MouseLookComponent.gameObject.transform;
        tempTime = 0;
        StopCoroutine(RotatePlayer());
        StartCoroutine(RotatePlayer());
    }

    IEnumerator RotatePlayer()
    {
        tempTime += Time.deltaTime;
        // Rotations, not angles, are blended, so the turn takes the short way across 0/360.
        // Quaternion.Slerp also clamps t. Once tempTime reaches 1 the result equals the target.
        playerTrans.localRotation = Quaternion.Slerp(playerTrans.localRotation, playerPos.localRotation, tempTime);
        yield return null;
        // The door opens only once the view matches playerPos, so the swing begins after the
        // player faces it.
        if (playerTrans.localEulerAngles == playerPos.localEulerAngles) {
            Open();
            StopCoroutine(RotatePlayer());
        } else {
            StopCoroutine(RotatePlayer());
            StartCoroutine(RotatePlayer());
        }
    }
}
