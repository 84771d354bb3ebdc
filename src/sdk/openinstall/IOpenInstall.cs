namespace sdk.openinstall
{
    /// <summary>
    /// openinstall回掉
    /// </summary>
    public interface IOpenInstall
    {
        /// <summary>
        ///  获取上一次的安装参数操作
        /// </summary>
        void reqInstallData();

        /// <summary>
        /// 主动发起渠道归因指令
        /// </summary>
        void reportRegister();
    }
}
