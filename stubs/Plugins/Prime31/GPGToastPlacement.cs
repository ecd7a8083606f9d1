// Stands in for Prime31's GPGToastPlacement (where Play Game Services shows its toasts).
namespace Prime31
{
    public enum GPGToastPlacement
    {
        Top
    }
}
