/*
 * Shows one inventory entry and acts on it. A Details record holds an item's settings and state.
 * InventoryItem binds one Details to its UI texts and icon, either as a slot (SetDetail) or as a
 * pickup (SetPickDetail). Add reports a pickup to InventorySystem, may apply it at once, and then
 * destroys the pickup. Use forwards the stored amount to InventorySystem when the item is owned
 * and has stock or is reusable. Otherwise it may offer a popup through PopUpSystem.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Inventoryy
{
    [System.Serializable]
    public class Details
    {
        [SerializeField] private string name;
        public string inappSKU;
        [HideInInspector] public bool isShowDetail;
        public InventoryType type;
        public GroupType group;
        public bool picked;
        public bool purchased;
        public bool isReuse;
        public bool isDirectApply;
        public bool isWatchVideo;
        public string ammountTitle;
        [HideInInspector] public bool isAmmount;
        /// <summary>
        /// The 0..100 Range only limits the Inspector slider; InventoryDetail.PickItem adds to this
        /// value with no upper bound.
        /// </summary>
        [Range(0, 100)] public float ammount;
        [Range(0, 100)] public float pickAmmount;
        public Sprite ammountIconSprite;
        public Sprite ivSprite;
        /// <summary>
        /// Link back to the slot that shows this record; InventoryDetail.PickItem and UseItem
        /// refresh it when they change the amount.
        /// </summary>
        [HideInInspector] public InventoryItem inventoryItem;
    }

    public class InventoryItem : MonoBehaviour
    {
        [System.Serializable][SerializeField] class ItemDetail
        {
            public Text titleText;
            public Text ammountText;
            public Text ammountTitleText;
            public Image iconImage;
            public Details detail;
            
            public void SetDetail()
            {
                titleText.text = detail.type.ToString();
                // The "00" format pads to two digits and rounds: 5 shows "05", 12.6 shows "13",
                // and 123 stays "123".
                ammountText.text = detail.ammount.ToString("00");
                ammountTitleText.text = detail.ammountTitle;
                iconImage.sprite = detail.ivSprite;
                iconImage.SetNativeSize();
                // A stock of zero or less hides both amount labels, so the slot shows only its
                // title and icon.
                if (detail.ammount <= 0) {
                    ammountText.gameObject.SetActive(false);
                    ammountTitleText.gameObject.SetActive(false);
                } else {
                    ammountText.gameObject.SetActive(true);
                    ammountTitleText.gameObject.SetActive(true);
                }
            }

            public void SetPickUpDetail(bool isOnlyAmmount)
            {
                titleText.text = detail.type.ToString();
                ammountText.text = detail.pickAmmount.ToString("00");
                ammountTitleText.text = detail.ammountTitle;
                // isOnlyAmmount swaps the item picture for the separate amount icon.
                if (isOnlyAmmount) {
                    iconImage.sprite = detail.ammountIconSprite;
                } else {
                    iconImage.sprite = detail.ivSprite;
                }
                if (detail.pickAmmount <= 0) {
                    ammountText.gameObject.SetActive(false);
                    ammountTitleText.gameObject.SetActive(false);
                } else {
                    ammountText.gameObject.SetActive(true);
                    ammountTitleText.gameObject.SetActive(true);
                }
            }
        }
        [SerializeField] ItemDetail itemDetail;

        public void Use()
        {
            // Only an item that is purchased or picked can be used; otherwise the call does
            // nothing.
            if (isPicked()) {
                // With stock left, or for a reusable item, the whole stored amount is passed on,
                // not pickAmmount.
                if (getUse_AddAmmount() > 0 || isReuse()) {
                    InventorySystem.Instance.OnInventoryItemUse(getType(), getUse_AddAmmount());
                } else {
                    // An empty item that is not reusable gets a popup only if it is flagged for
                    // video. The popup's yes and no buttons reach WatchVideo and InappPurchase
                    // through the static PopUpSystem events.
                    if (isWatchVideo()) {
                        SelnoRel.PopUpSystem.YesButton += WatchVideo;
                        SelnoRel.PopUpSystem.NoButton += InappPurchase;
                        SelnoRel.PopUpSystem.Instance.ShowPopUp(
                            getType().ToString() + "Not Available", "Watch Video", "Purchase", "Watch video and get reward",
                            itemDetail.detail.ivSprite, true);
                    }
                }
            }
        }

        /// <summary>
        /// Each handler removes itself from its event, so a later popup does not call it again.
        /// </summary>
        void WatchVideo()
        {
            SelnoRel.PopUpSystem.YesButton -= WatchVideo;
        }

        void InappPurchase()
        {
            SelnoRel.PopUpSystem.NoButton -= InappPurchase;
        }

        public void Add()
        {
            // The pick is recorded before DirectUse. Destroy only takes effect at the end of the
            // frame, so both calls still read this object's details.
            InventorySystem.Instance.OnInventoryItemPick(getType(), itemDetail.detail.pickAmmount);
            if (isDirectApply()) {
                InventorySystem.Instance.DirectUse(getType(), itemDetail.detail.pickAmmount);
            }
            Destroy(gameObject);
        }

        public InventoryType getType()
        {
            return itemDetail.detail.type;
        }

        public void SetDetail(Details parameter)
        {
            itemDetail.detail = parameter;
            itemDetail.SetDetail();
        }

        public void SetPickDetail(Details parameter, bool isOnlyItemAmmount = false)
        {
            itemDetail.detail = parameter;
            itemDetail.SetPickUpDetail(isOnlyItemAmmount);
        }

        /// <summary>
        /// A purchase counts as owning the item even when picked is false.
        /// </summary>
        private bool isPicked()
        {
            if (itemDetail.detail.purchased) {
                return true;
            } else {
                return itemDetail.detail.picked;
            }
        }

        private bool isWatchVideo()
        {
            return itemDetail.detail.isWatchVideo;
        }

        private bool isReuse()
        {
            return itemDetail.detail.isReuse;
        }

        private bool isDirectApply()
        {
            return itemDetail.detail.isDirectApply;
        }

        private float getUse_AddAmmount()
        {
            return itemDetail.detail.ammount;
        }

        private string getSKU()
        {
            return itemDetail.detail.inappSKU;
        }
    }
}
