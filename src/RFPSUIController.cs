/*
 * Connects the on-screen controls to the game. Button handlers pass presses to
 * RfpsGameController.Instance.inputControl, and other methods let gameplay code push state back
 * into the HUD: weapon icon, kill count, timer, cover buttons, alerts and a generic button. Start
 * registers this component as the controller's uiController, so calls made through that reference
 * depend on Start having run. Defusing is a hold: ShowDefuseBombButton sets the duration,
 * OnDefuseButtonClick starts or ends the hold, and BombDefusing relaunches itself each frame until
 * the time is reached or the button is released. Pause, resume, menu and restart change
 * Time.timeScale and the pause popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Inventoryy;
using System.Collections.Generic;

public class RFPSUIController : MonoBehaviour
{
    public GameObject Pausepopup;
    [SerializeField] private Image iconImage;
    public delegate void ButtonClick();
    /// <summary>
    /// Raised when the defuse button has been held for the full defuseTime. It is static, so
    /// subscribers need no reference to this instance.
    /// </summary>
    public static event ButtonClick OnBombDefused;
    /// <summary>
    /// MissionFailed sets the message on this failure panel and then activates it.
    /// </summary>
    public SelnoRel.GameFailed missionFailed;
    [SerializeField] private Text killCountText;
    [SerializeField] private Text killCountTextother;



    /// <summary>
    /// SetCoverButton toggles both buttons without null checks, so both must be assigned before it
    /// is called.
    /// </summary>
    [HideInInspector] public GameObject leftCoverButton;
    [HideInInspector] public GameObject rightCoverButton;
    /// <summary>
    /// These objects are hidden while a thirst or hunger alert is active and shown again when it
    /// clears. Null entries are skipped.
    /// </summary>
    [SerializeField] List<GameObject> hideOnThirstAlert;

    [Header("------------Defuse Bomb----------")]
    [Space]
    [SerializeField] private GameObject defuseButton;
    /// <summary>
    /// Raised by the generic button. ShowButton only changes that button's sprite and visibility;
    /// the action comes from whoever subscribed here.
    /// </summary>
    public static event ButtonClick onClick;
    /// <summary>
    /// This is the number of seconds the defuse button must be held. It stays 10 until
    /// ShowDefuseBombButton supplies another value.
    /// </summary>
    private float defuseTime = 10;
    [SerializeField] private GameObject defusePopup;
    [SerializeField] private Image defuseProgress;
    Text defuseDetailText;

    /// <summary>
    /// Seconds held so far, measured from startTime. OnDefuseButtonClick records startTime from
    /// Time.time on each press.
    /// </summary>
    float currentTime;
    float startTime;

    /// <summary>
    /// True while the defuse button is held. BombDefusing reads it each frame to decide whether to
    /// continue, finish or cancel.
    /// </summary>
    bool isDefusing;

    [Header("------------Timer----------")]
    [Space]
    [SerializeField] private GameObject TimerObject;
    [SerializeField] private Text timerText;

    System.TimeSpan timeSpan;

    [Space]
    [Header("------------Generic----------")]
    [SerializeField]
    private Button genericButton;
    Image buttonImage;

    void Start()
    {
        // Lets gameplay code reach this HUD through the singleton.
        RfpsGameController.Instance.uiController = this;

        if (genericButton)
        {
            genericButton.onClick.AddListener(() => { OnGenericButtonClick(); });
        }

    }


    public void ChangeWeaponIcon(Sprite sprite)
    {
        if (iconImage)
        {
            iconImage.sprite = sprite;
        }
    }

    public void OnCoverButtonClick(bool isTrue)
    {
        RfpsGameController.Instance.inputControl.Crouch(isTrue);
        // In third-person, a cover press brings zoomHold in line with the crouch state after
        // Crouch runs. Being crouched turns it on, and standing turns it off.
        if (RfpsGameController.Instance.gameType.Equals(GameType.TPS))
        {
            if (isTrue)
            {
                if (!RfpsGameController.Instance.inputControl.IsCrouch() && RfpsGameController.Instance.inputControl.zoomHold)
                {
                    RfpsGameController.Instance.inputControl.zoomHold = false;
                }
                else if (!RfpsGameController.Instance.inputControl.zoomHold && RfpsGameController.Instance.inputControl.IsCrouch())
                {
                    RfpsGameController.Instance.inputControl.zoomHold = true;
                }
            }
        }
    }

    public void OnNextCoverButtonClick()
    {
        RfpsGameController.Instance.inputControl.NextDestination();
    }

    public void OnFireButtonClick(bool isTrue)
    {
        RfpsGameController.Instance.inputControl.Fire(isTrue);
    }

    public void MissionFailed(string msg)
    {
        missionFailed.SetText(msg);
        missionFailed.gameObject.SetActive(true);
    }

    public void ShowKillCount(int killed, int max)
    {
        // Either text may be left unassigned; the panel is the parent of killCountText.
        if (killCountTextother)
        {
            // The count is padded to two digits, so 7 becomes "07".
            killCountTextother.text = killed.ToString("00");
        }
        if (killCountText)
        {
            killCountText.text = killed.ToString("00") + " Killed";
        }
        else
        {
            return;
        }

        // The panel is hidden once every enemy is killed, for example 5 of 5, and shown otherwise.
        if (killed.Equals(max))
        {
            killCountText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            killCountText.transform.parent.gameObject.SetActive(true);
        }
    }


    public void OnReloadButtonClick()
    {
        RfpsGameController.Instance.inputControl.RelodWeapon();
    }

    public void OnZoomButtonClick()
    {
        RfpsGameController.Instance.inputControl.ZoomWeapon();
    }

    public void OnNextWeaponButtonClick(bool isTrue)
    {
        RfpsGameController.Instance.inputControl.SelectNextWeapon(isTrue);
    }

    public void OnPrevWeaponButtonClick(bool isTrue)
    {
        RfpsGameController.Instance.inputControl.SelectPreviousWeapon(isTrue);
    }

    public void OnGameTypeButtonClick()
    {
        RfpsGameController.Instance.inputControl.ChangeGameType();
    }

    public void OnLeftCoverButtonClick()
    {
        RfpsGameController.Instance.inputControl.LeftDestination();
    }

    public void OnRightCoverButtonClick()
    {
        RfpsGameController.Instance.inputControl.RightDestination();
    }

    public void OnGrenadeButtonClick(bool hold)
    {
        RfpsGameController.Instance.inputControl.SelectGrenade(hold);
    }

    public void OnProneButtonClick(bool isProne)
    {
        RfpsGameController.Instance.inputControl.Prone(isProne);
    }

    public void OnJumpButtonClick(bool isJump)
    {
        RfpsGameController.Instance.inputControl.Jump(isJump);
    }

    public void OnSprintButtonClick()
    {
        RfpsGameController.Instance.inputControl.Sprint();
    }

    public void OnInventoryButtonClick()
    {
        InventorySystem.Instance.ShowPlayerInventory();
    }

    public void PauseBTN()
    {
        Pausepopup.SetActive(true);
        // Stops time-scaled movement, physics and WaitForSeconds until Resume sets the scale back
        // to 1.
        Time.timeScale = 0;

        if(AdsManager.Instance != null)
        {
            AdsManager.Instance.OnGamePause();
            AndroidModel.AdShowVideoAd();
        }
    }
    public void Resume()
    {

        Time.timeScale = 1f;
        Pausepopup.SetActive(false);
    }
    public void Menu()
    {
        // Time.timeScale is global and persists across scene loads, so it is reset before leaving.
        Time.timeScale = 1f;
        Pausepopup.SetActive(true);
        Application.LoadLevel("MainMenu");
        AndroidModel.AdShowVideoAd();
    }
    public void Restart()
    {
        Time.timeScale = 1f;
        // Reloads the current scene by its build index.
        Application.LoadLevel(Application.loadedLevel);
        Pausepopup.SetActive(true);
    }

    public void FpsToTps()
    {
        if (RfpsGameController.Instance)
        {
            RfpsGameController.Instance.ChangePlayerState();
        }

    }


    public void SetCoverButton(bool isActive)
    {
        leftCoverButton.SetActive(isActive);
        rightCoverButton.SetActive(isActive);
    }

    public void ThirstAlert(bool isAlert)
    {
        foreach (var item in hideOnThirstAlert)
        {
            if (item)
            {
                // Each object's visibility is the inverse of the alert.
                item.SetActive(!isAlert);
            }
        }
    }


    /// <summary>
    /// Uses the same list as ThirstAlert, so whichever of the two is called last decides
    /// visibility.
    /// </summary>
    public void HungerAlert(bool isAlert)
    {
        foreach (var item in hideOnThirstAlert)
        {
            if (item)
            {
                item.SetActive(!isAlert);
            }
        }
    }


    public void ShowDefuseBombButton(bool isActive, float _defuseTime)
    {
        if (defuseButton)
        {
            // The duration is stored only when the button exists. Without the button, defuseTime
            // keeps its earlier value.
            defuseTime = _defuseTime;
            defuseButton.SetActive(isActive);
        }
    }

    /// <summary>
    /// A press restarts the hold from zero. A release clears isDefusing, and the running coroutine
    /// sees this on its next frame and cancels.
    /// </summary>
    public void OnDefuseButtonClick(bool isPressed)
    {
        isDefusing = isPressed;

        if (isPressed)
        {
            if (!defuseDetailText)
            {
                // Looked up on the first press and then cached. It is the first Text found under
                // the popup.
                defuseDetailText = defusePopup.GetComponentInChildren<Text>();
            }
            startTime = Time.time;
            currentTime = 0;
            defusePopup.SetActive(isDefusing);
            // By name, so a chain still running from an earlier press is stopped.
            StopCoroutine("BombDefusing");
            StartCoroutine("BombDefusing");
        }
        else
        {
            StopCoroutine(BombDefusing());
        }
    }

    /// <summary>
    /// Each run handles one frame of progress and then starts a new copy of itself to go on. With
    /// defuseTime 10, after 2.5 s the fill is 0.25 and the text shows "25 %".
    /// </summary>
    IEnumerator BombDefusing()
    {
        currentTime = (Time.time - startTime);
        defuseProgress.fillAmount = currentTime / defuseTime;
        if (defuseDetailText)
        {
            defuseDetailText.text = "Defusing Bomb " + ((currentTime / defuseTime) * 100).ToString("00") + " %";
        }

        // Waits one frame before deciding, so progress updates once per frame.
        yield return null;
        if (currentTime < defuseTime && isDefusing)
        {
            StopCoroutine("BombDefusing");
            StartCoroutine("BombDefusing");
        }
        else if (isDefusing)
        {

            // The button was held for the full duration. Subscribers are notified, the done
            // message is shown and the button is hidden. The popup closes after one second of
            // scaled time.
            if (OnBombDefused != null)
            {
                OnBombDefused();
            }
            if (defuseDetailText)
            {
                defuseDetailText.text = "Bomb Has Been Defused !";
            }
            defuseButton.SetActive(false);
            yield return new WaitForSeconds(1f);
            defusePopup.SetActive(false);
            StopCoroutine(BombDefusing());
        }
        else
        {
            // The button was released early. The popup is hidden and every coroutine on this
            // component is stopped, so no further progress runs.
            defusePopup.SetActive(false);
            StopAllCoroutines();
            StopCoroutine(BombDefusing());
        }
    }

    public void ShowTimerText(float timeSec)
    {
        // Only minutes and seconds are shown, so hours are dropped: 3725 s is shown as "02 : 05".
        timeSpan = System.TimeSpan.FromSeconds(timeSec);
        timerText.text = timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
        // The timer is hidden once the time reaches zero or goes below it.
        if (timeSec > 0)
        {
            TimerObject.SetActive(true);
        }
        else
        {
            TimerObject.SetActive(false);
        }
    }

    public void ShowTimerText(float timeSec, bool isActive)
    {
        timeSpan = System.TimeSpan.FromSeconds(timeSec);
        timerText.text = timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");

        // Here the caller decides visibility instead of the remaining time.
        TimerObject.SetActive(isActive);
    }

    public void ShowTimerText(float timeSec, string description)
    {
        timeSpan = System.TimeSpan.FromSeconds(timeSec);
        // The description follows the time after one space.
        timerText.text = timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00") + " " + description;
        if (timeSec > 0)
        {
            TimerObject.SetActive(true);
        }
        else
        {
            TimerObject.SetActive(false);
        }
    }


    public void ShowButton(Sprite sprite, bool isShow)
    {
        if (!buttonImage)
        {
            // The button's image is taken once and cached. genericButton must be assigned.
            buttonImage = genericButton.image;
        }
        buttonImage.sprite = sprite;
        genericButton.gameObject.SetActive(isShow);
    }

    void OnGenericButtonClick()
    {
        if (onClick != null)
            onClick();
    }


}
