/*
 * Reads the channel id and extra channel info by calling static Java methods of the same names on
 * the class given to the constructor, and returns their strings. getChannelExtraInfoByKey passes
 * the key through unchanged.
 */
using UnityEngine;

namespace sdk.walle {
    public class WallEAndroid : IWallE {

        private AndroidJavaClass _java;

        public WallEAndroid(string fullyQualifiedClass) {
            _java = new AndroidJavaClass(fullyQualifiedClass);
        }

        public string getChannelId() {
            return _java.CallStatic<string>("getChannelId");
        }

        public string getChannelExtraInfo() {
            return _java.CallStatic<string>("getChannelExtraInfo");
        }

        public string getChannelExtraInfoByKey(string key) {
            return _java.CallStatic<string>("getChannelExtraInfoByKey", key);
        }
    }
}
