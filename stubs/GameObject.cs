// Stand-in for the Unity engine's GameObject (UnityEngine.GameObject). Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isPrefab;
        internal bool persistent;
        private string tagValue = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            AttachComponent(new Transform());
            EnginePlayer.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public string tag
        {
            get { return tagValue; }
            // Any string is accepted as a tag here, while Unity throws when the tag is not defined
            // in its tag list.
            set { tagValue = value; }
        }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || isPrefab || !activeSelfFlag) return false;
                Transform parent = transform.parentTransform;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        // The old Unity 3 property: reads activeInHierarchy, writes SetActive.
        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Lifecycle.Refresh(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject go in Hierarchy()) go.activeSelfFlag = state;
            Lifecycle.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AttachComponent((Component)System.Activator.CreateInstance(typeof(T), true));
            Lifecycle.RefreshComponent(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c is T) return (T)(object)c;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c is T) found.Add((T)(object)c);
            }
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EnginePlayer.objects)
            {
                // Only an exact name match is found here, whereas Unity's GameObject.Find also
                // accepts a slash-separated path through parents and children.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in EnginePlayer.objects)
            {
                // An undefined tag simply gives null here, while Unity throws for a tag that is
                // not defined.
                if (go.tagValue == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        // Adds a component without any lifecycle call.
        internal Component AttachComponent(Component component)
        {
            component.owner = this;
            component.order = EnginePlayer.NextOrder();
            components.Add(component);
            if (!isPrefab) EnginePlayer.components.Add(component);
            return component;
        }

        // This object and all its descendants, parents before children.
        internal List<GameObject> Hierarchy()
        {
            List<GameObject> result = new List<GameObject>();
            Collect(this, result);
            return result;
        }

        private static void Collect(GameObject go, List<GameObject> result)
        {
            result.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, result);
        }
    }
}
