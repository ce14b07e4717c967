namespace Jaldeto.Reports
{
	/// <summary>
	/// Each value is the step length in hours. For example, Weeks = 7 × 24 = 168 and Years = 360 ×
	/// 24 = 8640.
	/// </summary>
	public enum ReportingStep
	{
		Unused = 0,
		OneHourOverlaping = 1,
		FourHours = 4,
		Days = 24,
		Weeks = 168,
		Months = 720,
		Years = 8640,
		// Names the client uses for the same steps (declared after them, so that ToString gives the names above).
		_4Hour = FourHours,
		DayProductionData285 = Days,
		MonthProductionData620 = Months,
		MaintenanceDataExcludingNonOperationalTimes3500 = FourHours
	}
}
