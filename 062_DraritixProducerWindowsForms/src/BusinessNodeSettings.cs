/*
 * Maps a business entity to the settings a tree view needs to show it: the field holding its
 * label, the property-grid cell definitions for its details, the names of its child collections
 * and the field holding its parent code. GetBusinessSettings tests the entity's runtime type
 * against a fixed chain of entity classes. It builds the matching settings once and keeps them in
 * the static knownTypes cache, so later calls for that type return the same shared instance. View
 * entities are the one case rebuilt on every call, though their cell definitions are kept in a
 * separate static field. Null or unrecognised entities are reported through ApplicationErrorHelper
 * and answered with empty default settings that are not cached.
 */
using Draritix.Basics;
using Draritix.Producer.Base;
using Draritix.Producer.Data;
using Draritix.Producer.Data.View;
using Draritix.Producer.Record.View;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Class to hold node settings for applications and other business objects.
/// </summary>
public class BusinessNodeSettings
{
	/// <summary>
	/// Shared by all callers and filled lazily; entries are never removed, so each cached type's
	/// settings are built once per process. The dictionary has no locking.
	/// </summary>
	private static Dictionary<Type, BusinessNodeSettings> knownTypes = new Dictionary<Type, BusinessNodeSettings>();
	/// <summary>
	/// Holds the DEFAULT cell definitions of ViewPropertyGrid once the first view entity is seen,
	/// so the per-call view settings reuse one object instead of building a new grid each time; it
	/// stays null until then.
	/// </summary>
	private static PropertyCategoryDefinition viewCellDefinitions;

	/// <summary>
	/// Display field.
	/// </summary>
	public string DisplayField { get; set; }

	/// <summary>
	/// Cell definitions for custom display.
	/// </summary>
	public PropertyCategoryDefinition CellDefinitions { get; set; }

	/// <summary>
	/// Child collections.
	/// </summary>
	public string[] ChildCollections { get; set; } = Array.Empty<string>();

	/// <summary>
	/// Parent code;
	/// </summary>
	public string ParentCode { get; set;  } = string.Empty;

