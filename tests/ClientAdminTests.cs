using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jaldeto.Common;
using Jaldeto.DataAccess;
using Jaldeto.Facade;
using Jaldeto.WipClient;
using Jaldeto.WipClient.Command;
using Janus.Windows.EditControls;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Tab;
using Moq;
using Xunit;
using Client = Jaldeto.WipClient.WipClient;

namespace Jaldeto.Tests
{
    // The jobs of logon, plant documents, configuration and administration, from the client's commands.
    [Collection("Demo document")]
    public class ClientAdminTests
    {
        /// <summary>
        /// Shared by all tests of this class; it is made once and reused, and each test replaces
        /// its document.
        /// </summary>
        private static Client s_Client;

        // The client with its main window (not shown), a licensed in-memory state and, if asked, the demo document.
        private static Client App(bool withDocument)
        {
            if (s_Client == null)
                s_Client = TestEnv.NewClient();
            // A test may make a client of its own (as ExitClosesTheMainWindow does), and the
            // commands then act on that one. Setting the private static field makes this client
            // the current one again.
            typeof(Client).GetField("current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, s_Client);
            FacadeTests.Licensed();
            s_Client.Calculator.CalcInterval = CalcInterval.Day; // no calculation when the document is set
            // Each test gets a freshly loaded demo document, or none, so edits made by one test do
            // not reach the next.
            s_Client.Document = withDocument ? new PlantDocumentSystem().LoadPlantDocument(FacadeTests.DemoPlant) : null;
            return s_Client;
        }

        private static void Click(object o, string button) { (TestEnv.Field<Button>(o, button)).PerformClick(); }

        // Runs the action; each dialog it shows is handed to the next step, which closes it. A failing step or an
        // unexpected or lingering dialog closes the dialog and fails the test.
        private static void Dialogs(Action action, params Action<Form>[] steps)
        {
            // ticks counts how long the same dialog stays on top. After 100 ticks of 100 ms, about
            // 10 s, it is treated as a new dialog: it gets the next step, or fails the test as
            // unhandled.
            int next = 0, ticks = 0;
            Form last = null;
            Exception error = null;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last visible modal form is taken to be the innermost dialog, the one
                    // waiting for an answer.
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    // A dialog that differs from the last one handled counts as new. This includes
                    // a dialog that is back on top after a box it opened was closed.
                    if (top == null || top == last && ++ticks < 100)
                        return;
                    last = top;
                    ticks = 0;
                    // The step is taken when the dialog is seen, not when it runs. Once an error
                    // is recorded, no more steps are given and every later dialog is closed with
                    // that error.
                    Action<Form> step = error == null && next < steps.Length ? steps[next++] : null;
                    // From the dialog's message loop: a Mono timer does not tick while its own handler runs.
                    top.BeginInvoke((MethodInvoker)delegate
                    {
                        try
                        {
                            if (step == null)
                                throw error ?? new Exception("Dialog not handled: " + top.Text);
                            step(top);
                        }
                        catch (Exception ex)
                        {
                            // Only the first error is kept; later failures are often caused by it.
                            error = error ?? ex;
                            // Closing the dialog lets the ShowDialog inside the action return, so
                            // the action can finish even after a failure.
                            top.Close();
                        }
                    });
                };
                timer.Start();
                // The action runs on this thread. The timer ticks from the message loops of the
                // modal dialogs the action shows. A step may itself open a nested dialog, which is
                // handed the next step before that step goes on.
                action();
            }
            // The error is thrown only after the action has returned. The first failure stays the
            // inner exception.
            if (error != null)
                throw new Exception("In a dialog: " + error.Message, error);
            // Every step must have been used. Fewer dialogs than steps fails here.
            Assert.Equal(steps.Length, next);
        }

        private static Action<Form> Message(string text, DialogResult answer = DialogResult.OK)
        {
            // Setting DialogResult closes a modal form with that answer.
            return box => { Assert.Equal(text, ((AppMessageBox)box).Message); box.DialogResult = answer; };
        }

