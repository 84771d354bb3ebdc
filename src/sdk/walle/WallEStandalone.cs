/*
 * Returns fixed channel values on platforms other than Android and iOS: channel id "0", and empty
 * extra info for every key.
 */
namespace sdk.walle {
    public class WallEStandalone : IWallE {

        public string getChannelId() {
            return "0";
        }

        public string getChannelExtraInfo() {
            return "";
        }

        public string getChannelExtraInfoByKey(string key) {
            return "";
        }

    }
}
