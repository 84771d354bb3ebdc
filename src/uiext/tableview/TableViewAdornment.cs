/*
 * A component that only stores an adornment's type, identifier and section.
 */
using System;
using UnityEngine;
using XLua;

namespace uiext.tableview {
    [LuaCallCSharp(GenFlag.No)]
    public class TableViewAdornment : MonoBehaviour {

        public TableViewAdornmentType type;
        public String identifier = "";
        public uint section;
        void Start() {

        }
    }
}
