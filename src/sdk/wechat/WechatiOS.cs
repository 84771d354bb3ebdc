/*
 * Forwards each wechat call to a native function linked into the iOS player. Each extern is bound
 * with DllImport to the "__Internal" library, which resolves symbols in the app binary itself,
 * under the given EntryPoint name. String arguments are marshalled by the default rules, and int
 * arguments are passed as they are. The public methods only forward, so the argument order must
 * match the native signatures exactly.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace sdk.wechat {
    public class WechatiOS : IWechat {

        [DllImport("__Internal", EntryPoint ="nativeSetContext")]
        extern private static void nativeSetContext(string appId, string partnerId);

        /// <summary>
        /// The native symbol is nativeOpenWXApp, and openWechatApp below calls it.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "nativeOpenWXApp")]
        extern private static void nativeOpenWXApp();

        [DllImport("__Internal", EntryPoint = "nativeSendWechatAuthReq")]
        extern private static void nativeSendWechatAuthReq();

        /// <summary>
        /// Arguments go in the order prepayId, timestamp, nonceStr, sign, partnerId; the timestamp
        /// is passed as a string, not a number.
        /// </summary>
        [DllImport("__Internal", EntryPoint = "nativeSendWechatPayReq")]
        extern private static void nativeSendWechatPayReq(string prepayId, string timestamp, string nonceStr, string sign, string partnerId);

        [DllImport("__Internal", EntryPoint = "nativeSendText")]
        extern private static void nativeSendText(int targetScene, string text, string title, string description);

        [DllImport("__Internal", EntryPoint = "nativeSendImg")]
        extern private static void nativeSendImg(int targetScene, string imgUrl, string title, string description);

        [DllImport("__Internal", EntryPoint = "nativeSendWebPage")]
        extern private static void nativeSendWebPage(int targetScene, string pageUrl, string thumbImgUrl, string title, string description);

        public void setContext(string appId, string partnerId) {
            nativeSetContext(appId, partnerId);
        }

        public void openWechatApp() {
            nativeOpenWXApp();
        }

        public void sendWechatAuthReq() {
            nativeSendWechatAuthReq();
        }

        public void sendWechatPayReq(string prepayId, string timestamp, string nonceStr, string sign, string partnerId) {
            nativeSendWechatPayReq(prepayId, timestamp, nonceStr, sign, partnerId);
        }

        public void sendText(int targetScene, string text, string title, string description) {
            nativeSendText(targetScene, text, title, description);
        }

        public void sendImg(int targetScene, string imgUrl, string title, string description) {
            nativeSendImg(targetScene, imgUrl, title, description);
        }

        public void sendWebPage(int targetScene, string pageUrl, string thumbImgUrl, string title, string description) {
            nativeSendWebPage(targetScene, pageUrl, thumbImgUrl, title, description);
        }
    }
}
