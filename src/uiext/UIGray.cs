/*
 * Toggling gray sets every Image below, inactive ones included, through setGray. Graying also
 * saves each Text's colour and replaces it with its grey level; un-graying writes the saved
 * colours back and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using unityext;

namespace uiext {
    /// <summary>
    /// Grays a button: every Image under it through its UIImageGray, every Text by turning its
    /// colour into its grey level (alpha kept); un-graying restores both.
    /// </summary>
    public class UIGray : MonoBehaviour {
        private bool _gray;
        private readonly List<KeyValuePair<Text, Color>> _textColors = new List<KeyValuePair<Text, Color>>();

        public bool gray {
            get { return _gray; }
            set {
                // Setting the same value again does nothing, so saved colours are never
                // overwritten with their grey copies.
                if (_gray == value) {
                    return;
                }
                _gray = value;
                foreach (var image in GetComponentsInChildren<Image>(true)) {
                    image.setGray(value);
                }
                if (value) {
                    foreach (var text in GetComponentsInChildren<Text>(true)) {
                        var c = text.color;
                        // Weighted luminance: pure red (1, 0, 0) gives 0.299, pure green 0.587.
                        float level = 0.299f * c.r + 0.587f * c.g + 0.114f * c.b;
                        _textColors.Add(new KeyValuePair<Text, Color>(text, c));
                        text.color = new Color(level, level, level, c.a);
                    }
                } else {
                    foreach (var pair in _textColors) {
                        // Texts destroyed while gray test equal to null and are skipped.
                        if (pair.Key != null) {
                            pair.Key.color = pair.Value;
                        }
                    }
                    _textColors.Clear();
                }
            }
        }
    }
}
