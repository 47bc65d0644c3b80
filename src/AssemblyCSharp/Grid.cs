/*
 * Plain value type holding an integer x and y pair.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public struct Grid {
        public int x;
        public int y;
    }
}
