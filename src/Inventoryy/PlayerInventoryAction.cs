/*
 * Applies inventory events to the player. While enabled it listens to InventorySystem's static
 * ItemUse and ItemPick events. Using a weapon switches weapons through RfpsGameController, and
 * consumables change thirst, hunger, shield or health. Clothing turns the matching model object on
 * and the listed conflicting ones off. Trousers and footwear also go through a small state machine
 * that remembers the current lower-body and foot types and, from that pair, shows one of three leg
 * meshes or none. Picking up a LockKey sets the shared HasKey flag that KeySystem reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Inventoryy
{
    public class PlayerInventoryAction : MonoBehaviour
    {
        /// <summary>
        /// Maps an InventoryType to the model object it shows and to the types that object
        /// replaces.
        /// </summary>
        [System.Serializable] public class PlayerItem
        {
            [SerializeField] private string name;
            public InventoryType type;
            public GameObject itemObject;
            /// <summary>
            /// Types whose objects are hidden whenever this one is shown. For example, a Helmet
            /// entry that lists Cap would hide the cap.
            /// </summary>
            public List<InventoryType> similarTypes;
        }

        /// <summary>
        /// The outfit entry last looked up; it is read only right after it is set.
        /// </summary>
        private PlayerItem currentItem;
        public List<PlayerItem> itemsList;
        
        #region gene
        /// <summary>
        /// The three leg variants; every call to GameSetActive leaves at most one of them active.
        /// </summary>
        [SerializeField] GameObject onlyLegs, legsFoot, onlyFoot;
        /// <summary>
        /// The remembered lower-body and footwear types, starting as BoxerPant and NoShoe. Each
        /// call to LowerBody or Foot reads the other field to choose the leg variant.
        /// </summary>
        [SerializeField] InventoryType lowerBodyType = InventoryType.BoxerPant;
        [SerializeField] InventoryType footType = InventoryType.NoShoe;
        #endregion

        /// <summary>
        /// Handlers are added on enable and removed on disable. A disabled or destroyed player then
        /// gets no static events, and re-enabling does not add a second copy.
        /// </summary>
        private void OnEnable()
        {
            InventorySystem.ItemUse += InventoryAction;
            InventorySystem.ItemPick += InventoryAdd;
        }

        private void OnDisable()
        {
            InventorySystem.ItemUse -= InventoryAction;
            InventorySystem.ItemPick -= InventoryAdd;
        }

        private void InventoryAction(InventoryType type, float ammount)
        {
            switch (type) {
                case InventoryType.Knife:
                case InventoryType.M1911:
                case InventoryType.ShotGun:
                case InventoryType.MP5:
                case InventoryType.Ak47:
                case InventoryType.M4:
                case InventoryType.Sniper:
                case InventoryType.RocketLauncher:
                    // The weapon number sent is the type's hash code plus one, and the use amount
                    // is passed along with it.
                    RfpsGameController.Instance.ChangeWeapon(type.GetHashCode() + 1, ammount);
                    break;
                case InventoryType.Grenade:
                    // The amount is truncated to a whole grenade count, so 2.7 becomes 2.
                    RfpsGameController.Instance.fpsPlayer.PlayerWeaponsComponent.SetGrenade((int)ammount);
                    break;

                ///outfit
                case InventoryType.Cap:
                case InventoryType.Helmet:
                case InventoryType.Glasses:
                case InventoryType.Mask:
                case InventoryType.Jeans:
                case InventoryType.Trouser:
                case InventoryType.Shirt:
                case InventoryType.Jacket:
                case InventoryType.Bag:
                case InventoryType.Sandals:
                case InventoryType.Boots:
                case InventoryType.Sneakers:
                case InventoryType.BoxerPant:
                case InventoryType.Wig:
                case InventoryType.NothingOnHead:
                case InventoryType.NoShoe:
                    // A type with no entry in itemsList is ignored, and so is the leg logic below.
                    currentItem = GetCurrentItem(type);
                    if (currentItem != null) {
                        currentItem.itemObject.SetActive(true);
                        if (currentItem.similarTypes.Count > 0) {
                            // Every entry of each listed type is hidden, not just the first.
                            DeActiveSimilarList(currentItem.similarTypes);
                        }

                        #region gene
                        switch (type) {
                            case InventoryType.Jeans:
                            case InventoryType.Trouser:
                            case InventoryType.BoxerPant:
                                // Only trousers and footwear affect the leg variants; other outfit
                                // types just swap objects.
                                LowerBody(type);
                                break;
                            case InventoryType.Sandals:
                            case InventoryType.Boots:
                            case InventoryType.Sneakers:
                            case InventoryType.NoShoe:
                                Foot(type);
                                break;
                            default:
                                break;
                        }
                        #endregion
                    }
                    break;
                case InventoryType.Drinks:
                    RfpsGameController.Instance.inputControl.DrinkAnimation();
                    // Drinks and Foods both play the drink animation and pass the amount negated,
                    // while Shield and Health get it unchanged.
                    RfpsGameController.Instance.fpsPlayer.UpdateThirst(-ammount);
                    break;
                case InventoryType.Foods:
                    RfpsGameController.Instance.inputControl.DrinkAnimation();
                    RfpsGameController.Instance.fpsPlayer.UpdateHunger(-ammount);
                    break;
                case InventoryType.Shield:
                    RfpsGameController.Instance.fpsPlayer.UseShield(ammount);
                    break;
                case InventoryType.Health:
                    RfpsGameController.Instance.fpsPlayer.UpdateHealth(ammount);
                    break;
                default:
                    break;
            }
        }

        private PlayerItem GetCurrentItem(InventoryType _type)
        {
            // Returns the first entry with that type, or null when none matches.
            foreach (var item in itemsList) {
                if (item.type.Equals(_type)) {
                    return item;
                }
            }
            return null;
        }

        private void DeActiveSimilarList(List<InventoryType> types)
        {
            foreach (var type in types) {
                foreach (var item in itemsList) {
                    if (item.type.Equals(type)) {
                        item.itemObject.SetActive(false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Picks matter only for LockKey, and the amount is ignored. Setting HasKey makes
        /// KeySystem.ShowButton offer the door button instead of the no-key popup.
        /// </summary>
        private void InventoryAdd(InventoryType type, float ammount)
        {
            switch (type) {
                case InventoryType.LockKey:
                    SelnoRel.GameController.Instance.gameData.HasKey = true;
                    break;
                default:
                    break;
            }
        }

        #region gene
        /// <summary>
        /// Sets all three objects at once, so a call with no arguments hides every variant.
        /// </summary>
        private void GameSetActive(bool legs = false, bool legFoot = false, bool foot = false)
        {
            onlyFoot.SetActive(foot);
            onlyLegs.SetActive(legs);
            legsFoot.SetActive(legFoot);
        }

        /// <summary>
        /// Matches the footwear against the remembered lower body. With Boots or Sneakers, boxer
        /// shorts show onlyLegs and long trousers hide all three. With Sandals or NoShoe, boxer
        /// shorts show legsFoot and long trousers show onlyFoot. A lower body of None shows
        /// legsFoot either way.
        /// </summary>
        private void Foot(InventoryType _type)
        {
            switch (_type) {
                ////boots type
                case InventoryType.Boots:
                case InventoryType.Sneakers:
                    footType = _type;
                    // Example: from the defaults, equipping Boots keeps lowerBodyType at
                    // BoxerPant, so only onlyLegs is shown. Equipping Jeans next finds footType
                    // Boots and hides all three.
                    switch (lowerBodyType) {
                        case InventoryType.BoxerPant:
                            GameSetActive(true, false, false);
                            break;
                        case InventoryType.Jeans:
                        case InventoryType.Trouser:
                            GameSetActive(false, false, false);
                            break;
                        case InventoryType.None:
                            GameSetActive(false, true, false);
                            break;
                        default:
                            break;
                    }
                    break;
                ///thing type
                case InventoryType.Sandals:
                case InventoryType.NoShoe:
                    footType = _type;
                    switch (lowerBodyType) {
                        case InventoryType.BoxerPant:
                            GameSetActive(false, true, false);
                            break;
                        case InventoryType.Jeans:
                        case InventoryType.Trouser:
                            GameSetActive(false, false, true);
                            break;
                        case InventoryType.None:
                            GameSetActive(false, true, false);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirror of Foot: it stores the new lower body and picks the variant from the remembered
        /// footwear. For every trouser and footwear pair it gives the same table, so the order of
        /// equipping does not change the result.
        /// </summary>
        private void LowerBody(InventoryType _type)
        {
            switch (_type) {
                /// short pant
                case InventoryType.BoxerPant:
                    lowerBodyType = _type;
                    // A footwear type outside the four listed leaves the leg objects as they are.
                    switch (footType) {
                        case InventoryType.Sandals:
                        case InventoryType.NoShoe:
                            GameSetActive(false, true, false);
                            break;
                        case InventoryType.Boots:
                        case InventoryType.Sneakers:
                            GameSetActive(true, false, false);
                            break;
                        default:
                            break;
                    }
                    break;
                ///long pant
                case InventoryType.Jeans:
                case InventoryType.Trouser:
                    lowerBodyType = _type;
                    switch (footType) {
                        case InventoryType.Sandals:
                        case InventoryType.NoShoe:
                            GameSetActive(false, false, true);
                            break;
                        case InventoryType.Boots:
                        case InventoryType.Sneakers:
                            GameSetActive(false, false, false);
                            break;
                        default:
                            break;
                    }
                    break;
                ////no pant
                case InventoryType.None:
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
