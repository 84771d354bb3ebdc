using UnityEngine;


namespace sdk.walle {
    /// <summary>
    /// 渠道sdk回掉
    /// </summary>
    public interface IWallE
    {

        /// <summary>
        /// 获取渠道id
        /// </summary>
        string getChannelId();

        /// <summary>
        /// 获取渠道额外信息
        /// </summary>
        string getChannelExtraInfo();

        /// <summary>
        /// 根据key获得渠道额外信息
        /// </summary>
        string getChannelExtraInfoByKey(string key);

    }
}
