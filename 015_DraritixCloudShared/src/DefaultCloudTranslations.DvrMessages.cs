using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Draritix.Basics;
using Draritix.Data;





namespace Draritix.Cloud.Shared
{
/// <summary>
///   Provides access to translatable instructions.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{






















	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr163_user_message_par2’.<br/>
	///   Default: “Table does not exist with kind {0}: {1}<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr163_user_message_par2(GlobalState owner, ExecutionOptions executionOptions, Object kind, Object tab)
	{
	    // The arguments are handed over in the order kind, tab, which fixes kind as {0} and tab as
	    // {1}; a translation that swaps the two placeholders still gets the right values, but
	    // swapping the arguments here would swap them in every language.
	    return
	        StringifyFormat.FormatSafe(
			TranslationsBase.GetTranslationOfKey(owner, executionOptions, 
			"fenladex_cloud_dvr163_user_message_par2"),
				kind, tab);
	}

	/// <summary>
	///   Returns the translation of the key ‘fenladex_cloud_dvr164_user_message_par1’.<br/>
	///   Default: “Destination with remote name ‘{0}’ is not configured.<br/>
///”
	/// </summary>
	public static string fenladex_cloud_dvr164_user_message_par1(GlobalState owner, ExecutionOptions executionOptions, Object name)
	{
	    // The name is filled in after lookup, the same way as the other single-value messages in
	    // this class.
	    return
	        StringifyFormat.FormatSafe(
			TranslationsBase.GetTranslationOfKey(owner, executionOptions, 
			"fenladex_cloud_dvr164_user_message_par1"),
				name);
	}















































































}
}
