/*
 * Holds one animated drop item's state: its current phase, the time spent in that phase, each
 * phase's duration, the path points, and the text shown when it starts to fly. reset prepares a
 * pooled item for reuse by restoring its scale and text defaults and by clearing the timer and
 * group.
 */
using UnityEngine;

namespace gameplay
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class DropItem : MonoBehaviour
    {
        public string modelID;
        public DropItemState state;
        public float life = 0f;
        public float dropTime = 0f;
        public float stayTime = 0f;
        public float flyTime = 0f;
        public Vector2 dropSpeed;
        public Vector2 dropPos;
        public Vector2 targetPos;
        public Vector2 flyAdjustPos;

        public string hudStr;
        public Color hudColor;
        public int hudFontSize;
        public uint groupID = 0u;

        // Use this for initialization
        void Start()
        {

        }

        public void reset(float newDropTime, float newStayTime, float newFlyTime)
        {
            transform.localScale = Vector3.one;
            // A drop time of zero or less skips the Drop phase, so the item starts in Stay.
            state = newDropTime > 0 ? DropItemState.Drop : DropItemState.Stay;
            life = 0f;
            dropTime = newDropTime;
            stayTime = newStayTime;
            flyTime = newFlyTime;
            hudStr = "";
            hudColor = Color.white;
            hudFontSize = 32;
            groupID = 0u;
        }
    }

}
