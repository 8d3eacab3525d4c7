/*
 * Sets up a details view over rows of the FenladexViewsV entity, built on the generic DetailsBase
 * with that entity's collection, entity, factory, fields and relations types. A static constructor
 * builds one shared cell layout that places 38 of the record's fields in a single column, each
 * marked Readonly. Every instance passes that same layout and the OPTXTxt.View caption to the base
 * constructor. The remaining overrides supply what the base class asks for: a help topic key, new
 * edit and summary forms, a small icon, and an initialization step that checks a privilege and
 * sends any exception to the shared handler.
 */
using System;
using Draritix.Winformscontrols;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;

namespace Draritix.Producer.Windows.Forms.Details
{
public class ViewDetails : DetailsBase<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations>
{
    /// <summary>
    /// Shared by every instance. It is built once in the static constructor and passed by reference
    /// to the base constructor, so no instance owns a private layout, and any change made to this
    /// collection is seen by all instances.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    #region Constructor(s)
    /// <summary>
    ///  Constructor
    /// </summary>
    static ViewDetails()
    {
        // The runtime runs this static constructor once, before the first instance is created or
        // any static member is used. The layout below therefore already exists when the instance
        // constructor reads it.
        ViewDetails.cellDefinitions = new DetailsCellDefinitionCollection();

        // All fields go into one column added to the default group, and the column receives them
        // in the order of the Add calls below. Each call pairs a field with its OPTXTxt caption
        // and the Readonly option.
        DetailsColumnDefinition columnDefinition = ViewDetails.cellDefinitions.DefaultGroup.Add();
        columnDefinition.Add(FenladexViewsVFields.Current.apn_code, OPTXTxt.Application, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_code, OPTXTxt.Name, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_name, OPTXTxt.Label, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_label_singular, OPTXTxt.AccountLabelSingular, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_label_plural, OPTXTxt.AccountLabelPlural, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_label_singular_ref, OPTXTxt.CatLabelSingular, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_label_plural_ref, OPTXTxt.CatLabelPlural, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_additional_where_clause, OPTXTxt.AdditionalWhereClause, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_additional_select_clause, OPTXTxt.AdditionalSelectClause, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_order_by_clause, OPTXTxt.OrderBy, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_create_flag, OPTXTxt.Create, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_create_temp_table_flag, OPTXTxt.CreateTempTable, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_flag, OPTXTxt.Hardcoded, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_optimizer_hint, OPTXTxt.OptimizerHint, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_definition, OPTXTxt.ViewDefinition, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_example, OPTXTxt.ExampleStatement, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_documentation, OPTXTxt.Documentation, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_select_flag, OPTXTxt.GrantSelect, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_insert_flag, OPTXTxt.GrantInsert, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_update_flag, OPTXTxt.GrantUpdate, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_grant_delete_flag, OPTXTxt.GrantDelete, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_icon_url, OPTXTxt.IconURL, null, DetailsFieldOptions.Readonly);
        // The sixteen hard-coded definition fields follow in sequence: the unnumbered one first,
        // then 2 through 16. Each is paired with the caption of the same number.
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition, OPTXTxt.HardCodedDefinition, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition2, OPTXTxt.HardCodedDefinition2, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition3, OPTXTxt.HardCodedDefinition3, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition4, OPTXTxt.HardCodedDefinition4, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition5, OPTXTxt.HardCodedDefinition5, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition6, OPTXTxt.HardCodedDefinition6, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition7, OPTXTxt.HardCodedDefinition7, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition8, OPTXTxt.HardCodedDefinition8, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition9, OPTXTxt.HardCodedDefinition9, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition10, OPTXTxt.HardCodedDefinition10, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition11, OPTXTxt.HardCodedDefinition11, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition12, OPTXTxt.HardCodedDefinition12, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition13, OPTXTxt.HardCodedDefinition13, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition14, OPTXTxt.HardCodedDefinition14, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition15, OPTXTxt.HardCodedDefinition15, null, DetailsFieldOptions.Readonly);
        columnDefinition.Add(FenladexViewsVFields.Current.viw_hard_coded_definition16, OPTXTxt.HardCodedDefinition16, null, DetailsFieldOptions.Readonly);
    }

    /// <summary>
    /// Passes the shared static layout and the OPTXTxt.View caption to DetailsBase. No per-instance
    /// setup happens here.
    /// </summary>
    public ViewDetails()
        : base(ViewDetails.cellDefinitions, OPTXTxt.View)
    {
    }
    #endregion Constructor(s)
    #region Overrides of DetailsBase<FenladexViewsVCollection,FenladexViewsVEntity,FenladexViewsVFactory,FenladexViewsVFields,FenladexViewsVRelations>

    /// <summary>
    /// Gets the location in the help file.
    /// </summary>
    public override string HelpTopic
    {
        get
        {
            // A fixed key that names this document's location in the help file, as stated in the
            // property summary.
            return ("depots_-_views");
        }
    }

    /// <summary>
    /// Called by the base class when it needs an edit form. Each call returns a new ViewEditForm,
    /// so this override never hands back a reused form.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
        return new ViewEditForm();
    }

    /// <summary>
    /// Called by the base class when it needs a summary form. Like the edit form, a new
    /// ViewSummaryForm is returned on every call.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
        return new ViewSummaryForm();
    }

    protected override void InitializeDocument()
    {
        try
        {
            // The flag starts as false and is passed as an out argument to IsUserPrivileged along
            // with the AUDITOR privilege name. The called method reports its answer through that
            // flag.
            bool hasAuditorRights = false;
            UtilityBase.Current.IsUserPrivileged("AUDITOR", out hasAuditorRights);
        }
        catch (Exception ex)
        {
            // Any exception from the privilege query is caught here and handed to the shared
            // unexpected-exception handler with true and the RG_application_general key. As a
            // result, the exception does not propagate out of InitializeDocument.
            UtilityBase.Current.HandleUnexpectedException(ex, true, "RG_application_general");
        }
    }

    public override System.Drawing.Image IconSmall
    {
        get
        {
            // Returns the view_16 image from the project's Properties.Resources, which serves as
            // the small icon for this details document.
            return Draritix.Producer.Windows.Forms.Properties.Resources.view_16;
        }
    }

    #endregion Overrides of DetailsBase<FenladexViewsVCollection,FenladexViewsVEntity,FenladexViewsVFactory,FenladexViewsVFields,FenladexViewsVRelations>
}
}
