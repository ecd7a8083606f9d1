// Stands in for DOTween's DOGetter and DOSetter delegates (how DOTween.To reads and writes a value).
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
