/*
 * Contract for import modules. Init takes the plant document and an import definition row,
 * QueryRecValues works on a RecValueDataTable and returns an ImportResult, and Progress raises
 * progress events. The other members describe the data source, its file extensions and the
 * optional configuration dialog.
 */
using System;
using System.ComponentModel;
using Obrotro.Framework;
using Jaldeto.Common;
using Jaldeto.Classes.Propertygrid;
using static Jaldeto.Common.PlantData;

namespace Jaldeto.Facade.ImportExport
{
    #region --- IImport interface ---

    public interface IImport
    {
        event ProgressEventHandler Progress;
        string Name { get; }
        string Description { get; }
        bool Init(PlantDocument doc, Jaldeto.Common.PlantData.ImportDefinitionRow importDefRow);
        string DataSource { get; set; }
        bool HasConfigDialog { get; }
        bool CanSelectDataSourceFile { get; }
        string DataSourceExtensions { get; }
        ImportResult QueryRecValues(RecValueDataTable data);
        bool ShowConfigDialog(PlantDocument doc, object owner);
    }

    #endregion
}
