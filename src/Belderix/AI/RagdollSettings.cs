using System.Collections.Generic;
using UnityEngine;
using Inventoryy;

namespace Belderix.AI
{
    /// <summary>
    /// The ragdoll that takes a dead enemy's place. Its body parts share names with the enemy's,
    /// so Enemy can switch on the ones the enemy wore.
    /// </summary>
    public class RagdollSettings : MonoBehaviour
    {
        [HideInInspector]
        public List<InventoryType> dropItemList;

        /// <summary>
        /// Switched off whenever the ragdoll is enabled, until Enemy switches the matching ones on.
        /// </summary>
        public List<GameObject> bodyParts;

        /// <summary>
        /// A pickup object with an InventoryItem; one copy is dropped per entry of dropItemList.
        /// </summary>
        [SerializeField]
        private GameObject pickupPrefab;

        [SerializeField]
        private float dropSpacing = 1f;

        [SerializeField]
        private float hitForce = 50f;

        [SerializeField]
        private float explosionForce = 250f;

        void OnEnable()
        {
            foreach (GameObject part in bodyParts)
            {
                part.SetActive(false);
            }
        }

        /// <summary>
        /// Takes the enemy's pose, pushes the body away from the attacker (harder for an
        /// explosion) and drops the pickups of dropItemList beside it.
        /// </summary>
        public void UpdateTransform(Transform enemy, Transform hitTransform, Transform attackerTransform, bool isExplosion)
        {
            transform.position = enemy.position;
            transform.rotation = enemy.rotation;
            CopyPose(enemy, transform);

            Vector3 direction = (enemy.position - attackerTransform.position).normalized;
            float force = isExplosion ? explosionForce : hitForce;
            foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>())
            {
                body.AddForce(direction * force);
            }

            for (int i = 0; i < dropItemList.Count; i++)
            {
                InventoryType type = dropItemList[i];
                Vector3 position = transform.position + transform.right * (dropSpacing * (i + 1));
                GameObject drop = Instantiate(pickupPrefab, position, Quaternion.identity);
                // Named after its type, so each drop can be told apart in the scene.
                drop.name = "Pickup" + type;
                drop.SetActive(true);
                drop.GetComponent<InventoryItem>().SetPickDetail(InventorySystem.Instance.GetDetail(type));
            }
        }

        /// <summary>
        /// Copies the local position and rotation of each child of source onto the child of target
        /// with the same name, all the way down.
        /// </summary>
        void CopyPose(Transform source, Transform target)
        {
            for (int i = 0; i < target.childCount; i++)
            {
                Transform child = target.GetChild(i);
                for (int j = 0; j < source.childCount; j++)
                {
                    Transform sourceChild = source.GetChild(j);
                    if (sourceChild.name == child.name)
                    {
                        child.localPosition = sourceChild.localPosition;
                        child.localRotation = sourceChild.localRotation;
                        CopyPose(sourceChild, child);
                        break;
                    }
                }
            }
        }
    }
}
