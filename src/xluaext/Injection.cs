/*
 * Serializable pairing of a variable name with a GameObject value.
 */
using System;
using UnityEngine;
using XLua;

namespace xluaext
{
    [Serializable]
    public struct Injection
    {
        public string variable;
        public GameObject value;
    }
}
