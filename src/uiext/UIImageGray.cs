using UnityEngine;
using UnityEngine.UI;
using pool;

namespace uiext {
    /// <summary>
    /// Grays the Image on its object by giving it a gray material from the MaterialPool; un-graying
    /// returns that material to the pool and gives the image back the material it had.
    /// </summary>
    public class UIImageGray : MonoBehaviour {
        public const string GRAY_SHADER = "UI/Gray";

        private bool _gray;
        private Material _grayMaterial;
        private Material _originalMaterial;

        public bool gray {
            get { return _gray; }
            set {
                if (_gray == value) {
                    return;
                }
                _gray = value;
                var image = GetComponent<Image>();
                if (value) {
                    _originalMaterial = image.material;
                    _grayMaterial = MaterialPool.getInstance().get(GRAY_SHADER);
                    image.material = _grayMaterial;
                } else {
                    image.material = _originalMaterial;
                    MaterialPool.getInstance().put(GRAY_SHADER, _grayMaterial);
                    _originalMaterial = null;
                    _grayMaterial = null;
                }
            }
        }
    }
}
