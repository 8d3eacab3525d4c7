/*
 * Holds the per-document state for a loaded model: the settings object and its first model, mode
 * and password flags, add-in hook providers, a block info lookup, and the scope variables used
 * while publishing. SetMode and UnsetMode work as a guarded pair. A feature mode can only be set
 * while the current one is Undefined, or when Reset is requested, and unsetting must name the
 * current mode. ResetCacheAfterReadModel clears the block lookup after a model read, and
 * ResetCacheBeforePublish starts the publish state afresh.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  /// <summary>
  /// Cached information from the local schema model settings file.
  /// </summary>
  /// <remarks>Don't place Excel, Word or Powerpoint objects in here. External components should
  /// add in in their own specific context.</remarks>
  public class ModelCache
  {
    private icn_database_v _settings;
    private bool _editMode;
    private List<Windows.Forms.AddInCache> _hookProviders;
    bool _modelOutdated;
    bool _debugMode;
    bool _validatedEditModePassword;
    bool _validatedCentralModelPassword;
    bool _needFieldsCheck;
    Dictionary<string, BlockInfoCache> _blockInfoCache;
    private ExternalFeatureMode _externalFeatureMode;
    private object _externalFeatureParameter;
    private object _document;
    private Dictionary<ScopeType, Dictionary<int, ScopeInformation>> _variables;

    private int _scopeDepth;
    private long _highestBlockId;

    public ModelCache(icn_database_v settings, object document)
    {
      Settings = settings;
      Document = document;

      // HookProviders and BlockInfoCache are only assigned here, so they stay non-null for the
      // life of the instance.
      HookProviders = new List<Windows.Forms.AddInCache>();
      BlockInfoCache = new Dictionary<string, BlockInfoCache>();

      Variables = new Dictionary<ScopeType, Dictionary<int, ScopeInformation>>();
      NeedFieldsCheck = false;
    }


    /// <summary>
    /// The complete connection settings.
    /// </summary>
    public icn_database_v Settings
    {
      get { return _settings; }
      internal set { _settings = value; }
    }

    /// <summary>
    /// The single model.
    /// </summary>
    public icn_models_v Model
    {
      get
      {
        // Only the first entry of models is used. A null Settings, a null list or an empty list
        // all give null, so callers must check the result.
        if (Settings != null
          && Settings.models != null
          && Settings.models.Count > 0)
        {
          return Settings.models[0];
        }
        else
        {
          return null;
        }
      }
    }



    public List<Windows.Forms.AddInCache> HookProviders
    {
      get { return _hookProviders; }
      private set { _hookProviders = value; }
    }

    public Dictionary<string, BlockInfoCache> BlockInfoCache
    {
      get { return _blockInfoCache; }
      private set { _blockInfoCache = value; }
    }

    /// <summary>
    /// In edit mode (true) or in data mode (false)?
    /// </summary>
    public bool EditMode
    {
      get
      {
        return _editMode;
      }

      set
      {
        _editMode = value;

        // Every assignment writes a trace line, even when the value does not change.
        Trace.WriteLine(string.Format(Local.CachedModelIsInEditMode, _editMode.ToString()));
      }
    }

    public bool ModelOutdated
    {
      get { return _modelOutdated; }
      set { _modelOutdated = value; }
    }

    public bool DebugMode
    {
      get { return _debugMode; }
      set { _debugMode = value; }
    }

    public bool ValidatedEditModePassword
    {
      get { return _validatedEditModePassword; }
      set { _validatedEditModePassword = value; }
    }

    public bool ValidatedCentralModelPassword
    {
      get { return _validatedCentralModelPassword; }
      set { _validatedCentralModelPassword = value; }
    }

    public bool NeedFieldsCheck
    {
      get { return _needFieldsCheck; }
      set { _needFieldsCheck = value; }
    }

    public ExternalFeatureMode ExternalFeatureMode
    {
      get { return _externalFeatureMode; }
      private set { _externalFeatureMode = value; }
    }

    public object ExternalFeatureParameter
    {
      get { return _externalFeatureParameter; }
      private set { _externalFeatureParameter = value; }
    }

    public object Document
    {
      get { return _document; }
      private set { _document = value; }
    }

    public void SetMode(ExternalFeatureMode mode, object parameter = null)
    {
      // Reset skips the Undefined check and overwrites any active mode. For example, after
      // SetMode(A), calling SetMode(B) throws, but SetMode(Reset) succeeds. The mode is then
      // Reset, so UnsetMode(Reset) is needed to return to Undefined.
      if (this.ExternalFeatureMode == ExternalFeatureMode.Undefined
        || mode == ExternalFeatureMode.Reset)
      {
        this.ExternalFeatureMode = mode;

        ExternalFeatureParameter = parameter;

        return;
      }

      throw new Exception(string.Format(Local.UnableToSetModeReasonExisting, this.ExternalFeatureMode, mode));
    }

    public object UnsetMode(ExternalFeatureMode mode)
    {
      // The caller must name the active mode. If A is active, UnsetMode(B) throws and leaves A and
      // its parameter in place.
      if (mode != this.ExternalFeatureMode)
      {
        throw new Exception(string.Format(
          Local.UnableToUnsetModeReasonWrong,
          mode,
          this.ExternalFeatureMode));
      }

      // The parameter is captured before it is cleared, so the caller gets back what SetMode
      // stored.
      var result = ExternalFeatureParameter;

      this.ExternalFeatureMode = ExternalFeatureMode.Undefined;
      ExternalFeatureParameter = null;

      return result;
    }

    public void ResetCacheAfterReadModel()
    {
      // Clear keeps the same dictionary instance, so anyone holding a reference to BlockInfoCache
      // also sees it empty.
      this.BlockInfoCache.Clear();
      NeedFieldsCheck = false;
    }

    public Dictionary<ScopeType, Dictionary<int, ScopeInformation>> Variables
    {
      get { return _variables; }
      private set { _variables = value; }
    }

    public int ScopeDepth
    {
      get { return _scopeDepth; }
      set { _scopeDepth = value; }
    }

    public long HighestBlockId
    {
      get
      {
        return _highestBlockId;
      }

      set
      {
        _highestBlockId = value;
      }
    }

    /// <summary>
    /// Resets the cache that is maintained during the publish.
    /// </summary>
    public void ResetCacheBeforePublish()
    {
      // A new dictionary is assigned rather than clearing the old one, so a reference taken to the
      // previous Variables keeps its old scopes.
      this.Variables = new Dictionary<ScopeType, Dictionary<int, ScopeInformation>>();
      this.ScopeDepth = 0;
      this.HighestBlockId = 0;
    }
  }
}
