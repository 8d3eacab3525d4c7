/*
 * Defines three configuration panes for the configuration dialog: assemblies, connection and
 * general settings. Each pane builds its content the first time Activate runs and then sets
 * hasInitialized, so later activations keep the controls already built. Save and Deactivate always
 * return true and Discard does nothing, so these panes never block a tab switch or the closing of
 * the dialog. Initialize only stores the document manager it is given.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Deployment.Application;
using System.Reflection;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
	#region AssemblyConfigurationPane class

	public class AssemblyConfigurationPane: Control, IConfigurationPane, IDocument
	{   private	bool hasInitialized;

        public AssemblyConfigurationPane()
		{   }

        public IDocumentManager DocumentManager { get; private set; }

        /// <summary>
        /// The pane kind is exposed only through the interface.
        /// </summary>
        PreferencePanes IConfigurationPane.Pane => PreferencePanes.Assembly;

        public string Title
		{ get { return DataContext.Current.Translations.fenladex_assemblies; } }

		public Image ImageSmall
        { get { return Properties.Resources.assembly_16; } }

        public bool Save()
		{
			return true;
		}

		public void Discard()
		{
		}

		public void Activate()
		{   try { if (!this.hasInitialized)
				{
					// Controls are cleared first so the tree is the pane's only child control.
					this.Controls.Clear();

					AssemblyDepencyTree tree = new AssemblyDepencyTree();
					tree.Dock = DockStyle.Fill;

					// GetEntryAssembly can return null, for example under an unmanaged host, so
					// the executing assembly is used as a fallback root.
					tree.SetDataSource(System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly());

					this.Controls.Add(tree);

					// The flag is set only after the build succeeds, so if an exception is thrown
					// earlier the next activation tries again.
					this.hasInitialized = true;
				}
			}
			catch (Exception appException)
			{   UtilityBase.Current.HandleUnexpectedException(appException, true);
			}
		}

        public bool Deactivate()
		{   return true;
		}

        public void Initialize(IDocumentManager documentManager)
        { DocumentManager = documentManager; }
    }

	#endregion

	#region ConnectionConfigurationPane class

	public class ConnectionConfigurationPane: Control, IConfigurationPane, IDocument
	{   private	bool	hasInitialized;

        public ConnectionConfigurationPane()
		{   }

        public IDocumentManager DocumentManager { get; private set; }

        PreferencePanes IConfigurationPane.Pane => PreferencePanes.Connection;

        public string Title
        { get { return DataContext.Current.Translations.fenladex_connection; } }

        public Image ImageSmall
        { get { return Properties.Resources.connect_16; } }

        public bool Save()
		{   return true;
		}

		public void Discard()
		{   // Nothing to do.
		}

		public void Activate()
		{   try { if (!this.hasInitialized)
				{   this.Controls.Clear();

                    // The pane holds a single ConnectionPerformance control that fills it.
                    ConnectionPerformance connectionPerformcance = new ConnectionPerformance();
                    connectionPerformcance.Dock = DockStyle.Fill;
                    this.Controls.Add(connectionPerformcance);

                    this.hasInitialized = true;
				}
			}
			catch (Exception appException)
			{   UtilityBase.Current.HandleUnexpectedException(appException, true);
			}
		}

        public bool Deactivate()
		{   return true;
		}

        public void Initialize(IDocumentManager documentManager)
        { DocumentManager = documentManager; }

	}

	#endregion

	#region GeneralConfigurationPane class

	public class GeneralConfigurationPane: Control, IConfigurationPane, IDocument
	{   private Label   numberOfConnectionsLabel;
		private	bool	hasInitialized;

        public GeneralConfigurationPane()
		{   }

        public IDocumentManager DocumentManager { get; private set; }

        PreferencePanes IConfigurationPane.Pane => PreferencePanes.General;

        public string Title
        { get { return DataContext.Current.Translations.fenladex_general; } }

        public Image ImageSmall
        { get { return Properties.Resources.settings_16; } }

        public bool Save()
		{
			return true;
		}

		public void Discard()
		{
		}

		public void Activate()
		{   try { if (!this.hasInitialized)
				{
					this.Controls.Clear();

					TableLayoutPanel layoutPanel = new TableLayoutPanel();
					layoutPanel.Dock = DockStyle.Fill;

					layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
					layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
					layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));

					// The first row is a fixed 23 pixels for the prompt and its value.
					layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));

					Label numberOfConnectionsPrompt = new Label();
					numberOfConnectionsPrompt.Margin = new Padding(2);
					numberOfConnectionsPrompt.Anchor = AnchorStyles.Left;
					numberOfConnectionsPrompt.Text = DataContext.Current.Translations.fenladex_number_of_available_connections;
					layoutPanel.Controls.Add(numberOfConnectionsPrompt, 0, 0);

					this.numberOfConnectionsLabel = new Label();
					this.numberOfConnectionsLabel.Margin = new Padding(2);
					this.numberOfConnectionsLabel.Anchor = AnchorStyles.Left;
					layoutPanel.Controls.Add(this.numberOfConnectionsLabel, 1, 0);

					// This call must follow the creation of the label it writes to.
					this.SetNumberOfConnections();

					// The second row takes all the remaining height, and the empty Panel fills it
					// so the first row stays at the top.
					layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

					layoutPanel.Controls.Add(new Panel(), 0, 1);

					this.Controls.Add(layoutPanel);

					this.hasInitialized = true;
				}
			}
			catch (Exception appException)
			{   UtilityBase.Current.HandleUnexpectedException(appException, true);
			}
		}

		/// <summary>
		/// The "N0" format adds group separators and no decimals, so 1234 connections show as
		/// "1,234" under an English culture.
		/// </summary>
		private void SetNumberOfConnections()
		{   try { this.numberOfConnectionsLabel.Text = Draritix.Data.DataContextProvider.Current.Connections.Count.ToString("N0");
			}
			catch (Exception appException)
			{   UtilityBase.Current.HandleUnexpectedException(appException, true);
			}
		}

        public bool Deactivate()
		{   return true;
		}

        public void Initialize(IDocumentManager documentManager)
        { DocumentManager = documentManager; }

	}

	#endregion
}
