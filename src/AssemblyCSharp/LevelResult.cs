/*
 * Plain value type recording a level's number, score, stars and seconds.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public struct LevelResult {
        public int levelNumber;
        public int score;
        public int stars;
        public int seconds;
    }
}
