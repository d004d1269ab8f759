// Stand-in for Unity's legacy Animation and the Animator (the engine isn't here): nothing animates;
// Animation plays the clip last started for its state's length, Animator keeps its parameters.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; set; }
        public float length { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        string current;
        float end;
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool Play(string animation) { current = animation; end = Time.time + this[animation].length; return true; }
        public void CrossFade(string animation) { if (!IsPlaying(animation)) Play(animation); }   // a playing clip isn't restarted
        public bool IsPlaying(string name) => name == current && Time.time < end;
        internal override void OnCloned(Component original)
        {
            var copy = new Dictionary<string, AnimationState>();
            foreach (var kv in states) copy[kv.Key] = new AnimationState { name = kv.Value.name, length = kv.Value.length };
            states = copy;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { bools[name] = true; }   // stays set: no state machine consumes it
        internal override void OnCloned(Component original)
        {
            floats = new Dictionary<string, float>(floats);
            bools = new Dictionary<string, bool>(bools);
        }
    }
}
