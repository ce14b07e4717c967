/*
 * Contract for calculation export modules. Init takes the plant document and an export definition
 * row, Export runs over a date range and returns a CalcExportResult, and Progress raises progress
 * events. The remaining members describe the destination and whether a configuration dialog or
 * destination file selection is offered.
 */
using System;
using System.ComponentModel;
using Jaldeto.Classes.Propertygrid;
using Jaldeto.Common;
using Jaldeto.Facade.Calculation;
using static Jaldeto.Common.PlantData;

using Jaldeto.DAL.Modules;
using Obrotro.Framework;

namespace Jaldeto.Facade.ImportExport
{
    #region --- ICalcExport interface ---

    public interface ICalcExport
    {
        event ProgressEventHandler Progress;
        string Name { get; }
        string Description { get; }
        bool Init(PlantDocument doc, Jaldeto.Common.PlantData.ExportDefinitionRow exportDefRow);
        string DataDestination { get; set; }
        bool HasConfigDialog { get; }
        bool CanSelectDataDestinationFile { get; }
        string DataSourceExtensions { get; }
        CalcExportResult Export(DateTime firstDate, DateTime lastDate);
        bool ShowConfigDialog(PlantDocument doc, object owner);
    }

    #endregion


}
