/*
 * Selects whether a data exchange form imports recorded values or exports calculation results.
 */
namespace Jaldeto.WipClient
{
    enum DataExchangeFormMode
    {
        ImportRecValues,
        ExportCalcResults
    }
}
