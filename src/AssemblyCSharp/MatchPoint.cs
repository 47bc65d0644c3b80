/*
 * Plain value type naming a cell by column and row, plus a tag.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public struct MatchPoint {
        public int column;
        public int row;
        public string tag;
    }
}
