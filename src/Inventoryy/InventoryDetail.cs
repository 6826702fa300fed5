/*
 * Asset that holds the Details for every inventory type and applies picks, drops and uses to them.
 * Each method finds the record by type and changes its amount and picked flag. If the record has a
 * slot, the method then shows or hides it, sets its button, moves it among its siblings and
 * refreshes its labels.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Inventoryy
{
    [CreateAssetMenu(fileName = "InventoryDetail", menuName = "InventoryDetail",
        order = 5)]
    public class InventoryDetail : ScriptableObject
    {
        public List<Details> inventoryDetails;

        public void PickItem(InventoryType type, float ammount)
        {
            // An unknown type yields null, and the call then does nothing.
            Details temp = getCurrentDetail(type);
            if (temp != null) {
                temp.picked = true;
                temp.ammount += ammount;
                // Picking puts the slot first among its siblings and makes its button clickable.
                // For example, an amount of 2 picked with 3 becomes 5.
                if (temp.inventoryItem) {
                    UnityEngine.UI.Button button = temp.inventoryItem.GetComponent<UnityEngine.UI.Button>();
                    if (button) {
                        temp.inventoryItem.gameObject.SetActive(temp.picked);
                        button.interactable = temp.picked;
                        button.gameObject.transform.SetAsFirstSibling();
                    }

                    temp.inventoryItem.SetDetail(temp);
                }
            }
        }

        public void DropItem(InventoryType type)
        {
            // Dropping clears picked and hides the slot, but keeps the amount.
            Details temp = getCurrentDetail(type);
            if (temp != null) {
                temp.picked = false;
                if (temp.inventoryItem) {
                    temp.inventoryItem.gameObject.SetActive(false);
                }
            }
        }

        public void UseItem(InventoryType type, float ammount)
        {
            Details temp = getCurrentDetail(type);
            if (temp != null) {
                // Purchased items are not subtracted, so their stock never runs down, with or
                // without a slot.
                temp.ammount -= temp.purchased ? 0 : ammount;

                if (temp.inventoryItem) {
                    if (temp.purchased) {
                        temp.picked = true;
                        ///opne purchased ... for free
                    } else if (!temp.purchased && temp.picked && temp.ammount <= 0) {
                        temp.ammount = 0;
                        temp.picked = true;
                        //pre-purchased items which have not given on purchase
                        if (!temp.isReuse) {
                            UnityEngine.UI.Button button = temp.inventoryItem.GetComponent<UnityEngine.UI.Button>();
                            if (button) {
                                button.interactable = temp.isWatchVideo;
                            }
                        }
                    }

                    // Every use moves the slot to the end of its siblings.
                    temp.inventoryItem.gameObject.transform.SetAsLastSibling();
                    temp.inventoryItem.SetDetail(temp);
                }
            }
        }

        /// <summary>
        /// A linear scan that returns the first record of that type, so a duplicate entry is never
        /// reached.
        /// </summary>
        public Details getCurrentDetail(InventoryType _type)
        {
            for (int i = 0; i < inventoryDetails.Count; i++) {
                if (inventoryDetails[i].type == _type) {
                    return inventoryDetails[i];
                }
            }
            return null;
        }
    }
}
