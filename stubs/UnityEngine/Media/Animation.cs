// Stand-in for the engine's legacy Animation and AnimationState: no clip is sampled; each named
// state holds the speed and time the scripts give it. The scene's clips aren't here, so a state is
// made the first time its name is asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState(name);
                    states[name] = state;
                }
                return state;
            }
        }
    }

    public class AnimationState
    {
        internal AnimationState(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }

        public float speed { get; set; } = 1f;

        public float time { get; set; }
    }
}