	/// <summary>
	/// Retrieves the business settings for an entity.
	/// </summary>
	/// <param name="owner">Containing state.</param>
	/// <param name="executionOptions">Execution options.</param>
	/// <param name="data">Data to check.</param>
	/// <returns>Settings.</returns>
	public static BusinessNodeSettings GetBusinessSettings(GlobalState owner, ExecutionOptions executionOptions, Draritix.Data.IEntity data)
	{
		// A null entity has no type to key the cache on, so it is reported and handled before
		// GetType is called on it.
		if (data == null)
		{
			// Passes null as the third argument and wraps a fixed message in a
			// DraritixSystemException with code itgenbns001; if the helper returns, the method
			// goes on to the fallback below.
			ApplicationErrorHelper.HandleUnexpectedException(
				owner,
				executionOptions,
				null,
				new DraritixSystemException(owner, executionOptions, "itgenbns001", "Compare object is null."));

			// The fallback has DisplayField and CellDefinitions null, ChildCollections an empty
			// array and ParentCode empty; it is a fresh object and is not put in the cache.
			return new BusinessNodeSettings();
		}

		// Uses the runtime type rather than the declared IEntity type, so two classes that share a
		// base still get separate cache entries.
		Type dataType = data.GetType();

		// The cache key is the runtime type, so the first instance of a type decides its settings
		// for every later instance of that type; views are the exception and are never cached.
		if (!knownTypes.ContainsKey(dataType))
		{
			// The checks use 'is' and run in this order, so the first match wins; a class deriving
			// from one of these types would get the settings of the earliest type it matches,
			// stored under its own runtime type.
			if (data is FenladexApplicationsVEntity)
			{
					// Applications list eight child collections, the most of any branch; the names
					// are plain strings and are not checked here. The grid is created only to read
					// its DEFAULT definitions, and because of the cache this happens once per
					// type.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "apn_label",
							CellDefinitions     = new ApplicationPropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    =
								new[]
								{
									"Tree_APN_GSY",
									"Tree_APN_CDE",
									"Tree_APN_ALE",
									"Tree_APN_TBE",
									"Tree_APN_VIW",
									"Tree_APN_VIW_R",
									"Tree_APN_MDE",
									"Tree_APN_AUR"
								},
							ParentCode = "apn_code"
						};
			}
			else
			if (data is FenladexGlossariesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "gsy_label",
							CellDefinitions     = new GlossaryPropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_GSY_GTM" },
							ParentCode          = "gsy_code"
						};
			}
			else
			if (data is FenladexGlossaryTermsVEntity)
			{
					// Glossary terms set no ChildCollections, so they keep the default empty
					// array, meaning no child collections.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "gtm_label",
							CellDefinitions     = new GlossaryTermPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "gtm_code"
						};
			}
			else
			if (data is FenladexCodesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "cde_label",
							CellDefinitions     = new CodePropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_CDE_CVE" },
							ParentCode = "cde_code"
						};
			}
			else
			if (data is FenladexCodeValuesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "cve_label",
							CellDefinitions     = new CodeValuePropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "cve_code"
						};
			}
			else
			if (data is FenladexApnLanguagesVEntity)
			{
					// Shares lge_label and lge_code with the FenladexLanguagesVEntity branch
					// further down, but uses a different grid and adds Tree_ALE_TLN as a child
					// collection.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "lge_label",
							CellDefinitions     = new ApplicationLanguagePropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_ALE_TLN" },
							ParentCode = "lge_code"
						};
			}
			else
			if (data is FenladexTranslationsVEntity)
			{
					// Unlike most branches, the parent field here is not the prefix followed by
					// _code but tln_resource_code.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "tln_label",
							CellDefinitions     = new TranslationPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "tln_resource_code"
						};
			}
			else
			if (data is FenladexTablesVEntity)
			{
					// Tables list six child collections, including the view and constraint usage
					// collections ending in _U.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "tbe_label",
							CellDefinitions     = new TablePropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_TBE_TCN", "Tree_TBE_IDX", "Tree_TBE_RCT", "Tree_TBE_ARE", "Tree_TBE_VIW_U", "Tree_TBE_RCT_U" },
							ParentCode = "tbe_code"
						};
			}
			else
			if (data is FenladexTableColumnsVEntity)
			{
					// This branch and the index, index column and constraint branches use a _name
					// field rather than a _code field as ParentCode.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "tcn_label",
							CellDefinitions     = new TableColumnPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "tcn_name"
						};
			}
			else
			if (data is FenladexIndexesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "idx_label",
							CellDefinitions     = new IndexPropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_IDX_ICN" },
							ParentCode = "idx_name"
						};
			}
			else
			if (data is FenladexIndexColumnsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "icn_label",
							CellDefinitions     = new IndexColumnPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "icn_name"
						};
			}
			else
			if (data is FenladexRefConstraintsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "rct_label",
							CellDefinitions     = new RefConstraintPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "rct_name"
						};
			}
			else
			if (data is FenladexAttributeRulesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "are_label",
							CellDefinitions     = new AttributeRulePropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "are_code"
						};
			}
			else
			if (data is FenladexViewsVEntity)
			{
					// ChildCollections depends on the viw_hard_coded_flag of each view, so these
					// settings are built on every call and not cached.
					return
						new BusinessNodeSettings
						{
							DisplayField        = "viw_label",
							CellDefinitions     = viewCellDefinitions ??= new ViewPropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections =
								(data as FenladexViewsVEntity).viw_hard_coded_flag.GetValueOrDefault()
									? Array.Empty<string>()
									: new string[] { "Tree_VIW_VET", "Tree_VIW_VCN", "Tree_VIW_MVE" },
							ParentCode = "viw_code"
						};
			}
			else
			if (data is FenladexViewElementsVEntity)
			{
					// View elements are cached like the other types; only the parent view entity
					// is rebuilt per call.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "vet_label",
							CellDefinitions     = new ViewElementPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "vet_code"
						};
			}
			else
			if (data is FenladexViewColumnsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "vcn_label",
							CellDefinitions     = new ViewColumnPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "vcn_code"
						};
			}
			else
			if (data is FenladexModuleViewUsagesVEntity)
			{
					// No ParentCode is set, so it stays string.Empty; the same holds for
					// application users, role functions, user roles, interactions, transactions
					// and module languages.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "mve_label",
							CellDefinitions     = new ModuleViewUsagePropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			if (data is FenladexRefConstraintsVvREntity)
			{
					// Same display and parent fields as the FenladexRefConstraintsVEntity branch;
					// only the grid differs, and as a distinct runtime type it gets its own cache
					// entry.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "rct_label",
							CellDefinitions     = new RefConstraintVvRPropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "rct_name"
						};
			}
			else
			if (data is FenladexModulesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "mde_label",
							CellDefinitions     = new ModulePropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_MDE_MVE" },
							ParentCode = "mde_code"
						};
			}
			else
			if (data is FenladexApplicationUsersVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "aur_label",
							CellDefinitions     = new ApplicationUserPropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			if (data is FenladexUsersVEntity)
			{
					// Users list two child collections, Tree_USR_URE and Tree_USR_AUR; roles below
					// list Tree_RLE_URE and Tree_RLE_RFN.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "usr_label",
							CellDefinitions     = new UserPropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new []{ "Tree_USR_URE", "Tree_USR_AUR" },
							ParentCode = "usr_code"
						};
			}
			else
			if (data is FenladexFunctionsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "ftn_label",
							CellDefinitions     = new FunctionPropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new [] { "Tree_FTN_RFN" },
							ParentCode = "ftn_code"
						};
			}
			else
			if (data is FenladexRoleFunctionsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "rfn_label",
							CellDefinitions     = new RoleFunctionPropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			if (data is FenladexRolesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "rle_label",
							CellDefinitions     = new RolePropertyGrid().CellDefinitions["DEFAULT"],
							ChildCollections    = new []{ "Tree_RLE_URE", "Tree_RLE_RFN" },
							ParentCode = "rle_code"
						};
			}
			else
			if (data is FenladexUserRolesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "ure_label",
							CellDefinitions     = new UserRolePropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			if (data is FenladexInteractionsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "ian_label",
							CellDefinitions     = new InteractionPropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			if (data is FenladexTransactionsVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "tan_label",
							CellDefinitions     = new TransactionPropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			if (data is FenladexLanguagesVEntity)
			{
					// Same display and parent fields as the application language branch, but with
					// no child collections and its own grid.
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "lge_label",
							CellDefinitions     = new LanguagePropertyGrid().CellDefinitions["DEFAULT"],
							ParentCode = "lge_code"
						};
			}
			else
			if (data is FenladexModuleLanguagesVEntity)
			{
					knownTypes[dataType] =
						new BusinessNodeSettings
						{
							DisplayField        = "mle_label",
							CellDefinitions     = new ModuleLanguagePropertyGrid().CellDefinitions["DEFAULT"]
						};
			}
			else
			{
				// Reached for any entity type not matched in the chain; the message is the
				// translated template with the type name filled in by StringifyFormat.FormatSafe.
				ApplicationErrorHelper.HandleUnexpectedException(
					owner,
					executionOptions,
					null,
					new ValidationException(owner, executionOptions, "itgenbns002", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_objects_of_type_cannot_be_compared_par1, dataType.ToString()), null, null, null, null, false, null));

				// Not cached, so every later call with this type runs the whole chain again and
				// reports the error again.
				return new BusinessNodeSettings();
			}
		}

		// Returns the cached object itself, the same instance for every entity of this type, so
		// setting one of its public properties changes the settings that every later caller sees.
		return knownTypes[dataType];
	}
}
