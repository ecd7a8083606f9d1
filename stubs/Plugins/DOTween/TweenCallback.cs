// Stands in for DOTween's TweenCallback (the OnStart/OnUpdate/OnComplete/... callbacks).
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
