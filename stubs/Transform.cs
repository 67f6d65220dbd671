// Stand-in for the Unity engine's Transform (UnityEngine.Transform): the object hierarchy and its position, rotation and scale.
// Not the engine: just enough for the game's scripts to run here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPos = Vector3.zero;
        private Quaternion localRot = Quaternion.identity;
        private Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(parentTransform, null) ? localPos : parentTransform.ToWorld(localPos); }
            set { localPos = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(parentTransform, null) ? localRot : parentTransform.rotation * localRot; }
            set { localRot = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        /// <summary>
        /// This is internal here, while Unity makes lossyScale public. It is only the per-axis
        /// product of the local scales up the chain and takes no account of rotation.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return ReferenceEquals(parentTransform, null) ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world position, rotation and (as far as it can) scale.
        public Transform parent
        {
            get { return parentTransform; }
            set { SetParentKeepingWorld(Object.IsAlive(value) ? value : null); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        // A child by name, or a path of names separated by '/'.
        public Transform FindChild(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = ReferenceEquals(parentTransform, null) ? position : parentTransform.InverseTransformPoint(position);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction == Vector3.zero) return;
            rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        // Rotates about the object's own axes.
        public void Rotate(Vector3 eulers)
        {
            localRot = localRot * Quaternion.Euler(eulers);
        }

        internal Vector3 ToWorld(Vector3 local)
        {
            Vector3 p = localRot * Vector3.Scale(localScl, local) + localPos;
            return ReferenceEquals(parentTransform, null) ? p : parentTransform.ToWorld(p);
        }

        // Reparents without keeping anything (used while cloning).
        internal void AttachTo(Transform newParent)
        {
            if (!ReferenceEquals(parentTransform, null)) parentTransform.children.RemoveAll(child => ReferenceEquals(child, this));
            parentTransform = newParent;
            if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
        }

        private void SetParentKeepingWorld(Transform newParent)
        {
            if (ReferenceEquals(newParent, parentTransform)) return;
            for (Transform t = newParent; !ReferenceEquals(t, null); t = t.parentTransform)
            {
                if (ReferenceEquals(t, this))
                {
                    Debug.LogError("Cannot make " + name + " a child of its own descendant");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            AttachTo(newParent);
            position = worldPosition;
            rotation = worldRotation;
            if (!ReferenceEquals(newParent, null))
            {
                Vector3 parentScale = newParent.lossyScale;
                localScl = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            else
            {
                localScl = worldScale;
            }
            if (wasActive != gameObject.activeInHierarchy) Lifecycle.Refresh(gameObject);
        }

        private static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }
    }
}
