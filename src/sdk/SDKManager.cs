/*
 * Holds one bridge each for the wechat, OpenInstall and WallE interfaces, plus a UnionManager,
 * chosen by Application.platform when init runs. Android bridges wrap a named Java class, iOS
 * bridges call native functions, and other platforms get standalone ones. All four properties
 * return null until init has been called.
 */
using Newtonsoft.Json;
using sdk.openinstall;
using sdk.unionad;
using sdk.walle;
using sdk.wechat;
using UnityEngine;
using utility;
using XLua;

namespace sdk {
    public class SDKManager : Singleton<SDKManager> {
        public IWechat Wechat { get { return _wechat; } }

        public IOpenInstall OpenInstall { get { return _openinstall; } }

        public IWallE WallE { get { return _walle; } }

        public UnionManager UnionMgr { get { return _unionMgr; } }

        /// <summary>
        /// Each bridge is the one for the platform the game runs on: Android, iOS, or the standalone
        /// one elsewhere, the editor included.
        /// </summary>
        public void init() {
            // Calling init again replaces every bridge with a new instance.
            locateWechat();
            locateOpeninstall();
            locateWallE();
            locateUnionManager();
        }

        private void locateWechat() {
            if (Application.platform == RuntimePlatform.Android) {
                // Android bridges call static methods on the Java class named here.
                _wechat = new WechatAndroid("com.dorvinor.monsterwinner.wechat.WXMain");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _wechat = new WechatiOS();
            } else {
                _wechat = new WechatStandalone();
            }
        }

        private void locateOpeninstall() {
            if (Application.platform == RuntimePlatform.Android) {
                // On Android, OpenInstall and WallE use the same Java class.
                _openinstall = new OpenInstallAndroid("com.dorvinor.monsterwinner.GameMainActivity");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _openinstall = new OpenInstalliOS();
            } else {
                _openinstall = new OpenInstallStandalone();
            }
        }

        private void locateWallE() {
            if (Application.platform == RuntimePlatform.Android) {
                _walle = new WallEAndroid("com.dorvinor.monsterwinner.GameMainActivity");
            } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                _walle = new WallEiOS();
            } else {
                _walle = new WallEStandalone();
            }
        }

        private void locateUnionManager() {
            // Created on every platform, unlike the other three bridges.
            _unionMgr = new UnionManager();
        }

        private IWechat _wechat;
        private IOpenInstall _openinstall;
        private IWallE _walle;
        private UnionManager _unionMgr;
    }
}
