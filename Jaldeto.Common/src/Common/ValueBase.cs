namespace Jaldeto.Common
{
    /// <summary>
    /// Aggregation level of recorded values ("Verdichtungsstufe"). The raw values, one per recording
    /// interval, go by several names: Pbase (database) = Tick (data file) = None = Specified =
    /// Average, so both data sources accept them. Tday, Tmonth and Tyear are the daily, monthly and
    /// yearly averages of the database.
    /// </summary>
    public enum ValueBase
    {
        Pbase = 0,
        Tick = Pbase,
        None = Pbase,
        Specified = Pbase,
        Average = Pbase,
        Tday = 1,
        Tmonth = 2,
        Tyear = 3
    }
}
