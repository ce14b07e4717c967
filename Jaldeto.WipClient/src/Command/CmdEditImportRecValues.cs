/*
 * Opens the import/export form modally in record-value import mode and disposes it afterwards; it
 * runs only with a document open and either the ImportRecValues or ImportEditConfig permission.
 */
namespace Jaldeto.WipClient.Command {
  /// <summary>
  /// Command to import recorded values
  /// </summary>
  [System.CLSCompliant(false)]
  internal class CmdEditImportRecValues : CmdBase {

    public override bool CanExecute(object param) {
      return (app.Perms.ImportRecValues || app.Perms.ImportEditConfig) && (app.Document != null);
    }

    public override void Execute(object param) {
      if (CanExecute(param)) {
        using (ImportExportRecValuesForm frm = new ImportExportRecValuesForm(DataExchangeFormMode.ImportRecValues)) {
          frm.ShowDialog(app.MainForm);
        }
      }
    }
  }
}
