/*
 * Lets the user edit one parameter record through the designer's controls, all bound to it via a
 * BindingSource. While the control is being built, a background metadata call fills the
 * list-source combo box with qualified object names. Two buttons build SQL for the current
 * parameter: one copies it to the clipboard, the other runs it in a modal facts dialog. Both read
 * the fields stored by SetDataSource, so that call must come before either button is used.
 * Exceptions are passed to ApplicationErrorHelper rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;

using Draritix.Producer;

namespace Draritix.Producer.Control.Editors
{
  public partial class ModelParameterEdit : EditorBase
  {
    /// <summary>
    /// These fields stay null until SetDataSource assigns them; the button handlers read
    /// modelCache_local and parameter_local.
    /// </summary>
    ModelCache modelCache_local;
    iea_models_v model_local;
    iea_parameters_v parameter_local;

    public ModelParameterEdit()
    {
      try
      {
        InitializeComponent();
        // SetTranslations is async void, so the constructor does not wait for it; the combo box
        // items arrive later, once the metadata call completes.
        SetTranslations();

        // Replaces the resource placeholder texts that InitializeComponent set on the buttons with
        // translated strings.
        copyQueryButton.Text   = DataContext.Current.Translations.fenladex_copy_query;
        showFactsButton.Text   = DataContext.Current.Translations.fenladex_show_facts;
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, error);
      }
    }

    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions
      , ModelCache modelCache
      , iea_models_v model
      , iea_parameters_v parameter)
    {
      try
      {
        this.modelCache_local = modelCache;
        this.model_local = model;
        this.parameter_local = parameter;

        SetDataSourceInternal(owner, executionOptions);
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, error);
      }
    }

    private void SetDataSourceInternal(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // Assigning the record pushes its values into every bound control. Most bindings write
        // edits back on each property change, but the where-clause binding uses the default mode
        // and writes back only on validation.
        iea_parameters_vBindingSource.DataSource = parameter_local;
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, error);
      }
    }

    async void SetTranslations()
    {
      try
      {
        ConnectionManager manager = DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass);

        // The metadata fetch runs on the thread pool so the UI stays responsive while it loads.
        DatabaseMetadata metadata = 
          await Task.Run (
              () => manager.GetDatabaseMetadata (ownerClass, executionOptionsClass, null)
              );
        
        List<string> objectDefinitionList = new List<string>() ;

        // If metadata is null, the list stays empty and AddRange adds nothing.
        if (metadata != null)
        {
          // Flattens the object definitions of every container into one list; because the combo
          // box is Sorted, the names appear alphabetically whatever order they arrive in.
          foreach (ObjectDefinition objectDefinition in
            metadata.Values.SelectMany(containerMetadata => containerMetadata.ObjectDefinitions))
          {
            objectDefinitionList.Add(
                  objectDefinition.GetFullQualifiedName (ownerClass, executionOptionsClass, null)
                  );
          }
        }

        prr_list_sourceComboBox.Items.AddRange(
                  objectDefinitionList.ToArray()
                  );
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, error);
      }
    }

    private void DoCopyQuery(object sender, EventArgs e)
    {
      try
      {
        ParameterList parameterList;
        Dictionary<string, DatabaseColumn> aliasToColumnMetadataDictionary;

        // Uses the same builder as the facts button but with different flag arguments; the
        // parameter list and column dictionary it outputs are not used here.
        string sql = Utility.Current.ConstructSqlForParameter(ownerClass, executionOptionsClass, modelCache_local
          , parameter_local
          , out parameterList
          , out aliasToColumnMetadataDictionary
          , true, null, false);

        Utility.Current.SetClipboardText(ownerClass, executionOptionsClass, "itgenccb004", sql);
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, error);
      }
    }

    private void showFactsButton_Click(object sender, EventArgs e)
    {
      try
      {
        // The query is built and shown only when the connection check passes; otherwise a warning
        // is traced and nothing opens.
        if (Utility.Current.CheckConnection(ownerClass, executionOptionsClass))
        {
          ParameterList parameterList;
          Dictionary<string, DatabaseColumn> aliasToColumnMetadataDictionary;

          string sql = Utility.Current.ConstructSqlForParameter(ownerClass, executionOptionsClass, modelCache_local
            , parameter_local
            , out parameterList
            , out aliasToColumnMetadataDictionary
            , false, null, true);

          // The using block disposes the form after the modal dialog closes.
          using (FactsForm factsForm = new FactsForm(ownerClass, executionOptionsClass, false))
          {
            factsForm.SetDataSource(ownerClass, executionOptionsClass, sql, parameterList, parameter_local.prr_list_source);
            factsForm.ShowDialog(this);
          }
        }
        else
        {
          DraritixTrace.WriteLine
            (ownerClass, executionOptionsClass, "Connection not established. Show facts not available.", "itgenmpt001"
            , null, null, null, null, LoggingLevel.Warning);
        }
      }
      catch (Exception error)
      {
        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, error);
      }
    }
  }
}
