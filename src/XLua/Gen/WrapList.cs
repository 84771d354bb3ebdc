/*
 * Maps each listed type to the static __Register method of its generated wrap class, each called
 * with a Lua state pointer. Lookup is by exact Type, so a type missing from the table has no
 * registrar. Seven entries are the enums that ObjectTranslator has typed pushes for; the rest are
 * the particle setting and the SDK, OpenInstall and UnionAd classes.
 */
using System;
using System.Collections.Generic;
using XLua.CSObjectWrap;

namespace XLua
{
    /// <summary>
    /// Generated part: the wrap that registers each type for Lua. A wrap runs the first time Lua
    /// names its type under CS or the translator pushes an object of it.
    /// </summary>
    public static class WrapList
    {
        /// <summary>
        /// readonly fixes only the reference, so entries can still be added or removed at run time;
        /// a duplicate key in this initializer would throw when the class is first used.
        /// </summary>
        public static readonly Dictionary<Type, Action<IntPtr>> wraps = new Dictionary<Type, Action<IntPtr>>
        {
            { typeof(DG.Tweening.AxisConstraint), DGTweeningAxisConstraintWrap.__Register },
            { typeof(gameplay.DropItemState), gameplayDropItemStateWrap.__Register },
            { typeof(gameplay.ZombiePartPointType), gameplayZombiePartPointTypeWrap.__Register },
            { typeof(uiext.tableview.TableViewAdornmentType), uiexttableviewTableViewAdornmentTypeWrap.__Register },
            { typeof(uiext.tableview.TableViewDirection), uiexttableviewTableViewDirectionWrap.__Register },
            { typeof(uiext.tableview.TableViewGridLayoutType), uiexttableviewTableViewGridLayoutTypeWrap.__Register },
            { typeof(uiext.tableview.TableViewScrollPosition), uiexttableviewTableViewScrollPositionWrap.__Register },
            { typeof(ptclext.ParticlePlaySetting), ptclextParticlePlaySettingWrap.__Register },
            { typeof(sdk.SDKManager), sdkSDKManagerWrap.__Register },
            { typeof(sdk.openinstall.OpenInstallAndroid), sdkopeninstallOpenInstallAndroidWrap.__Register },
            { typeof(sdk.openinstall.OpenInstallStandalone), sdkopeninstallOpenInstallStandaloneWrap.__Register },
            { typeof(sdk.openinstall.OpenInstalliOS), sdkopeninstallOpenInstalliOSWrap.__Register },
            { typeof(sdk.unionad.UnionManager), sdkunionadUnionManagerWrap.__Register },
            { typeof(sdk.unionad.UnionRewardVideo), sdkunionadUnionRewardVideoWrap.__Register },
        };
    }
}
