namespace Jaldeto.Reports
{
	/// <summary>
	/// Each value is the step length in hours. For example, Weeks = 7 × 24 = 168 and Years = 360 ×
	/// 24 = 8640.
	/// </summary>
	public enum ReportingStep
	{
		OneHourOverlaping = 1,
		FourHours = 4,
		Days = 24,
		Weeks = 168,
		Months = 720,
		Years = 8640
	}
}
