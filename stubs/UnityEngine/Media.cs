// Stand-in for Unity's animation and sound: not Unity itself. There are no clips, sprites or sound device,
// so these keep only the state that the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        internal override void Reset() { bools = new Dictionary<string, bool>(bools); }

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
        // There is no state machine to take the trigger.
        public void SetTrigger(string name) { }
    }

    public class Animation : Behaviour
    {
        // There are no clips to blend.
        public void CrossFade(string animation) { }
    }

    public class AudioSource : Behaviour
    {
        // There is no sound device.
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }
}
