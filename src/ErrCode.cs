using XLua;

/// <summary>
/// Result codes handed to callbacks by net.HttpClient and sdk.unionad.
/// </summary>
[LuaCallCSharp(GenFlag.No)]
public enum ErrCode {
    Success = 0,
    Error = 1,
    NeedLoadVideo = 2,
    LoadAdError = 3,
    PlayAdError = 4,
}
