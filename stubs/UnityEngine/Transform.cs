// Stand-in for Unity's Transform: local pose, parents and ordered children, world values through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        [System.NonSerialized] internal Transform parentTransform;
        [System.NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point) => position + rotation * Vector3.Scale(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Transform parent => parentTransform;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world pose unless told otherwise.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentTransform) return;
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            Engine.ChangeHierarchy(gameObject, () =>
            {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = newParent;
                if (newParent != null) newParent.children.Add(this);
            });
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
        }

        internal List<Transform> Siblings => parentTransform != null ? parentTransform.children : null;

        public void SetAsFirstSibling()
        {
            List<Transform> list = Siblings;
            // A transform without a parent has no sibling list in this stub, so reordering it does
            // nothing, whereas Unity reorders the scene's root objects.
            if (list == null) return;
            list.Remove(this);
            list.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = Siblings;
            if (list == null) return;
            list.Remove(this);
            list.Add(this);
        }

        /// <summary>
        /// Gives 0 for a transform without a parent in this stub, whereas Unity gives its index
        /// among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => Siblings == null ? 0 : Siblings.IndexOf(this);

        /// <summary>
        /// relativeTo is ignored in this stub, so the turn is always about the local axes, whereas
        /// Unity's Space.World turns about the world axes.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => localRot = localRot * Quaternion.Euler(eulers);

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction);
        }

        internal bool IsPartOf(Transform root)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == (object)root) return true;
            return false;
        }

        internal void CopyLocal(Transform other)
        {
            localPos = other.localPos;
            localRot = other.localRot;
            localScl = other.localScl;
        }
    }
}
