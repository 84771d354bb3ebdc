/*
 * Serializable effect path plus the Transform used as its bind point.
 */
using System;
using UnityEngine;

namespace gameplay.modeleffect
{
    [Serializable]
    public struct EffectInfo
    {
        public string effectPath;
        public Transform bindPoint;
    }
}
