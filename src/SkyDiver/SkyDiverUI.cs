using UnityEngine;
using UnityEngine.UI;

namespace SkyDiver
{
    /// <summary>
    /// The diver's controls and the lobby countdown. The jump and parachute buttons' clicks are
    /// wired to SkyDiver.JumpButton and SkyDiver.ParachuteButton in the scene.
    /// </summary>
    public class SkyDiverUI : MonoBehaviour
    {
        [SerializeField] private GameObject jumpButton;
        [SerializeField] private GameObject parachuteButton;
        [SerializeField] private GameObject joystick;

        [Header("------------Timer----------")]
        [Space]
        [SerializeField] private GameObject timerObject;
        [SerializeField] private Text timerText;

        System.TimeSpan timeSpan;

        /// <summary>
        /// Registers in Awake, so the lobby's Start already finds it.
        /// </summary>
        void Awake()
        {
            SkyDiver.Instance.uiController = this;
        }

        /// <summary>
        /// Idle shows the jump button, FreeFall the parachute button, Parachute the joystick, and
        /// any other state none of them.
        /// </summary>
        public void ChangeUI(SkyDiver.States state)
        {
            jumpButton.SetActive(state == SkyDiver.States.Idle);
            parachuteButton.SetActive(state == SkyDiver.States.FreeFall);
            joystick.SetActive(state == SkyDiver.States.Parachute);
        }

        /// <summary>
        /// Shows minutes and seconds: 19.5 s reads "00 : 19". The timer is hidden at 0 or below.
        /// </summary>
        public void ShowTimerText(float seconds)
        {
            timeSpan = System.TimeSpan.FromSeconds(seconds);
            timerText.text = timeSpan.Minutes.ToString("00") + " : " + timeSpan.Seconds.ToString("00");
            timerObject.SetActive(seconds > 0);
        }
    }
}
