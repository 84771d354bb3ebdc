namespace sdk.wechat
{
    /// <summary>
    /// 微信sdk回掉
    /// </summary>
    public interface IWechat
    {
        /// <summary>
        /// 初始化微信应用
        /// </summary>
        void setContext(string appId,string partnerId);

        /// <summary>
        /// 打开微信应用
        /// </summary>
        void openWechatApp();

        /// <summary>
        /// 授权登陆
        /// </summary>
        void sendWechatAuthReq();

        /// <summary>
        /// 发送微信支付请求
        /// </summary>
        void sendWechatPayReq(string prepayId, string timestamp, string nonceStr, string sign, string partnerId);

        /// <param name="targetScene"></param>
        /// <param name="text"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        void sendText(int targetScene, string text, string title, string description);

        /// <summary>
        /// 分享微信图片
        /// </summary>
        /// <param name="targetScene"></param>
        /// <param name="imgUrl"></param>
        /// <param name="title"></param>
        /// <param name="description"></param>
        void sendImg(int targetScene, string imgUrl, string title, string description);

        /// <summary>
        /// 分享微信网页
        /// </summary>
        /// <param name="targetScene"></param>
        /// <param name="pageUrl"></param>
        /// <param name="title"></param>
        /// <param name="thumbImgUrl"></param>
        /// <param name="description"></param>
        void sendWebPage(int targetScene, string pageUrl, string thumbImgUrl, string title, string description);
    }
}
