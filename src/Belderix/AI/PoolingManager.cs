using System.Collections.Generic;
using UnityEngine;

namespace Belderix.AI
{
    public enum PoolObjectType
    {
        EnemyRagdoll
    }

    /// <summary>
    /// Keeps the objects it has made, and hands out an inactive one again before making another
    /// from its type's prefab.
    /// </summary>
    public class PoolingManager : MonoBehaviour
    {
        [System.Serializable]
        public class PoolItem
        {
            public PoolObjectType type;
            public GameObject prefab;
        }

        class PooledObject
        {
            public PoolObjectType type;
            public GameObject gameObject;
        }

        public static PoolingManager Instance;

        [SerializeField]
        private List<PoolItem> poolItems;

        private List<PooledObject> pooledObjects = new List<PooledObject>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Returns an inactive object of that type placed at position and rotation; the caller
        /// activates it. Null when no prefab is listed for the type.
        /// </summary>
        public GameObject getPoolGameObject(PoolObjectType type, Vector3 position, Quaternion rotation)
        {
            foreach (PooledObject pooled in pooledObjects)
            {
                if (pooled.type == type && pooled.gameObject && !pooled.gameObject.activeSelf)
                {
                    pooled.gameObject.transform.position = position;
                    pooled.gameObject.transform.rotation = rotation;
                    return pooled.gameObject;
                }
            }

            foreach (PoolItem item in poolItems)
            {
                if (item.type == type)
                {
                    GameObject made = Instantiate(item.prefab, position, rotation);
                    made.SetActive(false);
                    pooledObjects.Add(new PooledObject { type = type, gameObject = made });
                    return made;
                }
            }

            return null;
        }
    }
}
