using Newtonsoft.Json;
using sdk.openinstall;
using sdk.unionad;
using sdk.walle;
using sdk.wechat;
using UnityEngine;
using utility;
using XLua;

namespace sdk {
    /// <summary>
    /// Holds the platform SDK bridges; init must be called before the properties return anything
    /// other than null.
    /// </summary>
    public class SDKManager : Singleton<SDKManager> {
        public IWechat Wechat { get { return _wechat; } }

        public IOpenInstall OpenInstall { get { return _openinstall; } }

        public IWallE WallE { get { return _walle; } }

        public UnionManager UnionMgr { get { return _unionMgr; } }

        /// <summary>
        /// The Android bridges are always used here, whatever the platform.
        /// </summary>
        public void init() {
            locateWechat();
            locateOpeninstall();
            locateWallE();
            locateUnionManager();
        }

        private void locateWechat() {
            _wechat = new WechatAndroid("com.dorvinor.monsterwinner.wechat.WXMain");
        }

        private void locateOpeninstall() {
            _openinstall = new OpenInstallAndroid("com.dorvinor.monsterwinner.GameMainActivity");
        }

        private void locateWallE() {
            _walle = new WallEAndroid("com.dorvinor.monsterwinner.GameMainActivity");
        }

        private void locateUnionManager() {
            _unionMgr = new UnionManager();
        }

        private IWechat _wechat;
        private IOpenInstall _openinstall;
        private IWallE _walle;
        private UnionManager _unionMgr;
    }
}
