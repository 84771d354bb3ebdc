/*
 * Reward video result codes: zero is success and negatives are failures.
 */
using UnityEngine;


namespace sdk.unionad
{
    internal enum ERewardVideoErrCode
    {
        SUCCESS     = 0,            //成功
        
        INVALID     = -1,           //adSlotID不可用
        LOAD_ERROR  = -2,           //加载失败
        PLAY_ERROR  = -3,           //播放失败
    }
}
