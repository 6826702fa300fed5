/*
 * Holds the popup's texts, image and two buttons. Start wires each button to a callback that calls
 * PopUpSystem's YesEventFire or NoEventFire. The callback then hides this popup object, so either
 * answer closes it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    public class PopUpReferences : MonoBehaviour
    {
        [System.Serializable]
        public class References
        {
            public Text headingText;
            public Text instructionText;
            public Image displayImage;
            public Button positiveButton;
            public Button negativeButton;
        }
        public References _ref;

        void Start()
        {
            _ref.positiveButton.onClick.AddListener(() =>
            {
                PositiveButtonCallBack();
            });
            _ref.negativeButton.onClick.AddListener(() =>
            {
                NegativeButtonCallBack();
            });
        }

        void PositiveButtonCallBack()
        {
            PopUpSystem.Instance.YesEventFire();
            this.gameObject.SetActive(false);
        }

        void NegativeButtonCallBack()
        {
            PopUpSystem.Instance.NoEventFire();
            this.gameObject.SetActive(false);
        }
    }
}
