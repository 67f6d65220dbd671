// Stand-in for the Unity engine's legacy animation (UnityEngine.Animation, AnimationState). Nothing moves; it keeps
// the clip being played and each clip's speed. Not the engine: just enough for the game's scripts to run here.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationState
    {
        internal AnimationState() { }

        // Clips have no recorded length here; each counts as one second long.
        public float length { get { return 1f; } }

        public float speed { get; set; } = 1f;
    }

    public sealed class Animation : Behaviour
    {
        private Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // The clip most recently cross-faded to.
        internal string playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
                return state;
            }
        }

        public void CrossFade(string animation)
        {
            playing = animation;
        }

        internal override void AfterClone()
        {
            Dictionary<string, AnimationState> copied = new Dictionary<string, AnimationState>();
            foreach (KeyValuePair<string, AnimationState> pair in states) copied[pair.Key] = new AnimationState { speed = pair.Value.speed };
            states = copied;
        }
    }
}
