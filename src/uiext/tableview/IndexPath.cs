using System;
using XLua;

namespace uiext.tableview {
    /// <summary>
    /// A cell's place in a table view: its section and its index among the section's cells (not its
    /// grid row).
    /// </summary>
    [Serializable]
    [LuaCallCSharp(GenFlag.No)]
    public struct IndexPath {
        public int section;
        public int row;

        public static IndexPath ZERO() {
            return new IndexPath();
        }
    }
}
