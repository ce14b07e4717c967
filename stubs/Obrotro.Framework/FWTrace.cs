// Stand-in for FWTrace of Obrotro.Framework (the maker's framework, not available): levelled trace
// output through System.Diagnostics.Trace, filtered by DefaultTraceLevel.
using System;
using System.Diagnostics;

namespace Obrotro.Framework
{
	public static class FWTrace
	{
		public static TraceLevel DefaultTraceLevel { get; set; } = TraceLevel.Warning;

		public static void TraceError(string message) { Write(TraceLevel.Error, message); }
		public static void TraceError(string format, params object[] args) { Write(TraceLevel.Error, string.Format(format, args)); }
		public static void TraceWarning(string message) { Write(TraceLevel.Warning, message); }
		public static void TraceWarning(string format, params object[] args) { Write(TraceLevel.Warning, string.Format(format, args)); }
		public static void TraceInfo(string message) { Write(TraceLevel.Info, message); }
		public static void TraceVerbose(string message) { Write(TraceLevel.Verbose, message); }
		public static void TraceException(Exception ex) { Write(TraceLevel.Error, ex.ToString()); }
		public static void TraceException(Exception ex, string message) { Write(TraceLevel.Error, message + Environment.NewLine + ex); }

		private static void Write(TraceLevel level, string message)
		{
			if (level <= DefaultTraceLevel)
				Trace.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + message, level.ToString());
		}
	}
}
