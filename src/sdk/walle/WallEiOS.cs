/*
 * Returns fixed channel values on iOS: channel id "iOS", and empty extra info for every key.
 */
namespace sdk.walle {
    public class WallEiOS : IWallE {
        public string getChannelId() {
            return "iOS";
        }

        public string getChannelExtraInfo() {
            return "";
        }

        public string getChannelExtraInfoByKey(string key) {
            return "";
        }
    }
}
