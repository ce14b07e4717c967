namespace Jaldeto.WipClient
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using IHB = Janus.Windows.UI.InheritableBoolean;
    using CmdBars = Janus.Windows.UI.CommandBars;
    using Nevron.Chart;
    using Jaldeto.Common;
    using Obrotro.Controls;
    using Obrotro.Framework;


    /// <summary>
    /// Hauptfenster der WTE-Anwendung
    /// </summary>
    public partial class MainForm : Form
    {
		#region private Variables

		WipClient m_App;
		ChartView m_ChartView;
		TraceView m_TraveView;
		StatusView m_StatusView;

		#endregion


		#region Construction

		public MainForm()
		{
			// Must be assigned before InitControls and SubscribeEvents, which both read m_App.
			m_App = WipClient.Current;

			InitializeComponent();

			// set our own main form icon over the default
			FormUtil.SetAppIcon(this);

			// enable VisualStyle for all toplevel dialogs: MainForm, Dialogs, MsgBox etc
			StyleManager.AddControl(this, true);

			// init containers, window title and so on
			InitControls();
			
			SubscribeEvents();
		}


		private void InitControls()
		{
			SetWindowTitle();

			// create our containers
			m_ChartView = new ChartView();
			m_ChartView.Dock = DockStyle.Fill;
			m_TraveView = new TraceView();
			m_TraveView.Dock = DockStyle.Fill;
			m_TraveView.ContextMenuStrip = CtxTraceView;
			m_StatusView = new StatusView();
			m_StatusView.Dock = DockStyle.Fill;
			contentPanelContainer.Controls.Add(m_ChartView);
			tracePanelContainer.Controls.Add(m_TraveView);
			statusPanelContainer.Controls.Add(m_StatusView);

			// The designer enables this timer at 10000 ms; the setting decides whether it stays
			// on.
			this.ImportTimer.Enabled = m_App.Settings.UseAutoImport;
			this.ImportTimer.Interval = m_App.Settings.ImportTimerInterval;

			// The interval is set before Enabled so the first tick already uses the configured
			// period.
			this.ReCalcTimer.Interval   = m_App.Settings.ReCalcTimerInterval;
			this.ReCalcTimer.Enabled = m_App.Settings.UseReCalcTimer;
        }

		#endregion


		#region Init (Event Subscriptions)

		private void SubscribeEvents()
		{
			m_App.Perms.CurrentUserChanged +=new EventHandler(Perms_CurrentUserChanged);

			m_App.DocumentChanged += new EventHandler(App_DocumentChanged);
			m_App.DocumentChanging += new EventHandler(App_DocumentChanging);
			// The plant name is a property, so a renaming comes with PlantConfigChanged.
			m_App.PlantConfigChanged += (s, e) => SetWindowTitle();

			// UpdateCommands runs on every idle, after the message queue empties, so command
			// states track the rights and document without explicit refresh calls.
			Application.Idle += new EventHandler(Application_Idle);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// global on/off switch for importing data
		/// </summary>
		internal bool EnableAutoImport
		{
			get { return ImportTimer.Enabled; }
			set { ImportTimer.Enabled = value; }
		}

		/// <summary>
		/// check timer interval of autoimport process 
		/// </summary>
		internal int ImportTimerInterval
		{
			get { return ImportTimer.Interval; }
			set { ImportTimer.Interval = value; }
		}

		/// <summary>
		/// flag if application should refresh the calculation periodically on a autonomous timer.
		/// </summary>
		internal bool EnableReCalcTimer
		{
			get { return ReCalcTimer.Enabled; }
			set { ReCalcTimer.Enabled = value; }
		}

		/// <summary>
		/// timer interval of recalculation process
		/// </summary>
		internal int ReCalcTimerInterval
		{
			get { return ReCalcTimer.Interval; }
			set { ReCalcTimer.Interval = value; }
		}

		/// <summary>
		/// content area host form. i.e. chart
		/// </summary>
		internal ChartView Chart
		{
			get { return m_ChartView; }
		}

		/// <summary>
		/// info area host form
		/// </summary>
		internal TraceView TraceView
		{
			get { return m_TraveView; }
		}

		/// <summary>
		/// status area host form
		/// </summary>
		internal StatusView StatusView
		{
			get { return m_StatusView; }
		}

		#endregion

		#region other internals

		static internal void ShowDebugToolBar(bool debug)
		{
		}

		#endregion


        #region Private Methods

        /// <summary>
        /// Zeigt den Zustand der Anwendung (Anlagenname, angemeldeter Benutzer) im Hauptfenstertitel an
        /// </summary>
		private void SetWindowTitle()
		{
			// plant name
			string plantName = "(no document)";
			
			// A document whose Key is Guid.Empty counts as no document, and the title shows "(no
			// document)".
			if (m_App.Document!=null && m_App.Document.Key != Guid.Empty)
			{
				plantName = m_App.Document.PlantName;
			}

			// Produces "Product (RegVersion) | title | plant [user]".
			Text = string.Format(
				"{0} ({1}) | {2} | {3} [{4}]", 
				Application.ProductName,
				m_App.Perms.RegVersion,
				Jaldeto.WipClient.Properties.StringResources.MainFormTitle,				
				plantName,
				m_App.Perms.CurrentUserName			
				);
		}

		/// <summary>
		/// Toggles enabled states of all controls, menu items, toolbar buttons etc.
		/// </summary>
		/// <remarks>
		/// Wird bei jedem idle des Programmes ausgeführt, nachdem alle anderen 
		/// ausstehenden Abarbeitungen erledigt sind.
		/// Alternative: Benutzung des Handlers CommandManager.RequerySuggested für ein
		/// ereignisabhängiges, anstelle eines vor jedem neuen Angezeigen des Contextmenus 
		/// über den entsprechenden Event-Handler getriggertes Ausführen von UpdateCommands()
		/// </remarks>
		private void UpdateCommands()
		{
			// A) tool- und menubar

			foreach (CmdBars.UICommand cmdbarcmd in this.CmdManager.Commands)
			{
				// Keys without a CmdBase, such as menu headers, fall through to the else branch.
				Jaldeto.WipClient.Command.CmdBase cmd = Jaldeto.WipClient.Command.CmdBase.GetFromKey(cmdbarcmd.Key);
				if (cmd != null)
				{
					cmdbarcmd.Visible = cmd.IsVisible().ToIhBool();
					// The command's Tag is passed as the parameter, as it is in ExecuteFromKey.
					cmdbarcmd.Enabled = cmd.CanExecute(cmdbarcmd.Tag).ToIhBool();
					if (cmdbarcmd.CommandType == CmdBars.CommandType.CheckBoxCommand)
					{
						cmdbarcmd.Checked = cmd.IsChecked().ToIhBool();
					}
				} else {
					// Such entries are always visible and are enabled only when they have
					// sub-commands, so an empty menu greys out.
					cmdbarcmd.Visible = IHB.True;
					cmdbarcmd.Enabled = (cmdbarcmd.Commands.Count > 0).ToIhBool();
				}
			}			
		}//UpdateCommands()


		/// <summary>
		/// Führt bei Auswahl eines Menüeintrages oder Drücken einer Hotkey-Kombination das
		/// entsprechende Command aus
		/// </summary>
		/// <remarks>Validiert nicht CanExecute, denn die dafür vorab zu ermittelnden Parameter
		/// werden in der Factory execute-Funktion schon einmal geprüft</remarks>
		/// <param name="cmd">Command der aufgerufen wurde</param>
		private void OnUICommandClicked(CmdBars.UICommand cmd)
		{
			// CanExecute is not checked here; a disabled item cannot be clicked, and the execute
			// path validates its parameters itself.
			Jaldeto.WipClient.Command.CmdBase.ExecuteFromKey(cmd.Key, cmd.Tag);
        }

		#endregion

		#region App/Perms Event Handlers

		private void Perms_CurrentUserChanged(object sender, EventArgs e)
		{
			// update title bar with user name:
			SetWindowTitle();
		}

		/// <summary>
		/// Detaching uses a new delegate instance. This works because delegates compare equal by
		/// target and method, so it removes the handler App_DocumentChanged attached.
		/// </summary>
		private void App_DocumentChanging(object sender, EventArgs e)
		{
            // unsubscribe 
            if (m_App.Document != null && m_App.Document.Key != Guid.Empty)
			    m_App.Document.Plant.RowChanged -= new DataRowChangeEventHandler(Plant_RowChanged);
		}

        /// <summary>
        /// Attaches to the new document's Plant table so that renaming the plant refreshes the
        /// title.
        /// </summary>
        private void App_DocumentChanged(object sender, EventArgs e)
        {
            // subscribe 
            if (m_App.Document != null && m_App.Document.Key != Guid.Empty)
                m_App.Document.Plant.RowChanged += new DataRowChangeEventHandler(Plant_RowChanged);

            // update plant name
			SetWindowTitle();
        }

		private void Plant_RowChanged(object sender, DataRowChangeEventArgs e)
		{
			// update plant name
			SetWindowTitle();
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// führt die Behandlung von ...mit der Erstellung des Hauptfensters verknüpften statusänderungen beim 
		/// schwingen in den idle-state des gui durch: schaltet besagte button&amp;menüs ein bisw. aus..
		/// </summary>
		private void Application_Idle(object sender, EventArgs e)
		{
			UpdateCommands();
		}


		/// <summary>
		/// Behandelt alle Events, die Menueintraege, Toolbarbuttons sowie 
		/// ContextMenuFunktionalitaet bereitstellen, wie Dateioeffnen, 
		/// Dokumenterstellen, Importgenerierung etc...
		/// </summary>
		private void CmdManager_CommandClick(object sender, CmdBars.CommandEventArgs e)
		{			
			OnUICommandClicked(e.Command);
		}

		
		private void ImportTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// The timer is stopped while importing so a slow ImportAllFiles cannot overlap
				// with further ticks.
				ImportTimer.Enabled = false;
				
				// The setting is checked again here because it can change while the timer runs.
				// Without a document there is nothing to import into.
				if (m_App.Settings.UseAutoImport && m_App.Document != null)
					m_App.AutoImport.ImportAllFiles();
			}
			catch (Exception ex)
			{
                // Exceptions are only traced so the form stays up and the finally block still
                // re-arms the timer.
                FWTrace.TraceException(ex, "Error processing import timer!");
			}
			finally
			{
				// Re-enabling follows Settings.UseAutoImport, not the value held before the tick.
				ImportTimer.Enabled = m_App.Settings.UseAutoImport;
			}
        }


		/// <summary>
		/// Skipped while any owned form is open. The recalculation command can run modally, and
		/// ticks during that dialog would keep re-triggering it.
		/// </summary>
		private void ReCalcTimer_Tick(object sender, EventArgs e)
		{
			//the timer creates an infinite loop in the toolbutton-command to be triggered modally.
			//no choice but ignoring it while another dialog lives.
			if (this.OwnedForms.Length != 0) 
				return;

			// The timer is stopped for the whole run so a long calculation cannot be re-entered by
			// the next tick.
			try
			{
				ReCalcTimer.Enabled = false;
				
				// Only the PastEightHours interval is recalculated on the timer; any other
				// interval makes the tick a no-op.
				if (m_App.Calculator.CalcInterval == CalcInterval.PastEightHours ) 
					m_App.Calculator.CalculateWithBackgroundWorker( false );
			}
			catch (Exception ex)
			{
				FWTrace.TraceException(ex, "Error processing calculation timer!");
			}
			finally
			{
				// Re-enabling follows the setting, not the state before the tick.
				ReCalcTimer.Enabled = m_App.Settings.UseReCalcTimer;
			}			
		}

		#endregion

		internal CmdBars.UIContextMenu CtxTraceView
		{
			// This key must match the designer's "CtxTraceView" key, or the indexer finds no menu.
			get { return this.CmdManager.ContextMenus["CtxTraceView"]; }
		}
    }
}
