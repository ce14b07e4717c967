using System;

namespace Jaldeto.Common
{
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs e);

    /// <summary>
    /// Progress of a long operation: a message and the done share from 0 to 1. A handler sets
    /// Cancel to ask the operation to stop.
    /// </summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(string message, float progress)
        {
            this.Message = message;
            this.Progress = progress;
        }

        public string Message { get; private set; }

        public float Progress { get; private set; }

        public bool Cancel { get; set; }
    }
}
