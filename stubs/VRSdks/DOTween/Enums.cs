// Stand-in for DOTween's option enums: the path shapes, path mode, loop type and ease the scripts
// pass to a path tween.
namespace DG.Tweening
{
    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Full3D
    }

    public enum LoopType
    {
        Yoyo
    }

    public enum Ease
    {
        Linear
    }
}
