/*
 * Edits one resource row through data-bound controls and lets the user lock individual fields. The
 * constructor builds the controls and one Locker per lockable field; SetDataSource stores the
 * model, cache and resource, then Rebind fills the language list, binds the resource and refreshes
 * every Locker. The Locker delegates read the resource field when they run, so they act on
 * whatever SetDataSource last stored.
 */
using Draritix.Producer.Windows.Forms;
using Draritix.Windows.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Composition.Editors
{
    /// <summary>
    /// Editor for resource naming.
    /// </summary>
    public partial class ResourceEdit : EditorBase
    {
        /// <summary>
        /// One entry per lockable field, walked by Rebind after each new resource is bound.
        /// </summary>
        private List<Locker> lockers;
        /// <summary>
        /// Row being edited; null until SetDataSource runs, so the Locker delegates must not be
        /// called before then.
        /// </summary>
        private icn_resources_v resource;
        #region Constructor

        public ResourceEdit()
        {
            // Shared by all four lockers; it reads rse_from_central_model_flag from the current
            // resource each time it is called rather than capturing a value.
            Func<bool> isResourceExported =
                delegate()
                {
                    return resource.rse_from_central_model_flag;
                };

            try
            {
                InitializeComponent();

                // Each Locker ties an input control to its picture box and to a setter/getter pair
                // over one rse_lock_* flag of the resource, plus the shared exported check.
                lockers =
                    new List<Locker>(
                        new Locker[]
                    {
                        new Locker(
                            this,
                            textBoxName,
                            nameLockerButton,
                            delegate(bool b)
                            {
                                resource.rse_lock_name = b;
                            },
                            delegate()
                            {
                                return resource.rse_lock_name;
                            },
                            isResourceExported),
                        new Locker(
                            this,
                            richTextBoxCommentary,
                            valueLockerButton,
                            delegate(bool b)
                            {
                                resource.rse_lock_description = b;
                            },
                            delegate()
                            {
                                return resource.rse_lock_description;
                            },
                            isResourceExported),
                        new Locker(
                            this,
                            richTextBoxDescription,
                            descriptionLockerButton,
                            delegate(bool b)
                            {
                                resource.rse_lock_value = b;
                            },
                            delegate()
                            {
                                return resource.rse_lock_value;
                            },
                            isResourceExported),
                        new Locker(
                            this,
                            comboBoxLanguage,
                            languageLockerButton,
                            delegate(bool b)
                            {
                                resource.rse_lock_language = b;
                            },
                            delegate()
                            {
                                return resource.rse_lock_language;
                            },
                            isResourceExported),
                    });
            }
            catch (Exception exception)
            {
                // The exception goes to the application-wide handler and is not rethrown, so
                // construction still returns a control.
                bool reThrow = Utility.Current.HandleUnexpectedException(exception, false, null, false);
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// Entry point for showing a resource; callers supply all three objects together, and any
        /// failure during binding is passed to the shared handler instead of propagating.
        /// </summary>
        public void SetDataSource(
            ModelCache        modelCache,
            icn_models_v model,
            icn_resources_v resource)
        {
            try
            {
                this.Model = model;
                this.ModelCache = modelCache;
                // Must be stored before Rebind, which binds this object and has the lockers read
                // its flags.
                this.resource = resource;

                // Rebinding on every call replaces the previous resource in the binding source and
                // the lockers.
                Rebind();
            }
            catch(Exception exception)
            {
                var reThrow = Utility.Current.HandleUnexpectedException(exception, false, null, false);
            }
        }

        #endregion

        #region Implementation

        private void Rebind()
        {
            try
            {
                var ds = bindingSourceLanguageList;

                // Rebuilt on each Rebind, so the display texts come from DataContext translations
                // at that moment; the all entry stands beside the individual language codes.
                var languageList =
                    new Dictionary<icn_resources_vRse_language, string>()
                    {
                        { icn_resources_vRse_language.all,                      DataContext.Current.Translations.fenladex_language_independent_flag },
                        { icn_resources_vRse_language.ar,                       DataContext.Current.Translations.fenladex_arabic },
                        { icn_resources_vRse_language.de,                       DataContext.Current.Translations.fenladex_german },
                        { icn_resources_vRse_language.en,                       DataContext.Current.Translations.fenladex_english },
                        { icn_resources_vRse_language.es,                       DataContext.Current.Translations.fenladex_spanish },
                        { icn_resources_vRse_language.fr,                       DataContext.Current.Translations.fenladex_french },
                        { icn_resources_vRse_language.hi,                       DataContext.Current.Translations.fenladex_hindi },
                        { icn_resources_vRse_language.it,                       DataContext.Current.Translations.fenladex_italian },
                        { icn_resources_vRse_language.ja,                       DataContext.Current.Translations.fenladex_japanese },
                        { icn_resources_vRse_language.nl,                       DataContext.Current.Translations.fenladex_dutch },
                        { icn_resources_vRse_language.pt,                       DataContext.Current.Translations.fenladex_portuguese },
                        { icn_resources_vRse_language.ru,                       DataContext.Current.Translations.fenladex_russian },
                        { icn_resources_vRse_language.zh,                       DataContext.Current.Translations.fenladex_chinese }
                    };

                // Filling the language list before the model is bound means the combo already
                // holds its items when the binding pushes rse_language into SelectedValue.
                ds.DataSource = languageList;

                // Replaces the design-time type with the live row; the bindings on name,
                // description, comments and language then read from and write to it.
                bindingSourceModel.DataSource = resource;

                // Runs after binding so each Locker reflects the lock flags of the newly assigned
                // resource rather than the previous one.
                foreach(var locker in lockers)
                {
                    locker.Update();
                }
            }
            catch(Exception exception)
            {
                var reThrow = Utility.Current.HandleUnexpectedException(exception, false, null, false);
            }
        }

        #endregion
    }
}
