/*
 * The wechat bridge for platforms other than Android and iOS. Every call does nothing, so login,
 * pay and share requests made there produce no result. The class has no access modifier, so it is
 * internal to its assembly.
 */
using UnityEngine;

namespace sdk.wechat {
    class WechatStandalone : IWechat {
        public void setContext(string appId, string partnerId) {
        }

        public void openWechatApp() {
        }

        public void sendWechatAuthReq() {
        }

        public void sendWechatPayReq(string prepayId, string timestamp, string nonceStr, string sign, string partnerId) {
        }

        public void sendText(int targetScene, string text, string title, string description) {

            }

        public void sendImg(int targetScene, string imgUrl, string title, string description) {

           }

        public void sendWebPage(int targetScene, string pageUrl, string thumbImgUrl, string title, string description) {

        }
    }
}
