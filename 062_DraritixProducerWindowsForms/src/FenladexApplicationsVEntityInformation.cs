/*
 * Tells the forms how to show and handle applications and exports an application's repository data
 * to a pair of loader files, a control file (.ctl) and a data file (.dat). The presentation
 * members return constants, resource icons, new forms and a query on the application prefix, and
 * keep no state. SqlLoaderExecute runs on its own. After an access check it asks for both file
 * names through one save dialog shown twice, then fetches both texts from the action procedures,
 * writes them and reports the two paths.
 */
using Resources = Draritix.Producer.Windows.Forms.Properties.Resources;
using Draritix.Data;
using System.Drawing;
using Draritix.Producer.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Draritix.Basics;
using System;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Application with a fully detailed set of properties.
  /// </summary>
  public class FenladexApplicationsVEntityInformation
      : EntityInformation<FenladexApplicationsVEntity>
  {
    public override string DetailsFunction
    {
      get { return "fenladex_application_details"; }
    }

    public override string ListFunction
    {
      get { return "fenladex_application_list"; }
    }

    /// <summary>
    /// Reports the singular small icon for the merged type by language. Must be fast.
    /// </summary>
    /// <param name="owner">Global state of the client application.</param>
    /// <param name="executionOptions">Execution options of the client application.</param>
    public override Image GetIconSmallSingular(
          GlobalState owner,
    ExecutionOptions executionOptions)
    {
      return Resources.application_16;
    }

    public override Image GetIconMediumSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.application_32;
    }

    public override Image GetIconLargeSingular(
          GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return Resources.application_64;
    }

    public override void InitializeNew(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexApplicationsVEntity entity)
    {
      if (entity == null)
      {
        return;
      }

      if (!entity.IsNew)
      {
        return;
      }
    }

    /// <summary>
    /// Static, so no instance is needed. The application must not be null, because its flag, prefix
    /// and code are read. Cancelling either dialog returns without writing any file, and no
    /// exception reaches the caller.
    /// </summary>
    public static void SqlLoaderExecute(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexApplicationsVEntity application,
      RepositoryExportType exportType)
    {
      try
      {
        // Check security.
        UtilityBase.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_studio_distribute_sqlloader");

        // A deployed application gets no suffix. An undeployed one gets '_repository' appended to
        // the suggested name, and so does a null flag, which GetValueOrDefault turns into false.
        var deployedStatus = application.apn_deployed_flag.GetValueOrDefault()
            ? ""
            : "_repository";

        // The same dialog serves both prompts, so the file name and filter are reset between them.
        // The using block disposes the dialog whether the export completes, is cancelled or
        // throws.
        using (var fd = UtilityBase.Current.GetSaveFileDialog("studio-repository"))
        {
          string prefix;
          string representationType;
          string description = null;
          // Each export type sets the dialog title, the filter label and a suggested base name of
          // prefix, lower-cased type word and deployed suffix. For example, prefix 'abc' on an
          // undeployed Metadata export, with the type word 'metadata', gives
          // 'abc_metadata_repository'.
          switch (exportType)
          {
            case RepositoryExportType.Metadata:
              fd.Title = DataContext.Current.Translations.fenladex_provide_file_prefix_for_metadata_files;
              prefix = DataContext.Current.Translations.fenladex_metadata_file_prefix;
              description = $"{application.apn_prefix}_{DataContext.Current.Translations.fenladex_metadata.ToLower()}{deployedStatus}";
              representationType = DataContext.Current.Translations.fenladex_metadata;
              break;
            case RepositoryExportType.Seed:
              fd.Title = DataContext.Current.Translations.fenladex_provide_file_prefix_for_seed_files;
              prefix = DataContext.Current.Translations.fenladex_seed_file_prefix;
              description = $"{application.apn_prefix}_{DataContext.Current.Translations.fenladex_seed.ToLower()}{deployedStatus}";
              representationType = DataContext.Current.Translations.fenladex_seed;
              break;
            case RepositoryExportType.Translations:
              fd.Title = DataContext.Current.Translations.fenladex_provide_file_prefix_for_translation_files;
              prefix = DataContext.Current.Translations.fenladex_translation_file_prefix;
              description = $"{application.apn_prefix}_{DataContext.Current.Translations.fenladex_seed.ToLower()}_i18n{deployedStatus}";
              representationType = DataContext.Current.Translations.fenladex_translations;
              break;
            case RepositoryExportType.Specification:
              fd.Title = DataContext.Current.Translations.fenladex_provide_file_prefix_for_specification_files;
              prefix = DataContext.Current.Translations.fenladex_specification_file_prefix;
              description = $"{application.apn_prefix}_{DataContext.Current.Translations.fenladex_specification.ToLower()}{deployedStatus}";
              representationType = DataContext.Current.Translations.fenladex_specification;
              break;
            // Any other export type keeps the dialog's existing title and leaves description null.
            // Null interpolates as empty text, so the suggested name starts as just '.ctl'.
            default:
              prefix = "";
              representationType = null;
              break;
          }

          fd.FileName = FileBasicUtility.GetNormalizedFileName(
              owner,
              executionOptions,
              $"{description}.ctl",
              100,
              false,
              "_",
              true,
              "",
              true,
              "");
          fd.Filter = $"{prefix} (*.ctl)|*.ctl";

          if (fd.ShowDialog() == DialogResult.OK)
          {
            var controlFile = fd.FileName;

            // The data file name is proposed from the chosen control file's base name without its
            // folder, so 'abc_metadata.ctl' suggests 'abc_metadata.dat'; the user may still change
            // it.
            fd.FileName = FileBasicUtility.GetNormalizedFileName(
                owner,
                executionOptions,
                $"{Path.GetFileNameWithoutExtension(controlFile)}.dat",
                100,
                false,
                "_",
                true,
                "",
                true,
                "");
            fd.Filter = $"{prefix} (*.dat)|*.dat";

            // Nothing is generated or written until both file names are confirmed.
            if (fd.ShowDialog() == DialogResult.OK)
            {
              // The control text is requested only after the data file is chosen, because the data
              // file's base name is passed in. The control file is written as ASCII, and the data
              // file through the default overload.
              string text = DataContext.Current.ActionProcedures.SqlLoaderExportCtl(
                            owner,
                            executionOptions,
                            application.apn_code,
                            Path.GetFileNameWithoutExtension(fd.FileName),
                            exportType);
              FileBasicUtility.WriteAllTextToFile(
                                owner,
                                executionOptions,
                                controlFile,
                                text,
                                false,
                                Encoding.ASCII);

              var dataFile = fd.FileName;
              // The data text is fetched with the same application code, base name and export type
              // as the control text.
              text = DataContext.Current.ActionProcedures.SqlLoaderExportData(
                            owner,
                            executionOptions,
                            application.apn_code,
                            Path.GetFileNameWithoutExtension(dataFile),
                            exportType);
              FileBasicUtility.WriteAllTextToFile(
                                owner,
                                executionOptions,
                                dataFile,
                                text);

              // The translated template receives the export type, the application code, and both
              // paths on a new line joined by the translated plus word.
              string message = StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_exporttype_of_application_x_saved_to_file,
                            exportType,
                            application.apn_code,
                            $"\r\n{controlFile} {DataContext.Current.Translations.fenladex_plus_sign_word} {dataFile}.");

              GenericUIHelper.ReportMessage(
                                owner,
                                executionOptions,
                                null,
                                message,
                                null,
                                null,
                                MessageType.Information,
                                "itgenaen001");
            }
          }
        }
      }
      catch (Exception exception)
      {
        // Any exception from the steps above is reported here and not rethrown.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    public override QueryObject QueryObjectSimilarEntities(
      GlobalState owner,
      ExecutionOptions executionOptions,
      FenladexApplicationsVEntity entity)
    {
      QueryObject queryObject;

      // Builds a new query for applications that share the given application's prefix, sorted by
      // code. A null entity throws when its prefix is read.
      queryObject = new QueryObject();

      queryObject.AddFilter(owner, executionOptions, FenladexApplicationsVFields.Current.apn_prefix, CompareOperator.Equals, entity.apn_prefix);
      queryObject.AddSort(owner, executionOptions, FenladexApplicationsVFields.Current.apn_code);

      return queryObject;
    }

    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new ApplicationEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new ApplicationSummaryForm();
    }
  }
}
