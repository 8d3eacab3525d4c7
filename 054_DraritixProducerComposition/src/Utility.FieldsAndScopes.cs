/*
 * Resolves named values for document composition and guards a document's model behind optional
 * passwords. Field lookups walk a per-document cache of scope blocks from the innermost block
 * outward. Parameters are matched by name from the model settings, and their values can be
 * expanded in place through the expression evaluator. Nearly every entry point starts from
 * GetModelCache, which reads the repository into a per-document dictionary on first use and reuses
 * that entry until RemoveRepositorySettings drops it. UpgradeRepository converts older repository
 * contents to layout version 3 and writes them back when the version rose.
 */
namespace Draritix.Producer.Composition {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Xml.Xsl;
    using System.Xml;
    using System.Xml.XPath;
    using System.IO;
    using System.Xml.Schema;
    using System.Collections;
    using Draritix.Producer.Data;
    using Draritix.Producer.Windows.Forms;

    public abstract partial class Utility : UtilityBase {
        #region Public members

        /// <summary>
        /// Looks up a field by name within the scope type chosen by the prefix. An optional alias
        /// restricts the search to blocks carrying that alias. Returns either the stored value or,
        /// for the all and unique prefixes, a comma-joined list.
        /// </summary>
        public object EvaluateField(object document, string name, string alias, string prefix)
        {
            Debug.Assert(!string.IsNullOrEmpty(name));

            ModelCache modelCache = Current.GetModelCache(document);
            Debug.Assert(modelCache != null);

            // The assert disappears in release builds, so this guard keeps a null name from
            // failing on ToLower. The lowercased name is the key used in the block lookup below,
            // while the alias is compared ignoring case separately.
            if (!string.IsNullOrEmpty(name)) {
                name = name.ToLower();
            }

            Trace.WriteLine("EvaluateField(" + name + ", " + alias + ", " + prefix + ", " + modelCache.ScopeDepth + ")");

            ScopeType scope = Current.ConvertPrefixToScopeType(prefix);

            Dictionary<int, ScopeInformation> scopeDictionary;
            // A scope type with no block dictionary yields null for ordinary prefixes, but a
            // SYSTEM lookup treats the absence as an error.
            if (!modelCache.Variables.TryGetValue(scope, out scopeDictionary)) {
                if (scope != ScopeType.SYSTEM)
                    return null;

                throw new Exception(string.Format(DataContext.Current.Translations.fenladex_composition_cannot_find_field, name));
            }

            int currentBlock;
            // Non-current scopes start at the current nesting depth. The current scope starts at
            // the highest block id, converted to int; Convert.ChangeType throws if that id does
            // not fit in an int.
            if (scope != ScopeType.Current) {
                currentBlock = modelCache.ScopeDepth;
            }
            else {
                currentBlock = (int)Convert.ChangeType(modelCache.HighestBlockId, typeof(int));
            }

            // Blocks are searched from the starting id down to 1, so an inner block's value
            // shadows an outer one. For example, starting at 3, blocks 3, 2 and 1 are tried in
            // that order, and block 0 is never examined.
            while (currentBlock >= 1) {
                ScopeInformation currentBlockScope;
                // A block is considered only if it exists, is not null, and either no alias was
                // asked for or its alias matches ignoring case.
                if (scopeDictionary.TryGetValue(currentBlock, out currentBlockScope) && currentBlockScope != null && (string.IsNullOrEmpty(alias) || string.Equals(currentBlockScope.Alias, alias, StringComparison.InvariantCultureIgnoreCase))) {
                    object scopeGetValue;
                    if (currentBlockScope.TryGetValue(name, out scopeGetValue)) {
                        // For all and unique, the stored value must be a collection; anything else
                        // throws on the cast. Its items are joined with ", ", so items 3, 5 and 7
                        // give "3, 5, 7", and an empty collection gives an empty string.
                        if (scope != ScopeType.All && scope != ScopeType.Unique) {
                            Trace.WriteLine("EvaluateField: value " + scopeGetValue + " found for " + name + " in scope.");
                            return scopeGetValue;
                        }
                        else {
                            StringBuilder valueList = new StringBuilder();

                            bool addSeparator = false;
                            foreach (object content in ((ICollection)scopeGetValue))
                            {
                                if (addSeparator) {
                                    valueList.Append(", ");
                                }
                                else {
                                    addSeparator = true;
                                }

                                valueList.Append(content);
                            }

                            return valueList.ToString();
                        }
                    }
                    else if (!string.IsNullOrEmpty(alias)) {
                        Trace.WriteLine("EvaluateField: matching alias but cannot find " + name + " in scope.");
                        throw new Exception(string.Format(DataContext.Current.Translations.fenladex_composition_cannot_find_field, name));
                    }
                }

                --currentBlock;
            }

