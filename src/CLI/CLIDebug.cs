/*
 * Abstract MonoBehaviour base for debug consoles. Each subclass supplies ExecuteJob and may
 * override the empty virtual OnDestroy for its own cleanup.
 */
using UnityEngine;

namespace CLI
{
    /// <summary>
    /// Base of the debug consoles: Execute wraps a command in a Job and runs it through the
    /// console's ExecuteJob.
    /// </summary>
    public abstract class CLIDebug : MonoBehaviour
    {
        public Result Execute(string command)
        {
            return ExecuteJob(new Job(command));
        }

        protected abstract Result ExecuteJob(Job job);

        protected virtual void OnDestroy()
        {
        }
    }
}
