using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace uiext {
    /// <summary>
    /// Shows a placeholder in the Image on its object, then a sprite loaded in the background by a
    /// coroutine of this component. A new request stops the pending one, so the last one wins.
    /// </summary>
    public class UIImageAsync : MonoBehaviour {
        /// <summary>
        /// The sprite named spritePath in the SpriteAtlas loaded from Resources at atlasPath; the
        /// placeholder stays when either is missing.
        /// </summary>
        public void setSpriteAsync(Sprite placeholder, string spritePath, string atlasPath) {
            _start(placeholder, _loadFromAtlas(spritePath, atlasPath));
        }

        /// <summary>
        /// A sprite of the whole image downloaded from url; the placeholder stays when the download
        /// or the image fails.
        /// </summary>
        public void setSpriteAsyncFromURL(Sprite placeholder, string url) {
            _start(placeholder, _loadFromURL(url));
        }

        private void _start(Sprite placeholder, IEnumerator load) {
            StopAllCoroutines();
            GetComponent<Image>().sprite = placeholder;
            StartCoroutine(load);
        }

        private IEnumerator _loadFromAtlas(string spritePath, string atlasPath) {
            ResourceRequest request = Resources.LoadAsync(atlasPath, typeof(SpriteAtlas));
            yield return request;
            var atlas = request.asset as SpriteAtlas;
            Sprite sprite = atlas == null ? null : atlas.GetSprite(spritePath);
            if (sprite == null) {
                Debug.LogWarning("[UIImageAsync] : No sprite " + spritePath + " in atlas " + atlasPath);
                yield break;
            }
            GetComponent<Image>().sprite = sprite;
        }

        private IEnumerator _loadFromURL(string url) {
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError) {
                Debug.LogWarning("[UIImageAsync] : Download of " + url + " failed: " + request.error);
                yield break;
            }
            var texture = new Texture2D(2, 2);
            if (!texture.LoadImage(request.downloadHandler.data)) {
                Debug.LogWarning("[UIImageAsync] : " + url + " is not an image");
                yield break;
            }
            GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