        [Fact]
        public void LogonIsRefusedWhenExpired()
        {
            App(false);
            Permissions.Current = new Permissions(); // no licence: expired

            Dialogs(() => new CmdFileLogon().Execute(), Message("The license of Jaldeto Core has expired."));
            Assert.False(Permissions.Current.IsLoggedOn);
        }

        [Fact]
        public void LogonLoadsTheDemoDocumentAndLogoffClosesIt()
        {
            Client app = App(false);
            // Logged off, so the logon command shows its dialog.
            app.Perms.Logoff();

            // After a failed logon, the logon dialog is on top again and takes the third step. It
            // logs on as "tester" with an empty password.
            Dialogs(() => new CmdFileLogon().Execute(),
                logon => { (TestEnv.Field<TextBox>(logon, "txtLogin")).Text = "tester"; (TestEnv.Field<TextBox>(logon, "txtPassword")).Text = "wrong"; ((Button)logon.AcceptButton).PerformClick(); },
                Message("Logon failed: unknown login name or wrong password."),
                logon => { (TestEnv.Field<TextBox>(logon, "txtPassword")).Text = ""; ((Button)logon.AcceptButton).PerformClick(); });
            // The logon loads the demo document into a client that had none.
            Assert.Equal(FacadeTests.DemoPlant, app.Document.Key);

            new CmdFileLogoff().Execute();
            Assert.Null(app.Document);
            Assert.False(app.Perms.IsLoggedOn);
        }

        [Fact]
        public void OpenedPlantBecomesTheDefault()
        {
            Client app = App(false);
            try
            {
                Dialogs(() => new CmdFileOpenDocument().Execute(null), open => { (TestEnv.Field<CheckBox>(open, "chkDefault")).Checked = true; ((Button)open.AcceptButton).PerformClick(); });
                Assert.Equal(FacadeTests.DemoPlant, app.Document.Key);
                Assert.Equal(FacadeTests.DemoPlant, JaldetoConfig.System.PlantGuid);
            }
            finally
            {
                // PlantGuid is global configuration. It is reset so other tests do not open a
                // default plant.
                JaldetoConfig.System.PlantGuid = Guid.Empty;
            }
        }

        [Fact]
        public void NewPlantDocumentNeedsTheCreateRightAndADatabase()
        {
            Client app = App(false);
            var cmd = new CmdFileNewDocument();
            Assert.False(cmd.CanExecute(null)); // demo version
            app.Perms.Plant.IsDemo = false;
            Assert.True(cmd.CanExecute(null));

            // Without a database the connection check stops it.
            Dialogs(() => cmd.Execute(null), box => { Assert.StartsWith("Database connection test failed.", ((AppMessageBox)box).Message); box.Close(); });
            Assert.Null(app.Document);

            // Only the createPlantDocs right of group 1 is taken away. Other rights such as
            // CreateReports stay, so the command depends on this right itself. ApplyPermissions
            // recomputes the derived flags.
            app.Perms.Data.Permission.FindByGroupIdTask(1, "createPlantDocs").Granted = false;
            app.Perms.ApplyPermissions();
            Assert.True(app.Perms.CreateReports);
            Assert.False(cmd.CanExecute(null));
        }

