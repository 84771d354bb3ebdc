/*
 * Reward video result callback: overall err plus the ad's own error code and message.
 */
using Newtonsoft.Json;


namespace sdk.unionad
{
    public delegate void onRewardVideoResult(int err, int adErrCode, string adErrMsg);
}
