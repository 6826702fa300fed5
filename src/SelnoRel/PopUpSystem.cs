using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    /// <summary>
    /// Fills and shows the pop-up. Its two buttons raise YesButton and NoButton through
    /// PopUpReferences.
    /// </summary>
    public class PopUpSystem : MonoBehaviour
    {
        public static PopUpSystem Instance;

        public delegate void PopUpEvent();
        /// <summary>
        /// Static events outlive scene reloads, so subscribers must unsubscribe themselves.
        /// </summary>
        public static event PopUpEvent YesButton;
        public static event PopUpEvent NoButton;

        [SerializeField] private PopUpReferences popUp;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Shows the pop-up without its image.
        /// </summary>
        public void ShowPopUp(string heading, string positiveText, string negativeText, string instruction)
        {
            ShowPopUp(heading, positiveText, negativeText, instruction, null, false);
        }

        /// <summary>
        /// The pop-up is turned on first, so the button labels below it are found as active
        /// children.
        /// </summary>
        public void ShowPopUp(string heading, string positiveText, string negativeText, string instruction, Sprite sprite, bool showImage)
        {
            popUp.gameObject.SetActive(true);
            popUp._ref.headingText.text = heading;
            popUp._ref.instructionText.text = instruction;
            popUp._ref.positiveButton.GetComponentInChildren<Text>().text = positiveText;
            popUp._ref.negativeButton.GetComponentInChildren<Text>().text = negativeText;
            popUp._ref.displayImage.sprite = sprite;
            popUp._ref.displayImage.gameObject.SetActive(showImage);
        }

        public void YesEventFire()
        {
            if (YesButton != null)
            {
                YesButton();
            }
        }

        public void NoEventFire()
        {
            if (NoButton != null)
            {
                NoButton();
            }
        }
    }
}
