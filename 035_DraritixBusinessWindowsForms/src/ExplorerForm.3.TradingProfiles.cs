using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Infragistics.Win.UltraWinGrid;

using Draritix.Producer;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

public partial class ExplorerForm : AdvancedForm, IDocumentManager
{
	private void RefreshView()
	{
		// The tree is rebuilt before the search result is refreshed, so both reflect the same
		// reload.
		CreateNodes();
		RefreshSearchResult();
	}

	private void ToggleFullScreen()
	{
		Restore();
	}

	/// <summary>
	/// Returns the child node loaders.
	/// </summary>
	private async System.Threading.Tasks.Task<List<NodeLoader>>
		LoadTradingProfilesChildren(NodeLoader parentNodeLoader)
	{
		// Only supported operation is retrieve all children for the parentNodeLoader.

		var result = new List<NodeLoader>();
		
		return result;
	}

	private async System.Threading.Tasks.Task<NodeLoader>
			LoadTradingProfilesNodeLoader(
				NodeLoader parentNodeLoader,
				object row
			)
	{
		var result = new NodeLoader(this, row);
		// Trading profile nodes open without a load screen; the node loader only wraps the row
		// passed in.
		result.LoadScreenType = LoadScreenType.NoLoadScreen;
		
		return result;
	}

	private ImageSet GetTradingProfilesImageSet(
			NodeLoader nodeLoader
		)
	{
		// The key adds a "_folder" suffix to the resource name, keeping the folder icon apart from
		// the plain "bus_psn_32" image under a separate key. The icon is built inside a delegate,
		// so the folder icon is only created when the image set invokes it.
		ImageSet result =
			new ImageSet(
				"bus_psn_32_folder",
				() => 
					WindowsUIHelper.CreateFolderIconMedium(
						owner,
						executionOptions,
						Properties.Resources.bus_psn_32,
						"bus_psn_32"
					)
			);

		return result;
	}
	
	/// <summary>
	/// Returns the control for the details.
	/// </summary>
	private async System.Threading.Tasks.Task<Control> GetTradingProfilesControl(
			NodeLoader nodeLoader
		)
	{
		// Each call creates a new detail control from the node's own row and execution options, so
		// a control is never shared between nodes.
		var result = new Draritix.Business.BusinessObjects.Base.TradingProfileControl(
				nodeLoader.row,
				nodeLoader.executionOptions);

		return result;
	}


	private async void TradingProfilesTreeView_NodeMouseDoubleClick
		(
		NodeLoader nodeLoader
	) 
	{
		// The handler can receive a null loader, so it returns before touching it.
		if (nodeLoader == null)
		{
			return;
		}
	}

	/// <summary>
	/// Returns the child node loaders.
	/// </summary>
	private async System.Threading.Tasks.Task<List<NodeLoader>>
		LoadPoliciesChildren(NodeLoader parentNodeLoader)
	{
		// Only supported operation is retrieve all children for the parentNodeLoader.

		var result = new List<NodeLoader>();
		
		return result;
	}

	private async System.Threading.Tasks.Task<NodeLoader>
			LoadPoliciesNodeLoader(
				NodeLoader parentNodeLoader,
				object row
			)
	{
		var result = new NodeLoader(this, row);
		// Policy nodes open without a load screen, the same as trading profile nodes.
		result.LoadScreenType = LoadScreenType.NoLoadScreen;
		
		return result;
	}

	private ImageSet GetPoliciesImageSet(
			NodeLoader nodeLoader
		)
	{
		// The folder icon uses the same key scheme as trading profiles: "bus_ogn_32" plus
		// "_folder". It is created only when the delegate runs.
		ImageSet result =
			new ImageSet(
				"bus_ogn_32_folder",
				() => 
					WindowsUIHelper.CreateFolderIconMedium(
						owner,
						executionOptions,
						Properties.Resources.bus_ogn_32,
						"bus_ogn_32"
					)
			);

		return result;
	}
	
	/// <summary>
	/// Returns the control for the details.
	/// </summary>
	private async System.Threading.Tasks.Task<Control> GetPoliciesControl(
			NodeLoader nodeLoader
		)
	{
		var result = new Draritix.Business.BusinessObjects.Base.PolicyControl(
				nodeLoader.row,
				nodeLoader.executionOptions);

		return result;
	}


	private async void PoliciesTreeView_NodeMouseDoubleClick
		(
		NodeLoader nodeLoader
	) 
	{
		// Returns early when there is no node loader.
		if (nodeLoader == null)
		{
			return;
		}
	}

	/// <summary>
	/// Returns the child node loaders.
	/// </summary>
	private async System.Threading.Tasks.Task<List<NodeLoader>>
		LoadInvestmentSettingsChildren(NodeLoader parentNodeLoader)
	{
		// Only supported operation is retrieve all children for the parentNodeLoader.

		var result = new List<NodeLoader>();
		
		return result;
	}

	private async System.Threading.Tasks.Task<NodeLoader>
			LoadInvestmentSettingsNodeLoader(
				NodeLoader parentNodeLoader,
				object row
			)
	{
		var result = new NodeLoader(this, row);
		// Investment setting nodes also skip the load screen.
		result.LoadScreenType = LoadScreenType.NoLoadScreen;
		
		return result;
	}

	private ImageSet GetInvestmentSettingsImageSet(
			NodeLoader nodeLoader
		)
	{
		// The key is "bus_ate_32" plus "_folder", and the icon is built lazily through the
		// delegate.
		ImageSet result =
			new ImageSet(
				"bus_ate_32_folder",
				() => 
					WindowsUIHelper.CreateFolderIconMedium(
						owner,
						executionOptions,
						Properties.Resources.bus_ate_32,
						"bus_ate_32"
					)
			);

		return result;
	}
	
	/// <summary>
	/// Returns the control for the details.
	/// </summary>
	private async System.Threading.Tasks.Task<Control> GetInvestmentSettingsControl(
			NodeLoader nodeLoader
		)
	{
		var result = new Draritix.Business.BusinessObjects.Base.InvestmentSettingControl(
				nodeLoader.row,
				nodeLoader.executionOptions);

		return result;
	}


	private async void InvestmentSettingsTreeView_NodeMouseDoubleClick
		(
		NodeLoader nodeLoader
	) 
	{
		// Returns early when there is no node loader.
		if (nodeLoader == null)
		{
			return;
		}
	}

}
