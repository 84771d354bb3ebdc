using XLua;

namespace gameplay
{
    public delegate void OnPlay(EffectData effectData);
    /// <summary>
    /// Destroy identifies the effect by a uint ID, not by the EffectData passed on play.
    /// </summary>
    public delegate void OnDestroy(uint effectID);
}
