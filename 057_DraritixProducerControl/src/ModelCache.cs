/*
 * Holds the state kept for one workbook and its model: the settings, the model and workbook
 * objects, three caches (hook providers, worksheets keyed by a long, block info keyed by a string)
 * and several flags. The constructor stores its three arguments without checks and starts all
 * three caches empty. SetMode and UnsetMode work as a pair that allows only one external feature
 * mode at a time, and UnsetMode returns the parameter given to SetMode. ResetCacheAfterReadModel
 * is to be called after a model read; it clears only the block info cache.
 */
using Draritix.Producer.Windows.Forms;

using Microsoft.Office.Interop.Excel;

using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Draritix.Producer.Control
{
    public class ModelCache
    {
        /// <summary>
        /// Set only through EditMode, whose setter also writes a trace line and may empty
        /// WorksheetPositions.
        /// </summary>
        private bool _editMode;

        private iea_database_v _settings;

        private iea_models_v _model;

        private List<AddInCache> _hookProviders;

        private Dictionary<long, Worksheet> _worksheetPositions;

        private Dictionary<string, BlockInfoCache> _blockInfoCache;

        private bool _modelOutdated;

        private bool _debugMode;

        private bool _validatedEditModePassword;

        private bool _accessPasswordChecked;

        private bool _needFieldsCheck;

        /// <summary>
        /// The private setters mean this and _externalFeatureParameter change only through SetMode
        /// and UnsetMode.
        /// </summary>
        private ExternalFeatureMode _externalFeatureMode;

        private object _externalFeatureParameter;

        private Workbook _workbook;


        public ModelCache(iea_database_v settings, iea_models_v model, Workbook workbook)
        {
            Settings = settings;
            Model = model;
            Workbook = workbook;

            HookProviders = new List<AddInCache>();
            WorksheetPositions = new Dictionary<long, Worksheet>();
            BlockInfoCache = new Dictionary<string, BlockInfoCache>();
            // The comparison is ordinal and case-sensitive, so only the exact text "False" turns
            // the check off. A missing key gives null and "false" in lower case does not match, so
            // both leave it on.
            NeedFieldsCheck = System.Configuration.ConfigurationSettings.AppSettings["NEED_INTERNAL_FIELDS_CHECK"] != "False";
        }

        public iea_database_v Settings
        {
            get
            {
                return _settings;
            }
            internal set
            {
                _settings = value;
            }
        }

        public iea_models_v Model
        {
            get
            {
                return _model;
            }
            private set
            {
                _model = value;
            }
        }

        public List<AddInCache> HookProviders
        {
            get
            {
                return _hookProviders;
            }
            private set
            {
                _hookProviders = value;
            }
        }

        public Dictionary<long, Worksheet> WorksheetPositions
        {
            get
            {
                return _worksheetPositions;
            }
            private set
            {
                _worksheetPositions = value;
            }
        }

        public Dictionary<string, BlockInfoCache> BlockInfoCache
        {
            get
            {
                return _blockInfoCache;
            }
            private set
            {
                _blockInfoCache = value;
            }
        }

        public bool EditMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                _editMode = value;
                Trace.WriteLine(string.Format("Edit mode set to {0}.", _editMode.ToString()));

                //
                // If leaving edit mode and too many worksheets cached, clear completely to save
                // memory.
                if (!_editMode)
                {
                    // Three or more cached worksheets are all dropped, while two or fewer are
                    // kept. Setting EditMode to true never touches this cache.
                    if (WorksheetPositions.Count > 2)
                    {
                        WorksheetPositions.Clear();
                    }
                }
            }
        }

        public bool ModelOutdated
        {
            get
            {
                return _modelOutdated;
            }
            set
            {
                _modelOutdated = value;
            }
        }

        public bool DebugMode
        {
            get
            {
                return _debugMode;
            }
            set
            {
                _debugMode = value;
            }
        }

        public bool ValidatedEditModePassword
        {
            get
            {
                return _validatedEditModePassword;
            }
            set
            {
                _validatedEditModePassword = value;
            }
        }

        public bool AccessPasswordChecked
        {
            get
            {
                return _accessPasswordChecked;
            }
            set
            {
                _accessPasswordChecked = value;
            }
        }

        public bool NeedFieldsCheck
        {
            get
            {
                return _needFieldsCheck;
            }
            set
            {
                _needFieldsCheck = value;
            }
        }

        public ExternalFeatureMode ExternalFeatureMode
        {
            get
            {
                return _externalFeatureMode;
            }
            private set
            {
                _externalFeatureMode = value;
            }
        }

        public object ExternalFeatureParameter
        {
            get
            {
                return _externalFeatureParameter;
            }
            private set
            {
                _externalFeatureParameter = value;
            }
        }

        public Workbook Workbook
        {
            get
            {
                return _workbook;
            }
            private set
            {
                _workbook = value;
            }
        }

        public void SetMode(ExternalFeatureMode mode, object parameter = null)
        {
            // With no mode active, any mode is accepted. With mode A active, passing Nothing is
            // allowed and clears both mode and parameter without UnsetMode's check. Any other mode
            // throws, including A itself, and the state is left unchanged.
            if (ExternalFeatureMode != ExternalFeatureMode.Nothing) { if (mode != ExternalFeatureMode.Nothing) { throw new Exception(string.Format("Mode {0} already set; new mode {1} cannot be set.", ExternalFeatureMode, mode)); } }
            ExternalFeatureMode = mode;
            ExternalFeatureParameter = parameter;
        }

        public object UnsetMode(ExternalFeatureMode mode)
        {
            // The caller must name the mode that is currently set. A mismatch throws before
            // anything is cleared, so the mode and its parameter stay in place.
            if (mode != ExternalFeatureMode) { throw new Exception(string.Format("Mode {0} not set; set mode is {1}.", mode, ExternalFeatureMode)); }

            // The parameter is read before the fields are reset; reading it afterwards would
            // always return null.
            var parameter = ExternalFeatureParameter;
            ExternalFeatureMode = ExternalFeatureMode.Nothing;
            ExternalFeatureParameter = null;

            return parameter;
        }

        public void ResetCacheAfterReadModel()
        {
            // WorksheetPositions and HookProviders are not cleared here, so they carry over from
            // one model read to the next.
            BlockInfoCache.Clear();
            // Rereading the setting discards any change made to NeedFieldsCheck since the last
            // read and restores the configured default.
            NeedFieldsCheck = System.Configuration.ConfigurationSettings.AppSettings["NEED_INTERNAL_FIELDS_CHECK"] != "False";
        }
    }

}
