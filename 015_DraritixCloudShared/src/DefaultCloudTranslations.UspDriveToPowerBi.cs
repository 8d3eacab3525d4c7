using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Translation strings for all supported languages.
///
/// Each has a method to retrieve it.
/// </summary>
public partial class DefaultCloudTranslations : DefaultTranslations
{
	/// <summary>
	/// UI Json example1 with drive with documents and without footprint
	/// </summary>
	public static string fenladex_cloud_usp_drive8_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The key literal is the same as the method name, and callers reach the text only through
		// this method. If you rename the method, keep the string unchanged unless the stored
		// translations are renamed to match. Otherwise the lookup points at a different entry. All
		// the methods below follow this same pattern.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drive8_par1");
	}
	
	/// <summary>
	/// UI Json example1 with drive with photos and without footprint
	/// </summary>
	public static string fenladex_cloud_usp_drive9_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drive9_par1");
	}
	
	/// <summary>
	/// UI Json example1 with drive and footprint
	/// </summary>
	public static string fenladex_cloud_usp_drr1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key is separate from fenladex_cloud_usp_drr7_par1, even though both have the same
		// summary. Each can hold different text per language, so the two methods can't be merged
		// without choosing one key.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr1");
	}
	
	/// <summary>
	/// UI Json response in free mode
	/// </summary>
	public static string fenladex_cloud_usp_drr2(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key is separate from fenladex_cloud_usp_pa8_free2, which has the same summary.
		// Changing the text for one doesn't change the other.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr2");
	}
	
	/// <summary>
	/// UI Drive with details free mode
	/// </summary>
	public static string fenladex_cloud_usp_drr2_free(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The free-mode variant is its own key. The caller picks between this and the non-free
		// method, so no mode check happens here.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr2_free");
	}
	
	/// <summary>
	/// UI Drive free mode
	/// </summary>
	public static string fenladex_cloud_usp_drr2_free_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr2_free_par2");
	}
	
	/// <summary>
	/// UI Drive with details
	/// </summary>
	public static string fenladex_cloud_usp_drr2_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr2_par2");
	}
	
	/// <summary>
	/// UI Json response with details
	/// </summary>
	public static string fenladex_cloud_usp_drr3(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr3");
	}
	
	/// <summary>
	/// UI Json response without detail
	/// </summary>
	public static string fenladex_cloud_usp_drr4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr4");
	}
	
	/// <summary>
	/// UI Drive footprint with photos
	/// </summary>
	public static string fenladex_cloud_usp_drr6(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr6");
	}
	
	/// <summary>
	/// UI Json example1 with drive and footprint
	/// </summary>
	public static string fenladex_cloud_usp_drr7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr7_par1");
	}
	
	/// <summary>
	/// UI Drive with documents
	/// </summary>
	public static string fenladex_cloud_usp_drr8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr8");
	}
	
	/// <summary>
	/// UI Drive with documents in free mode
	/// </summary>
	public static string fenladex_cloud_usp_drr8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr8_free1");
	}
	
	/// <summary>
	/// UI Drive with no footprint and with details in free mode
	/// </summary>
	public static string fenladex_cloud_usp_drr8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr8_free2");
	}
	
	/// <summary>
	/// UI Drive with photos
	/// </summary>
	public static string fenladex_cloud_usp_drr9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_drr9");
	}
	
	/// <summary>
	/// UI Json example1 without foot print in free mode
	/// </summary>
	public static string fenladex_cloud_usp_eai1_free_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai1_free_par1");
	}
	
	/// <summary>
	/// UI Json response free mode without foot print
	/// </summary>
	public static string fenladex_cloud_usp_eai1_free_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai1_free_par2");
	}
	
	/// <summary>
	/// UI Json example1 with  foot print
	/// </summary>
	public static string fenladex_cloud_usp_eai1_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai1_par1");
	}
	
	/// <summary>
	/// UI Json response with foot print
	/// </summary>
	public static string fenladex_cloud_usp_eai1_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai1_par2");
	}
	
	/// <summary>
	/// UI Json example1 without data details
	/// </summary>
	public static string fenladex_cloud_usp_eai2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai2_par1");
	}
	
	/// <summary>
	/// UI Json evaluation without footprint
	/// </summary>
	public static string fenladex_cloud_usp_eai3(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai3");
	}
	
	/// <summary>
	/// UI Json evaluation with footprint
	/// </summary>
	public static string fenladex_cloud_usp_eai4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai4");
	}
	
	/// <summary>
	/// UI Json example1 with details and photos
	/// </summary>
	public static string fenladex_cloud_usp_eai7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai7_par1");
	}
	
	/// <summary>
	/// UI Evaluation with details and photos
	/// </summary>
	public static string fenladex_cloud_usp_eai8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai8");
	}
	
	/// <summary>
	/// UI Evaluation with details and photos in free format
	/// </summary>
	public static string fenladex_cloud_usp_eai8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai8_free1");
	}
	
	/// <summary>
	/// UI Evaluation in free mode
	/// </summary>
	public static string fenladex_cloud_usp_eai8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai8_free2");
	}
	
	/// <summary>
	/// UI Json evaluation with photo
	/// </summary>
	public static string fenladex_cloud_usp_eai9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_eai9");
	}
	
	/// <summary>
	/// UI Json evaluation interface without footprint
	/// </summary>
	public static string fenladex_cloud_usp_interfacef4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_interfacef4");
	}
	
	/// <summary>
	/// UI Json example response without footprint
	/// </summary>
	public static string fenladex_cloud_usp_pa1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa1");
	}
	
	/// <summary>
	/// UI Json example1 without footprint
	/// </summary>
	public static string fenladex_cloud_usp_pa1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa1a_par1");
	}
	
	/// <summary>
	/// UI Json example1 without footprint, put footprint
	/// </summary>
	public static string fenladex_cloud_usp_pa1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa1b_par1");
	}
	
	/// <summary>
	/// UI put the footprint on the server
	/// </summary>
	public static string fenladex_cloud_usp_pa1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa1ba");
	}
	
	/// <summary>
	/// UI put the footprint in the database
	/// </summary>
	public static string fenladex_cloud_usp_pa1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa1bb");
	}
	
	/// <summary>
	/// UI Json example with page json without footprint
	/// </summary>
	public static string fenladex_cloud_usp_pa2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa2_par1");
	}
	
	/// <summary>
	/// UI Json example1 with details and without footprint
	/// </summary>
	public static string fenladex_cloud_usp_pa3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa3_par1");
	}
	
	/// <summary>
	/// UI Json example without footprint and with details
	/// </summary>
	public static string fenladex_cloud_usp_pa4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa4");
	}
	
	/// <summary>
	/// UI Json example1 without footprint and with details&amp;photos
	/// </summary>
	public static string fenladex_cloud_usp_pa7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa7_par1");
	}
	
	/// <summary>
	/// UI Example json response with details and photos
	/// </summary>
	public static string fenladex_cloud_usp_pa8(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key has the same summary as fenladex_cloud_usp_pa9 but is looked up separately.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa8");
	}
	
	/// <summary>
	/// UI Example json response with details and photos in free mode
	/// </summary>
	public static string fenladex_cloud_usp_pa8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa8_free1");
	}
	
	/// <summary>
	/// UI Json response in free mode
	/// </summary>
	public static string fenladex_cloud_usp_pa8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa8_free2");
	}
	
	/// <summary>
	/// UI Example json response with details and photos
	/// </summary>
	public static string fenladex_cloud_usp_pa9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_pa9");
	}
	
	/// <summary>
	/// UI button 5
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body1_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The summary labels this a button, but the lookup is the same plain key-to-string call as
		// every other text. Any button behaviour lies with the caller.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body1_par2");
	}
	
	/// <summary>
	/// UI short desc body 10
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body2_par1");
	}
	
	/// <summary>
	/// UI list name body 12
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body2b_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body2b_par2");
	}
	
	/// <summary>
	/// UI short description body 11
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body3_par1");
	}
	
	/// <summary>
	/// UI image name body 13
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body4");
	}
	
	/// <summary>
	/// UI short description body 14
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body5_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body5_par2");
	}
	
	/// <summary>
	/// UI list name body 16
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body6_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body6_par2");
	}
	
	/// <summary>
	/// UI image name body 17
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_body7_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_body7_par2");
	}
	
	/// <summary>
	/// UI button 4
	/// </summary>
	public static string fenladex_cloud_usp_power_extra1_head_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra1_head_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 1 a
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body1a_par3(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body1a_par3");
	}
	
	/// <summary>
	/// UI power extra 2 body 1 b
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body1b_par1");
	}
	
	/// <summary>
	/// UI power extra 2 | body 1c
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body1c(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body1c");
	}
	
	/// <summary>
	/// UI power extra 2 | body 1d
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body1d(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body1d");
	}
	
	/// <summary>
	/// UI power extra 2 body 1 e
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body1e_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body1e_par2");
	}
	
	/// <summary>
	/// UI power extra 2 | body 2
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 2 a
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2a_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2a_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 2 b
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2b_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2b_par2");
	}
	
	/// <summary>
	/// UI power extra 2 | body 2c
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2c(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2c");
	}
	
	/// <summary>
	/// UI power extra 2 body 2 d
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2d_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2d_par2");
	}
	
	/// <summary>
	/// UI power extra 2 | body 2e
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2e(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2e");
	}
	
	/// <summary>
	/// UI power extra 2 | body 2f
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2f(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2f");
	}
	
	/// <summary>
	/// UI power extra 2 | body 2g
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body2g(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body2g");
	}
	
	/// <summary>
	/// UI power extra 2 body 3
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body3_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body3_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 3 a
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body3a_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body3a_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 3 b
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body3b_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body3b_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 3c
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body3c_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body3c_par2");
	}
	
	/// <summary>
	/// UI power extra 2 body 3d
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_body3d_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_body3d_par2");
	}
	
	/// <summary>
	/// UI power extra 2 | head
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_head(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key and fenladex_cloud_usp_power_extra2_head_par1 are both described as the section
		// head. They are still separate keys, and callers must use the one their page expects.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_head");
	}
	
	/// <summary>
	/// UI power extra 2 head
	/// </summary>
	public static string fenladex_cloud_usp_power_extra2_head_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra2_head_par1");
	}
	
	/// <summary>
	/// UI power extra 3 head
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3_head_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key and fenladex_cloud_usp_power_extra3_head_par2 share a summary but are looked up as
		// separate keys.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3_head_par1");
	}
	
	/// <summary>
	/// UI power extra 3 head
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3_head_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3_head_par2");
	}
	
	/// <summary>
	/// UI power extra 3 separator body
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3so_body_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3so_body_par2");
	}
	
	/// <summary>
	/// UI power extra 3 body 2a
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3so_body2a(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3so_body2a");
	}
	
	/// <summary>
	/// UI power extra 3 body 2b
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3so_body2b(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3so_body2b");
	}
	
	/// <summary>
	/// UI power extra 3 separator body 2c
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3so_body2c_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3so_body2c_par2");
	}
	
	/// <summary>
	/// UI power extra 3 separator body 2d
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3so_body2d_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3so_body2d_par2");
	}
	
	/// <summary>
	/// UI power extra 3 body 2e
	/// </summary>
	public static string fenladex_cloud_usp_power_extra3so_body2e_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_power_extra3so_body2e_par2");
	}
	
	/// <summary>
	/// UI with footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi");
	}
	
	/// <summary>
	/// UI PowerBI Basic footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1");
	}
	
	/// <summary>
	/// UI PowerBI footprint in free mode
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1_free(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1_free");
	}
	
	/// <summary>
	/// UI PowerBI basic footprint in free mode
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1_free_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1_free_par1");
	}
	
	/// <summary>
	/// UI PowerBi footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1_par1");
	}
	
	/// <summary>
	/// UI PowerBI Footprint M
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1f(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1f");
	}
	
	/// <summary>
	/// UI PowerBI Footprint M body
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1f_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1f_par1");
	}
	
	/// <summary>
	/// UI PowerQuery Footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1pq(GlobalState owner, ExecutionOptions executionOptions)
	{
		// This key and fenladex_cloud_usp_powerbi1pq_par1 share a summary but are separate entries.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1pq");
	}
	
	/// <summary>
	/// UI PowerQuery footprint in free mode
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1pq_free(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1pq_free");
	}
	
	/// <summary>
	/// UI Footprint PowerQuery in free mode
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1pq_free_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1pq_free_par1");
	}
	
	/// <summary>
	/// UI PowerQuery Footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi1pq_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi1pq_par1");
	}
	
	/// <summary>
	/// UI PowerBI Advanced Footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi2");
	}
	
	/// <summary>
	/// UI Advanced footprint
	/// </summary>
	public static string fenladex_cloud_usp_powerbi2_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi2_par2");
	}
	
	/// <summary>
	/// UI PowerBI Advanced Footprint M
	/// </summary>
	public static string fenladex_cloud_usp_powerbi3(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi3");
	}
	
	/// <summary>
	/// UI PowerBI footprint with details
	/// </summary>
	public static string fenladex_cloud_usp_powerbi4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi4");
	}
	
	/// <summary>
	/// UI PowerBI Footprint desc
	/// </summary>
	public static string fenladex_cloud_usp_powerbi5(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi5");
	}
	
	/// <summary>
	/// UI PowerQuery footprint with details
	/// </summary>
	public static string fenladex_cloud_usp_powerbi6(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi6");
	}
	
	/// <summary>
	/// UI PowerQuery Footprint detail desc
	/// </summary>
	public static string fenladex_cloud_usp_powerbi6pq(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi6pq");
	}
	
	/// <summary>
	/// UI powerBI footprint with photos
	/// </summary>
	public static string fenladex_cloud_usp_powerbi7(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi7");
	}
	
	/// <summary>
	/// UI PowerBi Photo footprint body
	/// </summary>
	public static string fenladex_cloud_usp_powerbi7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi7_par1");
	}
	
	/// <summary>
	/// UI PowerQuery footprint with photos
	/// </summary>
	public static string fenladex_cloud_usp_powerbi8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi8");
	}
	
	/// <summary>
	/// UI PowerQuery footprint with details and photos in free mode
	/// </summary>
	public static string fenladex_cloud_usp_powerbi8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi8_free1");
	}
	
	/// <summary>
	/// UI PowerQuery footprint in free mode
	/// </summary>
	public static string fenladex_cloud_usp_powerbi8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi8_free2");
	}
	
	/// <summary>
	/// UI PowerQuery footprint with details and photos desc
	/// </summary>
	public static string fenladex_cloud_usp_powerbi9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_powerbi9");
	}
}
