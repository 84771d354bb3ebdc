/*
 * Forwards each wechat call through AndroidJavaClass.CallStatic to a static method on the Java
 * class given to the constructor. Arguments are passed in the same order, and the Java method
 * names match the C# ones except for openWechatApp.
 */
using UnityEngine;
using UnityEngine.Android;

namespace sdk.wechat {
    public class WechatAndroid : IWechat {
        private AndroidJavaClass _java;

        public WechatAndroid(string fullyQualifiedClass) {
            _java = new AndroidJavaClass(fullyQualifiedClass);
        }

        public void setContext(string appId, string partnerId) {
            _java.CallStatic("setContext", appId, partnerId);
        }

        public void openWechatApp() {
            // The Java method called here is named openWXApp, not openWechatApp.
            _java.CallStatic("openWXApp");
        }

        public void sendWechatAuthReq() {
            _java.CallStatic("sendWechatAuthReq");
        }

        public void sendWechatPayReq(string prepayId, string timestamp, string nonceStr, string sign, string partnerId) {
            _java.CallStatic("sendWechatPayReq", prepayId, timestamp, nonceStr, sign, partnerId);
        }

        public void sendText(int targetScene, string text, string title, string description) {
            // targetScene is passed on unchanged as an int, as it is in sendImg and sendWebPage.
            _java.CallStatic("sendText", targetScene, text, title, description);
        }

        public void sendImg(int targetScene, string imgUrl, string title, string description) {
            _java.CallStatic("sendImg", targetScene, imgUrl, title, description);
        }

        public void sendWebPage(int targetScene, string pageUrl, string thumbImgUrl, string title, string description) {
            _java.CallStatic("sendWebPage", targetScene, pageUrl, thumbImgUrl, title, description);
        }
    }
}