            // Reached when no block from the start down to 1 held the field.
            Trace.WriteLine("EvaluateField: cannot find " + name + " in scope.");
            throw new Exception(string.Format(DataContext.Current.Translations.fenladex_composition_cannot_find_field, name));
        }


        /// <summary>
        /// Returns the value of the first settings parameter whose name matches ignoring case, so a
        /// duplicate name resolves to whichever comes first. Throws a translated error when none
        /// matches.
        /// </summary>
        private object ResolveParameter(object document, string name) {
            Debug.Assert(document != null);
            Debug.Assert(!string.IsNullOrEmpty(name));

            Trace.WriteLine("ResolveParameter(" + name + ")");

            ModelCache modelCache = Current.GetModelCache(document);
            Debug.Assert(modelCache != null);

            var parameters = Current.GetParameters(modelCache.Settings);

            IEnumerable<icn_parameters_v> parameterIterator = parameters
                .Where(x => string.Equals(name, x.prr_name, StringComparison.InvariantCultureIgnoreCase));

            icn_parameters_v parameter = parameterIterator.FirstOrDefault();
            if (parameter != null) {
                Trace.WriteLine(string.Format("Parameter '{0}' found by name '{1}'.", parameter.prr_value, name));
                return parameter.prr_value;
            }

            Trace.WriteLine(string.Format("Parameter with name '{0}' not found.", name));
            throw new Exception(string.Format(DataContext.Current.Translations.fenladex_composition_cannot_find_parameter, name));
        }


        /// <summary>
        /// Serializes the settings to XML and runs a one-template XSLT over it. The template
        /// matches each child node of a root element named xml, and the result is the transformed
        /// output as a string. A null document returns null.
        /// </summary>
        private object ConvertToXml(icn_database_v document, string xpath) {
            try {
                if (document == null) {
                    return null;
                }

                String databaseXml = document.Serialize();

                String xsltTemplateParts = @"<?xml version='1.0' encoding='UTF-8'?>
                    <xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'>
                    <xsl:output method='xml' encoding='UTF-8' indent='yes'/>
                    <xsl:template match='/xml/node()'>
                            {0}
                    </xsl:template>
                    </xsl:stylesheet>";
                // The xpath argument is spliced verbatim into the template body, so it must be
                // valid XSLT content for that position, or Load will throw.
                String xsltTemplate = String.Format(xsltTemplateParts, xpath);

                XslCompiledTransform transformTemplate = new XslCompiledTransform();

                transformTemplate.Load(new XmlTextReader(new StringReader(xsltTemplate)));
                XsltArgumentList arguments= new XsltArgumentList();
                String result = String.Empty;
                XPathDocument xpathDocument= new XPathDocument(new StringReader(databaseXml));

                using (StringWriter stringWriter = new StringWriter()) {
                    transformTemplate.Transform(xpathDocument, arguments, stringWriter);
                    result = stringWriter.ToString();
                } // using (StringWriter sw = new StringWriter())

                return result;
            }
            catch (Exception) {
                throw;
            }
        }


