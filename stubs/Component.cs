// Stand-in for the Unity engine's components (UnityEngine.Component, UnityEngine.Behaviour). Not the engine: just enough for the game's scripts to run here.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal long order;
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        internal override string GetName() { return owner.name; }
        internal override void SetName(string value) { owner.name = value; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        // Whether the component counts as enabled, apart from its object's active state.
        internal virtual bool IsEnabled { get { return true; } }

        // Called when the component stops being active and enabled.
        internal virtual void EngineDisabled() { }

        // Called on a fresh clone after its fields were copied from the original.
        internal virtual void AfterClone() { }
    }

    public class Behaviour : Component
    {
        private bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Lifecycle.RefreshComponent(this);
            }
        }

        internal override bool IsEnabled { get { return enabledFlag; } }
    }
}
