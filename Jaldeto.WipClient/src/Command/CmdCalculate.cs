 /*
  * Opens the calculation-period dialog for the open document and, only if the user confirms with
  * OK, starts the calculator's background calculation.
  */
 using System;

namespace Jaldeto.WipClient.Command {
  /// <summary>
  /// Command to calculate all formula parameters
  /// </summary>
  [System.CLSCompliant(false)]
  internal class CmdCalculate : CmdBase {

    public override bool CanExecute(object param) {
      return app.Document != null;
    }

    public override void Execute(object param) {
      // The guard is repeated here because ExecuteFromKey calls Execute without checking
      // CanExecute first.
      if (CanExecute(param)) {
        using (EditCalcPeriodForm frm = new EditCalcPeriodForm()) {
          if (frm.ShowDialog(app.MainForm) == System.Windows.Forms.DialogResult.OK) {
            app.Calculator.CalculateWithBackgroundWorker(true);
          }
        }
      }
    }
  }
}