        /// <summary>
        /// Overwrites each non-empty parameter value with the result of evaluating it as an
        /// expression, working in place on the settings object. Null or empty values are left
        /// untouched, and null settings or an empty list return at once.
        /// </summary>
        public void ExpandParameters(object document, icn_database_v settings) {
            Debug.Assert(document != null);
            Debug.Assert(settings != null);

            if (settings == null || settings.parameters == null || settings.parameters.Count <= 0)
                return;

            foreach(var parameter in settings.parameters)
            {
                if (!string.IsNullOrEmpty(parameter.prr_value)) {
                    parameter.prr_value = Current.EvaluateExpression(document, parameter.prr_value, ValueOfCasing.Normal);
                }
            }
        }
 

        /// <summary>
        /// Empties the shared system variable cache so later lookups cannot reuse values cached
        /// before this call.
        /// </summary>
        public void ResetSystemVariableCache() {
            systemVariableCacheDictionary.Clear();
        }


        /// <summary>
        /// Matching ignores case. Any unrecognised, null or empty prefix falls back to Current, so
        /// this method never produces SYSTEM.
        /// </summary>
        public ScopeType ConvertPrefixToScopeType(string prefix) {
            if (!String.IsNullOrEmpty(prefix)) {
                switch (prefix.ToLower()) {
                    case "all":
                        return ScopeType.All;
                    case "first":
                        return ScopeType.First;
                    case "greatest":
                        return ScopeType.Greatest;
                    case "last":
                        return ScopeType.Last;
                    case "least":
                        return ScopeType.Least;
                    case "next":
                        return ScopeType.Next;
                    case "previous":
                        return ScopeType.Previous;
                    case "unique":
                        return ScopeType.Unique;
                }
            } // if (!String.IsNullOrEmpty(prefix))

            return ScopeType.Current;
        }

        /// <summary>
        /// Inverse of ConvertPrefixToScopeType for the named prefixes, so "ALL" maps to All and
        /// back to "all". Current and any other value, SYSTEM included, map to "current".
        /// </summary>
        public string ConvertScopeTypeToPrefix(ScopeType scope) {
            switch (scope) {
                case ScopeType.All:
                    return "all";
                case ScopeType.First:
                    return "first";
                case ScopeType.Last:
                    return "last";
                case ScopeType.Least:
                    return "least";
                case ScopeType.Greatest:
                    return "greatest";
                case ScopeType.Next:
                    return "next";
                case ScopeType.Previous:
                    return "previous";
                case ScopeType.Unique:
                    return "unique";
            } // switch (scope)

            return "current";
        }

        /// <summary>
        /// Returns true without prompting when the model has no edit password or the cache records
        /// it as already validated. Otherwise a modal dialog decides, and only OK grants access.
        /// Any exception goes to the unexpected-exception handler and denies access.
        /// </summary>
        public bool CheckModelEditPassword(object document) {
            try {
                ModelCache modelCache = Current.GetModelCache(document);
                if (modelCache == null         ||
                    modelCache.Settings == null) { return false; }

                icn_models_v model = Current.GetModel(modelCache.Settings);

                if (string.IsNullOrEmpty(model.mdl_password_edit_model)) { return true; }
                if (modelCache.ValidatedEditModePassword) { return true; }

                ModelEditPasswordForm form = new ModelEditPasswordForm();
                form.SetDataSource(modelCache, model);
                if (form.ShowDialog() == DialogResult.OK) { return true; }

                // User will either not edit or close down.
                return false;
            }
            catch (Exception e) {
                bool dummy = Current.HandleUnexpectedException(e);
            }

            return false;
        }


