/*
 * Offers the bomb-planting action at this spot: ShowButton(true) offers it and ShowButton(false)
 * withdraws it. If the shared game data says a bomb is held, ShowButton hooks OnButtonClick to the
 * UI click event and shows the planting icon. Otherwise, on activation, it shows a popup and hooks
 * WatchVideo to the popup's second button. A click hands this point to the bomb controller,
 * unhooks itself and hides the button.
 */
using UnityEngine;
using SelnoRel;

namespace BombPlanting
{
    public class BombPlantingPoint : MonoBehaviour
    {
        /// <summary>
        /// Filled from the game data in Start, so a ShowButton call made before Start shows the
        /// button without its icon.
        /// </summary>
        Sprite buttonSprite;
        [SerializeField] bool hasBomb = false;
        void Start()
        {
            buttonSprite = GameController.Instance.gameData.BombPlantingIcon;
        }

        public void ShowButton(bool isActive)
        {
            hasBomb = GameController.Instance.gameData.HasBomb;

            if(hasBomb)
            {
                if (isActive)
                {
                    RFPSUIController.onClick += OnButtonClick;
                }
                else
                {
                    RFPSUIController.onClick -= OnButtonClick;
                }

                RfpsGameController.Instance.uiController.ShowButton(buttonSprite, isActive);
            }
            else if(isActive)
            {
                PopUpSystem.Instance.ShowPopUp("Don't have Bomb", "OK", "Watch Video",
                "You dont have Bomb to Plant find Bomb aur Watch Video to get Bomb and plant");

                PopUpSystem.NoButton += WatchVideo;
            }

        }

        void WatchVideo()
        {
            print("Watch video");
            PopUpSystem.NoButton -= WatchVideo;
            RFPSUIController.onClick -= OnButtonClick;
        }

        void OnButtonClick()
        {
            BombPlantingController.Instance.ShowBomb(this);
            RFPSUIController.onClick -= OnButtonClick;
            RfpsGameController.Instance.uiController.ShowButton(buttonSprite, false);
        }
    }
}
