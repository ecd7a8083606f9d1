namespace CLI
{
    /// <summary>
    /// One command for a debug console: the text to run.
    /// </summary>
    public class Job
    {
        public readonly string Data;

        public Job(string data)
        {
            Data = data;
        }
    }
}
