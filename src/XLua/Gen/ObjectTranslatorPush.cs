using System;

namespace XLua
{
    /// <summary>
    /// Generated part: the typed pushes the enum wraps call. Each value is one cached userdata,
    /// so the same value compares equal in Lua.
    /// </summary>
    public partial class ObjectTranslator
    {
        public void PushDGTweeningAxisConstraint(IntPtr L, DG.Tweening.AxisConstraint val)
        {
            pushObject(L, val);
        }

        public void PushgameplayDropItemState(IntPtr L, gameplay.DropItemState val)
        {
            pushObject(L, val);
        }

        public void PushgameplayZombiePartPointType(IntPtr L, gameplay.ZombiePartPointType val)
        {
            pushObject(L, val);
        }

        public void PushuiexttableviewTableViewAdornmentType(IntPtr L, uiext.tableview.TableViewAdornmentType val)
        {
            pushObject(L, val);
        }

        public void PushuiexttableviewTableViewDirection(IntPtr L, uiext.tableview.TableViewDirection val)
        {
            pushObject(L, val);
        }

        public void PushuiexttableviewTableViewGridLayoutType(IntPtr L, uiext.tableview.TableViewGridLayoutType val)
        {
            pushObject(L, val);
        }

        public void PushuiexttableviewTableViewScrollPosition(IntPtr L, uiext.tableview.TableViewScrollPosition val)
        {
            pushObject(L, val);
        }
    }
}
