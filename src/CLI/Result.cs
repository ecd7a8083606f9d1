namespace CLI
{
    /// <summary>
    /// The outcome of a console job: its output, or the error that stopped it.
    /// </summary>
    public class Result
    {
        public readonly bool IsSuccess;
        public readonly string Text;

        private Result(bool isSuccess, string text)
        {
            IsSuccess = isSuccess;
            Text = text;
        }

        public static Result Success(string output)
        {
            return new Result(true, output);
        }

        public static Result Error(string message)
        {
            return new Result(false, message);
        }
    }
}
