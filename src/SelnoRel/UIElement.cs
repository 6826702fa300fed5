/*
 * Pushes a value/maximum pair onto an optional Text label and an optional fill Image, each guarded
 * so a missing reference is skipped rather than failing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    public class UIElement : MonoBehaviour
    {
        [SerializeField] private Text uiText;
        [SerializeField] private Image uiImage;
        [SerializeField] private bool isMaxToMinFiller;

        public void SetImageValue(float value, float maxValue)
        {
            if(uiImage)
            {
                // With the flag set the fill grows with the value, so 30 of a max of 100 gives
                // 0.3; otherwise it shows the inverse, 0.7.
                if(isMaxToMinFiller)
                {
                    uiImage.fillAmount = value / maxValue;
                }
                else
                {
                    uiImage.fillAmount = (maxValue - value) / maxValue;
                }
            }
        }

        public void SetTextValue(float value, float maxValue)
        {
            if(uiText)
            {
                // The "00" format pads to two digits, so 7 shows as "07 Health".
                uiText.text = value.ToString("00") + " Health";
            }
        }

        public void SetTextColor(Color color)
        {
            if(uiText)
            {
                uiText.color = color; 
            }
        }

        public void SetImageColor(Color color)
        {
            if(uiImage)
            {
                uiImage.color = color;
            }
        }
    }
}