        /// <summary>
        /// Same gate as CheckModelEditPassword, but for the central-model unlock password and its
        /// own validated flag in the cache.
        /// </summary>
        public bool CheckCentralModelLockPassword(object document) {
            try {
                ModelCache modelCache = Current.GetModelCache(document);
                if (modelCache == null         ||
                    modelCache.Settings == null) { return false; }

                icn_models_v model = Current.GetModel(modelCache.Settings);

                if (string.IsNullOrEmpty(model.mdl_password_unlock_central_model)) { return true; }
                if (modelCache.ValidatedCentralModelPassword) { return true; }

                UnlockCentralModelPasswordForm form = new UnlockCentralModelPasswordForm();
                form.SetDataSource(modelCache, model);
                if (form.ShowDialog() == DialogResult.OK) { return true; }

                // User will either not edit or close down.
                return false;
            }
            catch (Exception e) {
                bool dummy = Current.HandleUnexpectedException(e);
            }

            return false;
        }


        /// <summary>
        /// Shows the valid-model message only when the connection check succeeds; a missing cache
        /// or settings shows nothing. Exceptions go to the unexpected-exception handler.
        /// </summary>
        public void ValidateRepository(object document) {
            try {
                ModelCache modelCache = Current.GetModelCache(document);
                if (modelCache == null         ||
                    modelCache.Settings == null) { return; }

                if (Current.CheckConnection(true, false)) {
                    DialogResult dialogResult = MessageBox.Show(DataContext.Current.Translations.fenladex_model_is_valid, Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception e) {
                bool dummy = Current.HandleUnexpectedException(e);
            }
        }
       

        /// <summary>
        /// Dropping the entry makes the next GetModelCache call read the repository again. Removing
        /// a document that has no entry is harmless.
        /// </summary>
        public void RemoveRepositorySettings(object document) {
            bool dummy = _modelCache.Remove(document);
        }
       

        /// <summary>
        /// Loads lazily, relying on ReadRepository to add the document's entry to _modelCache.
        /// Returns null when the read fails, or when it reports success but no entry was added.
        /// </summary>
        public ModelCache GetModelCache(object document)
		{
            ModelCache model;
            if (!_modelCache.TryGetValue(document, out model))
            {
                if (Current.ReadRepository(document))
                {
                    if (_modelCache.TryGetValue(document, out model))
                    {
                        return model;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return model;
            }
            return null;
		}

        /// <summary>
        /// Checks the Repository for updates, convert old layouts to new ones.
        /// </summary>
        public void UpgradeRepository(object document) {
            // The busy flag is raised before any work and cleared in the finally block, so it is
            // reset even on an early return or an exception.
            Current.SystemCurrentlyWorking = true;

            try {
                // A successful read means no conversion is needed, and the method ends here.
                if (ReadRepository(document)) { return; }

                // Upgrading writes to the document, so a document that cannot be edited stops here
                // with an error.
                if (!Current.CanDocumentBeEdited(document)) {
                    throw new Exception(DataContext.Current.Translations.fenladex_composition_need_to_upgrade_restricted_document);
                }

                string contents = Current.GetRepositoryContents(document);
                long version = this.GetRepositoryVersion(document);

                String upgradedRepository;
                long effectiveVersion;
                // The converter returns the upgraded text together with the version it reached.
                RepositoryConverteer(contents, version, out upgradedRepository, out effectiveVersion);

                // Contents are written back only when the version rose. For example, stored
                // version 1 converted to 3 is saved, while stored 3 staying 3 is not.
                if (version < effectiveVersion) {
                    Current.SetRepositoryContents(document, upgradedRepository);
                }

                if (effectiveVersion == 3) {
                    // Current version.
                    return;
                }

                // A version newer than 3 is reported through the handler rather than thrown, so
                // the method still returns normally.
                if (effectiveVersion > 3) {
                    // Rare case where the version was higher than is known in this deployment.
                    bool dummy = Current.HandleUnexpectedException(new ArgumentOutOfRangeException(string.Format(DataContext.Current.Translations.fenladex_composition_version_to_old_for_model, effectiveVersion)));
                }
            }
            catch (Exception) {
                throw;
            }
            finally {
                Current.SystemCurrentlyWorking = false;
            }
        }

        #endregion
    } // public abstract class Utility
} // namespace Draritix.Producer.Composition
