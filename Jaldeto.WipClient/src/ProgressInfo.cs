namespace Jaldeto.WipClient
{
	/// <summary>
	/// A status text with its progress (a fraction 0..1), as returned by WipClient.ShowStatus so that
	/// a caller can restore the status shown before.
	/// </summary>
	internal class ProgressInfo
	{
		public ProgressInfo() : this(string.Empty, 0)
		{
		}

		/// <summary>
		/// The percent value of the status bar's progress panel (0..100) is kept as a fraction,
		/// because ShowStatus(ProgressInfo) passes Progress back to ShowStatus(string, double).
		/// </summary>
		public ProgressInfo(string message, int percent)
		{
			Message = message;
			Progress = percent / 100.0;
		}

		public string Message { get; private set; }

		public double Progress { get; private set; }
	}
}
