// Stands in for the Facebook SDK's result interfaces (login, share, graph).
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }
}
