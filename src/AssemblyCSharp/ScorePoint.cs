/*
 * Plain value type holding a score with float position, seconds and color.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public struct ScorePoint {
        public int score;
        public float x;
        public float y;
        public float seconds;
        public Color color;
    }
}
