/*
 * Shows the calculation-code editor modally for the open document, but only when the MasterDongle
 * flag is set; without that flag the command is also hidden.
 */
using System;

namespace Jaldeto.WipClient.Command {
  /// <summary>
  /// Command to edit the calculation code
  /// </summary>
  [System.CLSCompliant(false)]
  internal class CmdEditCalcCode: CmdBase {

    public override bool CanExecute(object param) {
      return (app.Document != null) && app.MasterDongle;
    }

    public override bool IsVisible() {
      return app.MasterDongle;
    }

    public override void Execute(object param) {
      if (CanExecute(param)) {
        using (EditCalcCodeForm frm = new EditCalcCodeForm()) {
          frm.ShowDialog(WipClient.Current.MainForm);
        }
      }
    }
  }
}
