namespace Draritix.Producer.Composition.Word
{
	using System;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using Microsoft.VisualStudio.Tools.Applications.Runtime;
	using Microsoft.Office.Tools.Ribbon;
	using Microsoft.Office.Tools;
	using Microsoft.Office.Interop.Word;
	using Office = Microsoft.Office.Core;
	using Word = Microsoft.Office.Interop.Word;
	
	/// <summary>
	///   ThisAddIn is a partial class that has had objects normally declared in the ThisApplication class moved to it.
	///   In general, you should not change this file.
	/// </summary>
	[System.Security.Permissions.PermissionSetAttribute(System.Security.Permissions.SecurityAction.Demand, Name=@"FullTrust")]
	[Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
	public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase {
	
		internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		internal Microsoft.Office.Interop.Word.Application Application;
		
		private readonly string[] wordsToAddToDictionary;
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		private object missing;
		
		private void CheckForParameterFile()
		{
			try
			{
				GlobalsHandler.Current.OnDocumentOpened(GlobalsHandler.Current.ActiveDocument);
			}
			catch (Exception ex) 
			{
				Draritix.Producer.Composition.Utility.Current.HandleUnexpectedException(ex, false, null, true);
			}
		}
	
		private void Application_DocumentOpen(Document document)
		{
			try
			{
				GlobalsHandler.Current.OnDocumentOpened(document);
			}
			catch (Exception ex) 
			{
				Draritix.Producer.Composition.Utility.Current.HandleUnexpectedException(ex, false, null, true);
			}
		}
	
		private void Application_DocumentBeforeClose(object document, ref bool cancel)
		{
			try
			{
				cancel = GlobalsHandler.Current.OnDocumentClosed(document);
			
				if(!cancel)
				{
					GlobalsHandler.Current.OnDocumentDeactivate(document);
				}
			}
			catch (Exception ex) 
			{
				Draritix.Producer.Composition.Utility.Current.HandleUnexpectedException(ex, false, null, true);
			}
		}
		
		private void Application_WindowDeactivate(object document, object window)
		{
			try
			{
			}
			catch (Exception ex) 
			{
				Draritix.Producer.Composition.Utility.Current.HandleUnexpectedException(ex, false, null, true);
			}
		}
		
		private void Application_WindowActivate(object document, object window)
		{
			try
			{
				GlobalsHandler.Current.OnDocumentActivate(document);
			}
			catch (Exception ex) 
			{
				Draritix.Producer.Composition.Utility.Current.HandleUnexpectedException(ex, false, null, true);
			}
		}
		
		private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
		{
			try
			{
				GlobalsHandler.Current.OnApplicationClose(GlobalsHandler.Current.ActiveDocument);
			}
			catch (Exception ex) 
			{
				Draritix.Producer.Composition.Utility.Current.HandleUnexpectedException(ex, false, null, true);
			}
		}

		private void InternalStartup()
		{
			this.Startup += new System.EventHandler(ThisAddIn_Startup);
			this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void Initialize()
		{
			base.Initialize();
			this.Application = this.GetHostItem<Microsoft.Office.Interop.Word.Application>(typeof(Microsoft.Office.Interop.Word.Application), "Application");
			Globals.ThisAddIn = this;
			System.Windows.Forms.Application.EnableVisualStyles();
			this.InitializeCachedData();
			this.InitializeControls();
			this.InitializeComponents();
			this.InitializeData();
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void FinishInitialization()
		{
			this.InternalStartup();
			this.OnStartup();
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void InitializeDataBindings()
		{
			this.BeginInitialization();
			this.BindToData();
			this.EndInitialization();
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeCachedData()
		{
			if ((this.DataHost == null))
			{
				return;
			}
			if (((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).IsCacheInitialized)
			{
				((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).FillCachedData(this);
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeData()
		{
		}
	
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void BindToData()
		{
		}
	
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		private void StartCaching(string MemberName)
		{
			((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).StartCaching(this, MemberName);
		}
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		private void StopCaching(string MemberName)
		{
			((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).StopCaching(this, MemberName);
		}
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		private bool IsCached(string MemberName)
		{
			return ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).IsCached(this, MemberName);
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void BeginInitialization()
		{
			this.BeginInit();
			this.CustomTaskPanes.BeginInit();
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void EndInitialization()
		{
			this.CustomTaskPanes.EndInit();
			this.EndInit();
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeControls()
		{
			this.CustomTaskPanes = Globals.Factory.CreateCustomTaskPaneCollection(null, null, "CustomTaskPanes", "CustomTaskPanes", this);
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private void InitializeComponents()
		{
		}
		
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
		private bool NeedsFill(string MemberName)
		{
			return ((Microsoft.Office.Tools.ICachedDataProvider)(this.DataHost)).NeedsFill(this, MemberName);
		}
		
		[System.CodeDom.Compiler.GeneratedCodeAttribute(@"Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", @"11.0.0.0")]
		[System.Diagnostics.DebuggerNonUserCodeAttribute()]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected override void OnShutdown()
		{
			this.CustomTaskPanes.Dispose();
			base.OnShutdown();
		}
	}
}
