// Stand-in for the Unity engine's object model (UnityEngine.Object). Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool isDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return objectName; }
        internal virtual void SetName(string value) { objectName = value ?? ""; }

        // A destroyed object compares equal to null, as in Unity.
        internal static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.isDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xAlive = IsAlive(x), yAlive = IsAlive(y);
            if (!xAlive || !yAlive) return !xAlive && !yAlive;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public override bool Equals(object other)
        {
            if (other is Object) return this == (Object)other;
            return other == null && !IsAlive(this);
        }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        // Clones the whole hierarchy of a GameObject or of a component's GameObject.
        public static Object Instantiate(Object original)
        {
            return Cloning.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloning.Instantiate(original, position, rotation);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (IsAlive(obj)) EnginePlayer.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            Transform t = go.transform;
            while (!ReferenceEquals(t.parentTransform, null)) t = t.parentTransform;
            t.gameObject.persistent = true;
        }
    }
}
