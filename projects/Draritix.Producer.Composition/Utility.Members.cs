// Utility's members that its callers in 054 and 056 name and no file of 054 holds, written from their callers and the
// files beside them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  public abstract partial class Utility
  {
    /// <summary>
    /// The utility of the add-in that runs (the Word add-in's ApplicationUtility sets it, as UtilityBase's).
    /// </summary>
    public static new Utility Current
    {
      get { return UtilityBase.Current as Utility; }
      set { SetCurrent(Draritix.Basics.GlobalState.ForMethod(nameof(Current)), Draritix.Basics.ExecutionOptions.Current, value); }
    }

    // The document's side, which each Office add-in's utility overrides (the Word add-in's ApplicationUtility).
    public abstract bool HasRepository(object document);
    public abstract void SaveRepository(object document);
    public abstract void CreateRepository(object document);
    protected abstract String GetRepositoryContents(object document);
    protected abstract Int64 GetRepositoryVersion(object document);
    protected abstract void SetRepositoryContents(object document, String contents);
    protected abstract void SetRepositoryVersion(object document, Int64 version);
    public abstract String GetDocumentPath(object document);
    public abstract void UnprotectDocument(object document);
    public abstract void ProtectDocument(object document);
    public abstract void RemoveRepository(object document);
    public abstract void HideRepository(object document);
    public abstract void ShowRepository(object document);
    public abstract void RegisterVbaReference(object document, String fileName);
    public abstract void ExecuteMacro(object document, String macro);
    public abstract Boolean SaveDocument(object document);
    public abstract String SaveDocumentToTemp(object document);
    public abstract String GetExtensionForDocument(object document);
    public abstract Boolean CanDocumentBeEdited(object document);
    public abstract void CloseDocument(object document);
    public abstract void PublishWorkProcedure(object sourceDocument, object destinationDocument, Boolean closeSourceDocument, object sender, BackgroundWorker backgroundWorker, DoWorkEventArgs e);
    public abstract Dictionary<string, Object> GetDocumentProperties(object document);

    /// <summary>
    /// The model caches of the open documents, by document.
    /// </summary>
    private readonly Dictionary<object, ModelCache> _modelCache = new Dictionary<object, ModelCache>();

    /// <summary>
    /// The hooks' assemblies loaded so far, by the full path of their file.
    /// </summary>
    private readonly Dictionary<string, Assembly> vi = new Dictionary<string, Assembly>();

    /// <summary>
    /// Whether the document's repository is in the current format, which ReadAndInitializeModel reads.
    /// </summary>
    public bool IsDocumentRepositoryCompatible(object document)
    {
      return GetRepositoryVersion(document) == (long)icn_utility_tools.version_current;
    }

    /// <summary>
    /// The number of actions that run now (publishing, reading a model): each true opens one, each false closes one.
    /// </summary>
    private int currentActions;

    /// <summary>
    /// Whether an action runs now; set true when one starts and false when it ends.
    /// </summary>
    public bool SystemCurrentlyWorking
    {
      get { return currentActions > 0; }
      set
      {
        if (value)
        {
          currentActions++;
        }
        else
        {
          currentActions--;
        }
      }
    }

    /// <summary>
    /// The directory where the hooks' assemblies, compiled or fetched, are written and loaded from.
    /// </summary>
    public string ExtensionDirectory
    {
      get { return Path.Combine(FileLocations.GetApplicationTempDirectory(owner, executionOptions), "extensions"); }
    }

    /// <summary>
    /// The directory where documents opened from the repository (templates, copies to publish) are written.
    /// </summary>
    public string ApplicationTempModelDirectory
    {
      get { return Path.Combine(FileLocations.GetApplicationTempDirectory(owner, executionOptions), "models"); }
    }

    /// <summary>
    /// The name of the document property that holds the document's file name.
    /// </summary>
    public readonly string FILE_NAME_DOCUMENT_PROPERTY = "FileName";

    /// <summary>
    /// The names of the document properties that hold the repository's custom XML part id and its version.
    /// </summary>
    public const string REPOSITORY_PROPERTY_NAME = "repository";

    public const string VERSION_PROPERTY_NAME = "version";

    /// <summary>
    /// The system parameters that the ribbon's building blocks offer, by branch (each Office add-in's utility adds its
    /// own, such as the document's properties).
    /// </summary>
    public Draritix.Data.Tree<string, SystemParameterWrapper> SystemParameters { get; } = new Draritix.Data.Tree<string, SystemParameterWrapper>();

    /// <summary>
    /// A file name in the directory with the extension that no file has yet, the name given if it is free.
    /// </summary>
    public string GetNonExistingFileName(string directory, string extension, string fileName)
    {
      Directory.CreateDirectory(directory);
      return Draritix.Basics.FileBasicUtility.GetNonExistingFileName(owner, executionOptions, directory, extension, fileName);
    }

    /// <summary>
    /// The last step of the repository's conversion: the version 7 repository in the current format, which holds the same
    /// tables under the same names.
    /// </summary>
    private icn_database_v MigrateV7ToV8(RepositoryV7.icn_database_v originalIcnDatabaseV)
    {
      return icn_database_v.Deserialize(originalIcnDatabaseV.Serialize());
    }

    /// <summary>
    /// The extension of a model exported from the model editor: its repository's XML.
    /// </summary>
    public string DRARITIX_COMPOSITION_CENTRAL_MODEL_EXTENSION
    {
      get { return "xml"; }
    }

    /// <summary>
    /// A hook file's size in human units; no text when the size is not known.
    /// </summary>
    public string GetByteText(long? bytes)
    {
      return bytes.HasValue ? Draritix.Basics.ProgressFileLines.FormatBytes(bytes.Value) : string.Empty;
    }

    /// <summary>
    /// The checksum of a hook file's content, as the hooks' checksums are computed when they are loaded.
    /// </summary>
    public string DetermineChecksum(byte[] content)
    {
      return Draritix.Basics.Encryption.DetermineChecksum(owner, executionOptions, content);
    }

    /// <summary>
    /// The name of the method that called the caller (the template parser traces who sets its skipping).
    /// </summary>
    public string GetCallingMethod()
    {
      return new System.Diagnostics.StackFrame(2).GetMethod()?.Name;
    }

    /// <summary>
    /// Whether the model's active hooks that load from a file find it, at its location or beside the model's document
    /// (where the hooks are loaded from); a hook that does not is reported, and the model is not valid.
    /// </summary>
    public bool ValidateHookLocations(ModelCache modelCache)
    {
      bool valid = true;

      foreach (icn_hooks_v hook in Current.GetHooks(modelCache.Settings))
      {
        if (!hook.hok_active_flag
            || !string.IsNullOrEmpty(hook.hok_definition)
            || hook.hok_document_id != null
            || string.IsNullOrEmpty(hook.hok_location_url)
            || File.Exists(hook.hok_location_url)
            || (!Path.IsPathRooted(hook.hok_location_url) && modelCache.Document != null
                && File.Exists(Path.Combine(Current.GetDocumentPath(modelCache.Document), hook.hok_location_url))))
        {
          continue;
        }

        Current.HandleUnexpectedException(new Exception(string.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_cannot_find_hook_file, hook.hok_code, hook.hok_location_url)));
        valid = false;
      }

      return valid;
    }

    /// <summary>
    /// Adds to the block the fields of its query's columns that it does not hold yet, read from the query's metadata
    /// (not from the cache).
    /// </summary>
    public void RefreshFields(ModelCache modelCache, icn_blocks_v block)
    {
      Current.ConstructSql(modelCache, block, out _, out Dictionary<string, Draritix.Data.FieldDefinition> columns, false, null, false, false);

      var fields = Current.GetFields(modelCache.Settings);

      foreach (string column in columns.Keys)
      {
        if (!fields.Exists(f => f.blk_id == block.blk_id && string.Equals(f.fid_name, column, StringComparison.OrdinalIgnoreCase)))
        {
          Current.AddField(modelCache.Settings, block, new icn_fields_v { fid_name = column });
        }
      }
    }
  }
}
