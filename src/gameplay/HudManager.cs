/*
 * Shows floating text on a HUD canvas. Each word comes from a static pool and is placed at a
 * canvas-local point; each frame it rises linearly and fades out, and when its time runs out it
 * goes back to the pool. World positions are converted through the main camera to screen space,
 * then into hudCanvas coordinates with the UI camera. Timing data is kept in a dictionary keyed by
 * the text transform's instance id, and an entry is reused when the pool hands out the same object
 * again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using utility;
using unityext;
using XLua;

namespace gameplay
{
    [LuaCallCSharp(GenFlag.No)]

    public class HudManager : MonoBehaviour
    {
        private const float FLOATING_WORD_FADE_TIME_OFFSET = 0.35f;

        private List<Text> _floatingWordList = new List<Text>();
        /// <summary>
        /// Each word's array holds elapsed time, total time, rise distance and starting y, in that
        /// order.
        /// </summary>
        private Dictionary<int, float[]> _floatingWordLifes = new Dictionary<int, float[]>();

        public Camera mainCamera;
        public Camera uiCamera;

        public RectTransform hudCanvas;

        public GameObject floatingWordPrefab;
        /// <summary>
        /// Static, so the pool outlives this component, and Start creates it only once.
        /// </summary>
        private static pool.GameObjPool _floatingWordPool;

        private void Start()
        {
            if (_floatingWordPool == null) // 防止重置关卡时此函数被调用2次
                _floatingWordPool = new pool.GameObjPool(floatingWordPrefab, 200, 50);//设置200个飘字
        }

        void Update()
        {
            var dt = Time.deltaTime;
            _floatingWordsDisplay(dt);
        }

        void _floatingWordsDisplay(float dt)
        {
            // Walks backwards so RemoveAt does not skip items.
            for (int i = _floatingWordList.Count - 1; i >= 0; --i)
            {
                Text floatingWord = _floatingWordList[i];
                RectTransform tran = (RectTransform)floatingWord.transform;
                int wordID = tran.GetInstanceID();
                // A word with no timing entry is returned to the pool at once.
                if (!_floatingWordLifes.ContainsKey(wordID))
                {
                    _floatingWordPool.put(tran.gameObject);
                    _floatingWordList.RemoveAt(i);
                    continue;
                }

                float[] floatingWordTime = _floatingWordLifes[wordID];
                float runningTime = floatingWordTime[0];
                float maxTime = floatingWordTime[1];
                float distance = floatingWordTime[2];
                float startY = floatingWordTime[3];
                float nxtTime = runningTime + dt;

                // A word ends on the update where its elapsed time reaches its total time, before
                // it is moved again.
                if (nxtTime >= maxTime)
                {
                    _floatingWordPool.put(tran.gameObject);
                    _floatingWordList.RemoveAt(i);
                    continue;
                }

                // The rise is linear: with distance 100 and time 1, after 0.5 s the word is 50
                // units above its start.
                Vector2 newPosition = new Vector2(tran.anchoredPosition.x, startY + distance / maxTime * nxtTime);
                tran.anchoredPosition = newPosition;
                Color ctmp = floatingWord.color;

                // Alpha stays 1 for the first 0.35 s, then falls to 0 at the end; with time 1, at 0.825 s it
                // is 0.175/0.65, about 0.27. A time at or below 0.35 makes the divisor zero or
                // negative, which the clamp turns to full or no opacity.
                floatingWord.color = new Color(ctmp.r, ctmp.g, ctmp.b, Mathf.Min(1, Mathf.Max(0, (maxTime - nxtTime) / (maxTime - FLOATING_WORD_FADE_TIME_OFFSET))));
                // Only the elapsed time is written back; the other fields keep the values set when
                // the word was shown.
                floatingWordTime[0] = nxtTime;
            }
        }

        Vector2 _worldToScreenPoint(Vector3 worldPos)
        {
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(mainCamera, worldPos);
            // The out argument overwrites screenPos with the point in hudCanvas local space.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(hudCanvas, screenPos, uiCamera, out screenPos);
            return screenPos;
        }

        public void showFloatingWordHud(string floatingStr, Vector2 screenPos, Color hurtColor, int fontSize, float distance=100f, float time=1f, bool localization=false)  
        {
            RectTransform wordTrans = (RectTransform)(_floatingWordPool.get()).transform;
            wordTrans.SetParent(hudCanvas);
            wordTrans.localScale = Vector3.one;
            Text wordText = wordTrans.GetComponent<Text>();

            if (localization)
                wordText.setlt(floatingStr);
            else
                wordText.text = floatingStr;
            wordText.color = hurtColor;
            wordText.fontSize = fontSize;
            // The 2D point is written to anchoredPosition3D, so z becomes 0.
            wordTrans.anchoredPosition3D = screenPos;
            _floatingWordList.Add(wordText);

            int wordID = wordTrans.GetInstanceID();
            // Pooled objects keep their instance ids, so an existing entry is reset in place
            // instead of being added again.
            if (_floatingWordLifes.ContainsKey(wordID))
            {
                float[] floatingWordTime = _floatingWordLifes[wordID];
                floatingWordTime[0] = 0;
                floatingWordTime[1] = time;
                floatingWordTime[2] = distance;
                floatingWordTime[3] = screenPos.y;
                return;
            }
            _floatingWordLifes.Add(wordID, new float[] { 0, time, distance, screenPos.y });
        }

        public void showFloatingWordHudInWorld(string floatingStr, Vector3 worldPos, Color hurtColor, int fontSize, float distance=100f, float time=1f, bool localization=false)
        {
            var screenPos = _worldToScreenPoint(worldPos);
            showFloatingWordHud(floatingStr, screenPos, hurtColor, fontSize, distance, time, localization);
        }


        public void showHurtHud(string hurtStr, Vector3 worldPos, Color hurtColor, int fontSize = 32)
        {
            showFloatingWordHudInWorld(hurtStr, worldPos, hurtColor, fontSize);
        }

        public void showDodgeHud(Vector3 worldPos, Color dodgeColor, int fontSize = 26)
        {
            // Passes a fixed key through localization instead of showing it as it is.
            showFloatingWordHudInWorld("闪避", worldPos, dodgeColor, fontSize, localization:true);
        }
        public void showShieldHud(Vector3 worldPos, Color shieldColor, int fontSize = 26)
        {
            showFloatingWordHudInWorld("抵挡", worldPos, shieldColor, fontSize, localization:true);
        }

        public void showDropItemHud(string itemStr, Vector2 screenPos, Color itemColor, int fontSize = 32)
        {
            // Drop text rises only 15 units instead of the default 100.
            showFloatingWordHud(itemStr, screenPos, itemColor, fontSize, distance:15f);
        }


        public void destroyAllFloatingWordHud()
        {
            // Returns every active word to the pool. Their timing entries stay and are reset when
            // the object is reused.
            for (int i = _floatingWordList.Count - 1; i >= 0; --i)
            {
                Text floatingWord = _floatingWordList[i];
                _floatingWordPool.put(floatingWord.gameObject);
            }

            _floatingWordList.Clear();
        }
    }
}
