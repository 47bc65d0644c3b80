/*
 * Plain value type pairing an event name with a float delay.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public struct GameEvent {
        public string name;
        public float delay;
    }
}
