using UnityEngine;
using UnityEngine.UI;

namespace Inventoryy
{
    /// <summary>
    /// Holds the InventoryDetail asset and the player's inventory panel, gives each Details a slot
    /// in the panel, and raises ItemPick and ItemUse for the player's actions.
    /// </summary>
    public class InventorySystem : MonoBehaviour
    {
        public delegate void InventoryEvent(InventoryType type, float ammount);
        public static event InventoryEvent ItemUse;
        public static event InventoryEvent ItemPick;

        public static InventorySystem Instance;

        [SerializeField] private InventoryDetail inventoryDetail;
        [SerializeField] private GameObject inventoryPanel;
        /// <summary>
        /// A slot object with an InventoryItem and a Button.
        /// </summary>
        [SerializeField] private GameObject slotPrefab;
        [SerializeField] private Transform slotParent;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// One slot per Details, shown only when its item is picked or purchased. A click on the
        /// slot uses its item.
        /// </summary>
        void Start()
        {
            foreach (Details detail in inventoryDetail.inventoryDetails)
            {
                GameObject slot = Instantiate(slotPrefab);
                // Named after its type, so each slot can be told apart in the scene.
                slot.name = detail.type + "Slot";
                slot.transform.SetParent(slotParent, false);

                InventoryItem item = slot.GetComponent<InventoryItem>();
                item.SetDetail(detail);
                detail.inventoryItem = item;
                slot.GetComponent<Button>().onClick.AddListener(item.Use);
                slot.SetActive(detail.picked || detail.purchased);
            }
        }

        /// <summary>
        /// The asset's record of that type, or null when it has none.
        /// </summary>
        public Details GetDetail(InventoryType type)
        {
            return inventoryDetail.getCurrentDetail(type);
        }

        public void OnInventoryItemPick(InventoryType type, float ammount)
        {
            inventoryDetail.PickItem(type, ammount);
            if (ItemPick != null)
            {
                ItemPick(type, ammount);
            }
        }

        /// <summary>
        /// Used from a slot of the panel, so the panel closes after.
        /// </summary>
        public void OnInventoryItemUse(InventoryType type, float ammount)
        {
            DirectUse(type, ammount);
            inventoryPanel.SetActive(false);
        }

        public void DirectUse(InventoryType type, float ammount)
        {
            inventoryDetail.UseItem(type, ammount);
            if (ItemUse != null)
            {
                ItemUse(type, ammount);
            }
        }

        /// <summary>
        /// Opens the panel, or closes it when it is open.
        /// </summary>
        public void ShowPlayerInventory()
        {
            inventoryPanel.SetActive(!inventoryPanel.activeSelf);
        }
    }
}