        [Fact]
        public void TemplateIsLoadedAndSavedOnlyOutsideTheDemo()
        {
            Client app = App(false);
            // The template is a copy, so the demo file can be compared byte for byte after the
            // save below.
            string template = Path.Combine(TestEnv.NewTempDir(), "plant.bmat");
            File.Copy(TestEnv.Bin(@"Testdata/demo.dat"), template);

            Dialogs(() => CmdBase.ExecuteFromKey("FileLoadTemplate", null), open =>
            {
                // The form shown holds the file dialog in its field "owner". The file name goes
                // into that dialog's combo box, and its button confirms it.
                object dialog = TestEnv.Field<object>(open, "owner");
                TestEnv.Field<Control>(dialog, "fileNameComboBox").Text = template;
                Click(dialog, "openSaveButton");
            });
            Assert.Equal("Demo plant", app.Document.PlantName);
            // Saving a template is refused while the plant is a demo.
            Assert.False(CmdBase.GetFromKey("FileSaveTemplate").CanExecute(null));
            byte[] demo = File.ReadAllBytes(TestEnv.Bin(@"Testdata/demo.dat"));
            new PlantDocumentSystem().SavePlantDocument(app.Document);
            Assert.Equal(demo, File.ReadAllBytes(TestEnv.Bin(@"Testdata/demo.dat")));   // the demo's saves stay in memory

            app.Perms.Plant.IsDemo = false;
            string saved = Path.Combine(Path.GetDirectoryName(template), "saved.bmat");
            Dialogs(() => CmdBase.ExecuteFromKey("FileSaveTemplate", null), save =>
            {
                object dialog = TestEnv.Field<object>(save, "owner");
                TestEnv.Field<Control>(dialog, "fileNameComboBox").Text = saved;
                Click(dialog, "openSaveButton");
            });
            Assert.Equal("Demo plant", new PlantDocumentSystem().LoadTemplate(saved).PlantName);
        }

        [Fact]
        public void ExitClosesTheMainWindow()
        {
            App(false);
            Client app = TestEnv.NewClient(); // a main window of its own
            app.MainForm.Show();
            // Exit acts on the client made here, not on the shared one, whose window the other
            // tests still use.
            new CmdFileExit().Execute(null);
            Assert.True(app.MainForm.IsDisposed);
        }

        [Fact]
        public void PlantConfigRefusesAnEmptyNameAndSavesARenaming()
        {
            Client app = App(true);

            Dialogs(() => new CmdEditPlantConfig().Execute(null), config =>
            {
                var name = TestEnv.Field<TextBox>(config, "txtName");
                name.Text = "";
                // OK with an empty name keeps the dialog open and puts an error on the name box.
                Click(config, "btnOK");
                Assert.True(config.Visible);
                Assert.NotEmpty((TestEnv.Field<ErrorProvider>(config, "error")).GetError(name));
                name.Text = "Renamed plant";
                // The oven lines are renamed in their grid: a name, Down, a name, then OK.
                TestEnv.Field<UITabPage>(config, "uiTabPage3").Selected = true;
                // The demo plant has one oven line, so the grid then holds rows 0 and 1.
                Click(config, "btnAddLine");
                // The grid's first child control is the DataGridView in which the cells are
                // edited.
                var lines = (DataGridView)TestEnv.Field<GridEX>(config, "gridLines").Controls[0];
                lines.Focus();
                lines.CurrentCell = lines[1, 0];
                lines.EditingControl.Text = "Line One";
                // Moving to the next row ends the first edit. DoEvents lets the move take effect
                // before the second editing control is used.
                lines.CurrentCell = lines[1, 1];
                Application.DoEvents();
                lines.EditingControl.Text = "Line Two";
                // Moving the focus off the grid ends the edit of the last cell before OK is
                // pressed.
                TestEnv.Field<Button>(config, "btnOK").Focus();
                Click(config, "btnOK");
            });
            Assert.Equal("Renamed plant", app.Document.PlantName);
            Assert.Equal(new[] { "Line One", "Line Two" }, new OvenLines(app.Document).Select(l => l.Name));
            // OK saves the document, so no changes are left pending.
            Assert.False(app.Document.HasChanges());
            Assert.Contains("Renamed plant", app.MainForm.Text);
        }

        [Fact]
        public void PlantConfigClosedWithoutOkRejectsItsChanges()
        {
            Client app = App(true);

            Dialogs(() => new CmdEditPlantConfig().Execute(null), config =>
            {
                TestEnv.Field<UITabPage>(config, "uiTabPage3").Selected = true;   // the oven lines
                Click(config, "btnAddLine");
                // One line from the demo plus the one just added.
                Assert.Equal(2, TestEnv.Field<GridEX>(config, "gridLines").GetRows().Length);
                // Closed without OK: the added line must be discarded.
                config.Close();
            });
            Assert.Single(app.Document.PlantOvenLines);
            Assert.False(app.Document.HasChanges());
        }

