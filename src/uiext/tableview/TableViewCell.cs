/*
 * A component that only stores a cell's index path, starting at IndexPath.ZERO(), and its
 * identifier.
 */
using System;
using UnityEngine;
using XLua;

namespace uiext.tableview {
    [LuaCallCSharp(GenFlag.No)]
    public class TableViewCell : MonoBehaviour {
        public IndexPath indexPath = IndexPath.ZERO();
        public String identifier = "";
        void Start() {

        }
    }
}
