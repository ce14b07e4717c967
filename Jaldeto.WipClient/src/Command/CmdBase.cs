using System;
using Jaldeto.WipClient.Properties;

namespace Jaldeto.WipClient.Command {
  /// <summary>
  /// base class for all commands
  /// </summary>
  [System.CLSCompliant(false)]
  internal class CmdBase {
    protected WipClient app;

    #region ctors

    public CmdBase() {
      app = WipClient.Current;
    }
    #endregion ctors

    public virtual bool CanExecute(object param) { return false;  }
    public virtual bool IsVisible() { return true; }

    public virtual void Execute(object param) { }
    public virtual void Execute() { Execute(null); }

    internal virtual bool IsChecked() {
      return false;
    }


    /// <summary>
    /// executes a command with specified command key
    /// </summary>
    /// <param name="key">command key (like: CmdNewDocument)</param>
    /// <param name="param"></param>
    public static void ExecuteFromKey(string key, object param) {
      try {
        // The command key maps to a class by naming convention: "Calculate" resolves to
        // Jaldeto.WipClient.Command.CmdCalculate.
        string typeName = "Jaldeto.WipClient.Command.Cmd" + key;
        Type t = Type.GetType(typeName);
        if (t == null) {
          WipClient.ShowError(string.Format(StringResources.MsgCmdNotImplemented, typeName), HelpId.NoHelpAvailiable);
        } else {
          // Each call builds a fresh command, so the type needs a public parameterless constructor
          // and must derive from CmdBase.
          CmdBase cmd = (CmdBase)Activator.CreateInstance(t);
          cmd.Execute(param);
        }
      } catch (Exception ex) {
        // Any failure, including a bad cast or an exception thrown by Execute, is reported to the
        // user rather than rethrown.
        WipClient.ShowException(string.Format(StringResources.ErrorExecutingCommand, key), ex);
      }
    }

    public static bool CanExecuteFromKey(string key, object param) {
      Type t = Type.GetType("Jaldeto.WipClient.Command.Cmd" + key);
      // An unknown key yields false instead of an error, so callers can disable the matching UI
      // item.
      return t != null && ((CmdBase)Activator.CreateInstance(t)).CanExecute(param);
    }
    public static CmdBase GetFromKey(string key) {
      Type t = Type.GetType("Jaldeto.WipClient.Command.Cmd" + key);
      if (t != null) {
        return (CmdBase)Activator.CreateInstance(t);
      }
      // Callers must handle null for keys with no matching class.
      return null;
    }
  }
}