        [Fact]
        public void OptionsAreWrittenToTheSettings()
        {
            App(false);
            var settings = Jaldeto.WipClient.Properties.Settings.Default;
            // ImportTimerInterval is a user setting shared by all tests, so it is restored in
            // finally.
            int interval = settings.ImportTimerInterval;
            try
            {
                Dialogs(() => new CmdExtrasOptions().Execute(null), options =>
                {
                    Assert.False((TestEnv.Field<Control>(options, "txtConnection")).Enabled); // the demo version has no database
                    (TestEnv.Field<NumericUpDown>(options, "numImport")).Value = 25;
                    ((Button)options.AcceptButton).PerformClick();
                });
                // The 25 entered in the dialog is stored as 25000. The dialog's value is
                // multiplied by 1000, as for seconds to milliseconds.
                Assert.Equal(25000, settings.ImportTimerInterval);
            }
            finally
            {
                settings.ImportTimerInterval = interval;
            }
        }

        [Fact]
        public void ChangeLogIsDeletedFromAChosenDay()
        {
            Client app = App(true);
            // A mock with no setup. Verify checks afterwards that DeleteChangeLog was called with
            // the expected arguments.
            var source = new Mock<DataAccessBase>();

            TestEnv.WithDataSource(source.Object, () => Dialogs(() => new CmdExtrasChangeLog().Execute(null),
                log => { Assert.True((TestEnv.Field<Control>(log, "btnDelete")).Enabled); Click(log, "btnDelete"); },
                delete => { TestEnv.Field<DateTimePicker>(delete, "dtpDate").Value = new DateTime(2024, 3, 5, 10, 0, 0); ((Button)delete.AcceptButton).PerformClick(); },
                log => log.Close()));
            // The 10:00 picked in the dialog is dropped: deletion starts at the beginning of that
            // day.
            source.Verify(d => d.DeleteChangeLog(app.Document.Key, new DateTime(2024, 3, 5)));
        }

        [Fact]
        public void ExportDefinitionDescriptionIsEditedAndSaved()
        {
            Client app = App(true);
            // The export definitions are emptied and accepted, so the only row at the end is the
            // one added here. HasChanges then reflects only this dialog.
            app.Document.ExportDefinition.Clear();
            app.Document.ExportDefinition.AcceptChanges();

            Dialogs(() => new CmdExtrasAdminCalcExportDef().Execute(null),
                admin =>
                {
                    var grid = TestEnv.Field<GridEX>(admin, "grid");
                    // Added in the grid's new row: a type picked from the drop-down (its name is filled in), a name, Down,
                    // back to the added row.
                    var rows = (DataGridView)grid.Controls[0];
                    rows.CurrentCell = rows[0, 0];
                    rows.BeginEdit(true);
                    var type = (ComboBox)rows.EditingControl;
                    // The combo box's protected handlers are called in the order a user's pick
                    // from the drop-down raises them. The grid fills in the name only in response
                    // to these events.
                    TestEnv.Call(type, "OnDropDown", EventArgs.Empty);
                    type.SelectedIndex = 0;
                    TestEnv.Call(type, "OnSelectionChangeCommitted", EventArgs.Empty);
                    TestEnv.Call(type, "OnDropDownClosed", EventArgs.Empty);
                    Assert.Equal(type.Text, grid.GetValue("Name"));
                    rows.CurrentCell = rows[1, 0];
                    rows.BeginEdit(true);
                    rows.EditingControl.Text = "Daily";
                    // Leaving the new row commits it. The step then goes back to its Description
                    // cell.
                    rows.CurrentCell = rows[1, 1];
                    rows.CurrentCell = rows[2, 0];
                    // The column button opens the multi-line editor, which the second step
                    // answers.
                    TestEnv.Call(admin, "grid_ColumnButtonClick", grid, new ColumnActionEventArgs(grid.RootTable.Columns["Description"]));
                    // ApplyChanges is checked inside the step, before DialogResult closes the
                    // form.
                    Assert.True(((PlantDocumentFormBase)admin).ApplyChanges());
                    admin.DialogResult = DialogResult.OK;
                },
                text => { (TestEnv.Field<TextBox>(text, "textBox")).Text = "line one\r\nline two"; ((EditMultiLineForm)text).DialogResult = DialogResult.OK; });
            var def = app.Document.ExportDefinition.Single();
            Assert.Equal(new object[] { "Daily", "line one\r\nline two" }, new[] { def["Name"], def["Description"] });
            // The type is stored with its assembly's file name in front.
            Assert.StartsWith("Jaldeto.DataExchange.dll:", (string)def["ExportDefType"]);
            Assert.False(app.Document.HasChanges());
        }

