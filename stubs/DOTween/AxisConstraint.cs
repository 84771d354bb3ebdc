// Stand-in for DOTween's AxisConstraint (DOTween can't be had here): written from the callers in src/.
namespace DG.Tweening
{
    public enum AxisConstraint
    {
        None,
        X,
        Y,
        Z,
        W,
    }
}
