/*
 * Plain value type bundling message text, delay, color, frame count and callback name.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public struct GuiMessage {
        public string message;
        public float delay;
        public Color color;
        public int frames;
        public string callback;
    }
}