        [Fact]
        public void OpenPlantDocumentIsNotOfferedForRemoval()
        {
            App(true);

            Dialogs(() => new CmdExtrasAdminPlantDocs().Execute(null), admin =>
            {
                (TestEnv.Field<GridEX>(admin, "docGrid")).GetRows().Single().CheckState = RowCheckState.Checked;
                // Called directly, because the check mark is set from code. The only document
                // listed is the open one, so it may not be deleted.
                TestEnv.Call(admin, "DocumentSelectionChanged");
                Assert.False((TestEnv.Field<Control>(admin, "btnDelDoc")).Enabled);
                // Removing recorded values asks first. The message box opens during this step and
                // is answered No, which keeps the values, before the admin form is closed.
                Click(admin, "btnDelRecValues");
                admin.Close();
            }, Message("Do you really want to remove the marked recorded values?", DialogResult.No));
        }

        [Fact]
        public void DeletedUserIsNotOfferedAndCannotLogOn()
        {
            Client app = App(false);
            // A second user with only a key and a login name, so that "tester" is left after it is
            // deleted.
            PermissionData.UserRow old = app.Perms.Data.User.NewUserRow();
            old.UserGuid = Guid.NewGuid();
            old.LoginName = "old";
            app.Perms.Data.User.AddUserRow(old);

            // The login check ignores case: "TESTER" is refused because "tester" is in use.
            Dialogs(() => new CmdExtrasAdminUser().Execute(null),
                admin =>
                {
                    Assert.False((TestEnv.Field<UITabPage>(admin, "m_GroupTab")).TabVisible); // no master dongle
                    var users = TestEnv.Field<UIComboBox>(admin, "cbUser");
                    users.SelectedValue = old.UserGuid;
                    Click(admin, "btnDelUser");
                    // Deleting "old" leaves only "tester" in the list.
                    Assert.Equal(new[] { "tester" }, users.Items.Select(i => i.Text));
                    Click(admin, "btnAddUser");
                },
                user => { (TestEnv.Field<TextBox>(user, "txtLogin")).Text = "TESTER"; ((Button)user.AcceptButton).PerformClick(); },
                Message("The login name 'TESTER' is already used."),
                user => { (TestEnv.Field<TextBox>(user, "txtLogin")).Text = "new"; ((Button)user.AcceptButton).PerformClick(); },
                admin => admin.DialogResult = DialogResult.OK); // as after saving (the in-memory state has no file)
            // The deleted user can no longer log on. The new user logs on with an empty password.
            Assert.False(app.Perms.Logon("old", "", false));
            Assert.True(app.Perms.Logon("new", "", false));
        }

        [Fact]
        public void AboutShowsTheLicence()
        {
            App(false);
            Dialogs(() => new CmdHelpAbout().Execute(null), about =>
            {
                Assert.Contains("Expiration date: none", about.Controls.OfType<Label>().Single().Text);
                about.Close();
            });
        }

        [Fact]
        public void ClearOutputEmptiesTheTraceView()
        {
            Client app = App(false);
            Trace.WriteLine("some output");
            new CmdTraceViewClear().Execute(null);
            // The line traced above has reached the trace view, and the clear command empties it.
            Assert.Equal("", app.MainForm.TraceView.Controls[0].Text);
        }
    }
}
