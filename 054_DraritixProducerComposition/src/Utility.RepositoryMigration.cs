/*
 * Upgrades a serialized repository XML document step by step from an older schema version to the
 * current one. RepositoryConverteer runs a chain of version steps. Each step checks the text
 * against the previous version's XSD and lets the user correct invalid XML in a dialog. It then
 * deserializes the text into that version's object model, maps it to the next version's model,
 * serializes it again and advances the version number. MigrateV1ToV2 and MigrateV2ToV3 are two of
 * the per-step mappers; they copy every record collection field by field into the new model's
 * types.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using NMatrix.Schematron;

namespace Draritix.Producer.Composition
{
    public abstract partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
    {
        /// <summary>
        /// Converts xmlContentsIn from versionIn to the current repository version and returns the
        /// result through the two out parameters. The version checks are separate if statements,
        /// not else-ifs, so each step rewrites xmlContentsIn and versionIn and lets the next check
        /// match. For example, input tagged version_to_v5 runs the v4, v5, v6 and v7 steps in that
        /// order, and the final step sets version_current. A step throws when the user cancels the
        /// correction dialog or deserialization fails, so the out parameters are only assigned when
        /// every needed step succeeds.
        /// </summary>
        private void RepositoryConverteer(string xmlContentsIn, long versionIn, out string newXmlContents, out long versionOut)
        {
            // An unknown version does not use the caller's XML at all. The text is replaced by the
            // embedded repository_xml resource and treated as version_v1, then runs through
            // whichever later steps match that value.
            if (versionIn == (long)icn_utility_tools.version_unknown)
            {
                xmlContentsIn = Draritix.Producer.Composition.Properties.Resources.repository_xml;
                versionIn = (long)icn_utility_tools.version_v1;
            }

            // The first step validates against the v1 schema, deserializes into RepositoryV1 types
            // and produces RepositoryV2 data. All later blocks repeat the same validate, correct,
            // deserialize, migrate, serialize pattern with the schema and types shifted by one
            // version.
            if (versionIn == (long)icn_utility_tools.version_to_v2)
            {
                // Each step loads its own schema from the embedded resources. The text must match
                // the version it is being migrated from, not the target version.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v1_xsd));
                // This Validator comes from the NMatrix.Schematron library. The same instance,
                // with its schema already added, is reused for every retry in this step.
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                // Holds whether the current xmlContentsIn passed validation. The retry loop below
                // keeps running while it is false.
                Boolean javascriptSchematronTest;
                Exception fault = null;

                // Any exception thrown while reading or validating the text counts as a failure.
                // It is kept in fault so the correction dialog can show it.
                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        // The navigable result is not used. Only whether Validate throws decides
                        // the outcome.
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                // Keeps asking the user for corrected XML until it validates. There is no retry
                // limit, so the loop only ends on a valid document or a cancel.
                while (!javascriptSchematronTest)
                {
                    // A new form is created on each pass. It receives the latest fault and the
                    // latest text, so the user always edits the most recent attempt.
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    // Any dialog result other than OK, such as closing the window, is treated as a
                    // cancel.
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        // Cancelling ends the whole conversion with a translated message. No later
                        // step runs and the out parameters are not assigned.
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    // The user's edited text replaces the working copy. The deserialization and
                    // migration below use this text, not the original input.
                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            // On success the flag flips and the loop exits. On failure the flag
                            // stays false and the new exception replaces fault for the next
                            // dialog.
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV1.icn_database_v originalIcnDatabaseV;

                // Deserialize reports failure through its return value and an out exception
                // instead of throwing. That exception is rethrown here, and it overwrites the
                // validation fault variable.
                if (!RepositoryV1.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // Maps the v1 object model to a new v2 model. MigrateV1ToV2 below shows which
                // values are copied and which are filled with defaults.
                RepositoryV2.icn_database_v newIcnDatabaseV = Current.MigrateV1ToV2(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Moving versionIn forward is what makes the next if block match and continue the
                // chain with the freshly serialized text.
                versionIn = (long)icn_utility_tools.version_to_v3;
            }

            if (versionIn == (long)icn_utility_tools.version_to_v3)
            {
                // The v2 schema is used because this step's input is the output of the previous
                // step or a repository saved at that version.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v2_xsd));
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                Boolean javascriptSchematronTest;
                Exception fault = null;

                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                while (!javascriptSchematronTest)
                {
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV2.icn_database_v originalIcnDatabaseV;

                // Deserializing into RepositoryV2 types only succeeds for text shaped like a
                // version 2 repository. Failure aborts with the exception Deserialize returned.
                if (!RepositoryV2.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // MigrateV2ToV3 builds a fresh V3 model. Any V2 member that method does not assign
                // is absent from the serialized result.
                RepositoryV3.icn_database_v newIcnDatabaseV = Current.MigrateV2ToV3(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Advancing to version_to_v4 hands the v3 text to the next block.
                versionIn = (long)icn_utility_tools.version_to_v4;
            }

            if (versionIn == (long)icn_utility_tools.version_to_v4)
            {
                // From here on the pattern is identical. Only the schema resource, the Repository
                // namespace and the upgrade method change.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v3_xsd));
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                Boolean javascriptSchematronTest;
                Exception fault = null;

                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                while (!javascriptSchematronTest)
                {
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV3.icn_database_v originalIcnDatabaseV;

                if (!RepositoryV3.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // The V3 to V4 mapping is called through Current. Its body is not in this file, so
                // what it copies is not visible here.
                RepositoryV4.icn_database_v newIcnDatabaseV = Current.UpgradeV3(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Leaves the chain at the v4 layout for the next block.
                versionIn = (long)icn_utility_tools.version_to_v5;
            }

            if (versionIn == (long)icn_utility_tools.version_to_v5)
            {
                // Validates against the v4 schema. Text that came through the previous step was
                // produced by serialization, but a repository stored at this version enters here
                // directly.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v4_xsd));
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                Boolean javascriptSchematronTest;
                Exception fault = null;

                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                while (!javascriptSchematronTest)
                {
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV4.icn_database_v originalIcnDatabaseV;

                if (!RepositoryV4.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // The V4 model is upgraded to V5 through Current.UpgradeV4. The result must
                // serialize to text the next block's v5 schema accepts.
                RepositoryV5.icn_database_v newIcnDatabaseV = Current.UpgradeV4(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Sets the version so the v6 step runs next.
                versionIn = (long)icn_utility_tools.version_to_v6;
            }

            if (versionIn == (long)icn_utility_tools.version_to_v6)
            {
                // The v5 schema guards the input of the V5 to V6 step.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v5_xsd));
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                Boolean javascriptSchematronTest;
                Exception fault = null;

                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                while (!javascriptSchematronTest)
                {
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV5.icn_database_v originalIcnDatabaseV;

                if (!RepositoryV5.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // Upgrade is called with a V5 model here and a V6 model in the next block.
                // Overload resolution on the argument type decides which Upgrade runs.
                RepositoryV6.icn_database_v newIcnDatabaseV = Current.Upgrade(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Sets the version so the v7 step runs next.
                versionIn = (long)icn_utility_tools.version_to_v7;
            }

            if (versionIn == (long)icn_utility_tools.version_to_v7)
            {
                // The v6 schema guards the input of the V6 to V7 step.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v6_xsd));
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                Boolean javascriptSchematronTest;
                Exception fault = null;

                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                while (!javascriptSchematronTest)
                {
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV6.icn_database_v originalIcnDatabaseV;

                if (!RepositoryV6.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // Resolves to the Upgrade overload that takes a RepositoryV6 model and returns a
                // RepositoryV7 model.
                RepositoryV7.icn_database_v newIcnDatabaseV = Current.Upgrade(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Sets the version so the final step, up to the current layout, runs next.
                versionIn = (long)icn_utility_tools.version_to_v8;
            }

            if (versionIn == (long)icn_utility_tools.version_to_v8)
            {
                // The last step validates against the v7 schema before converting to the current
                // model.
                XmlReader schemaReader = XmlReader.Create(new StringReader(Properties.Resources.repository_v7_xsd));
                Validator validatingNavigator = new Validator();
                validatingNavigator.AddSchema(schemaReader);

                Boolean javascriptSchematronTest;
                Exception fault = null;

                try
                {
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        IXPathNavigable output = validatingNavigator.Validate(reader);
                    }

                    javascriptSchematronTest = true;
                }
                catch (Exception exception)
                {
                    fault = exception;
                    javascriptSchematronTest = false;
                }

                while (!javascriptSchematronTest)
                {
                    SaveRepositoryErrorForm theSaveRepositoryErrorForm = new SaveRepositoryErrorForm();
                    theSaveRepositoryErrorForm.SetDataSource(fault, xmlContentsIn);
                    bool cancel = theSaveRepositoryErrorForm.ShowDialog() != DialogResult.OK;

                    if (cancel)
                    {
                        throw new Exception(DataContext.Current.Translations.fenladex_could_not_convert_database);
                    }

                    xmlContentsIn = theSaveRepositoryErrorForm.NewXmlContents;

                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlContentsIn)))
                    {
                        try
                        {
                            IXPathNavigable output = validatingNavigator.Validate(reader);
                            javascriptSchematronTest = true;
                        }
                        catch (Exception exception)
                        {
                            fault = exception;
                        }
                    }
                }

                RepositoryV7.icn_database_v originalIcnDatabaseV;

                if (!RepositoryV7.icn_database_v.Deserialize(xmlContentsIn, out originalIcnDatabaseV, out fault))
                {
                    throw fault;
                }

                // The target type is the unqualified icn_database_v, the current model, rather
                // than a numbered Repository namespace.
                icn_database_v newIcnDatabaseV = Current.MigrateV7ToV8(originalIcnDatabaseV);

                // To next version.
                xmlContentsIn = newIcnDatabaseV.Serialize();
                // Marks the text as current. No later if block matches, so the method falls
                // through to the assignments below.
                versionIn = (long)icn_utility_tools.version_current;
            }
            // Whatever text and version the chain ended on are returned. If versionIn matched no
            // step, the input is passed through unchanged.
            newXmlContents = xmlContentsIn;
            versionOut = versionIn;
            // Only checked in debug builds. In release builds a version no step handled is
            // returned as it is, without any error.
            Debug.Assert(versionIn == (long)icn_utility_tools.version_current, "");
        }
        
        /// <summary>
        /// Builds a new V2 database from a V1 database by copying each model, block, field,
        /// parameter and hook into a new V2 record. Records keep their order and ids, so references
        /// between collections such as mdl_id and blk_id still match after migration.
        /// </summary>
        private RepositoryV2.icn_database_v MigrateV1ToV2(RepositoryV1.icn_database_v originalIcnDatabaseV)
        {
            RepositoryV2.icn_database_v result = new RepositoryV2.icn_database_v();
            // Every V1 model produces exactly one V2 model with the same mdl_id. Blocks,
            // parameters and hooks refer to models through that id.
            foreach (RepositoryV1.icn_models_v originalModel in originalIcnDatabaseV.models)
            {
                RepositoryV2.icn_models_v newModel = new RepositoryV2.icn_models_v();
                newModel.mdl_id = originalModel.mdl_id;
                newModel.mdl_code = originalModel.mdl_code;
                newModel.mdl_name = originalModel.mdl_name;
                newModel.mdl_version = originalModel.mdl_version;
                newModel.mdl_description = originalModel.mdl_description;
                // Auto publish is not read from the V1 model. Every migrated model starts with
                // auto publish turned off.
                newModel.mdl_auto_publish = false;
                newModel.mdl_copyright = originalModel.mdl_copyright;
                newModel.mdl_comment = originalModel.mdl_comment;
                newModel.mdl_company = originalModel.mdl_company;
                newModel.mdl_author = originalModel.mdl_author;
                newModel.mdl_password_edit_model = originalModel.mdl_password_edit_model;
                newModel.mdl_last_opened_by = originalModel.mdl_last_opened_by;
                newModel.mdl_last_opened_on = originalModel.mdl_last_opened_on;
                newModel.mdl_date_last_opened = originalModel.mdl_date_last_opened;
                newModel.mdl_last_updated_by = originalModel.mdl_last_updated_by;
                newModel.mdl_last_updated_on = originalModel.mdl_last_updated_on;
                newModel.mdl_date_last_updated = originalModel.mdl_date_last_updated;
                result.models.Add(newModel);
            }

            // Blocks keep their blk_id and mdl_id, so each block stays attached to the same model,
            // and fields stay attached to the same block.
            foreach (RepositoryV1.icn_blocks_v originalBlock in originalIcnDatabaseV.blocks)
            {
                RepositoryV2.icn_blocks_v newBlock = new RepositoryV2.icn_blocks_v();
                newBlock.blk_id = originalBlock.blk_id;
                newBlock.mdl_id = originalBlock.mdl_id;
                newBlock.blk_code = originalBlock.blk_code;
                newBlock.blk_label_singular = originalBlock.blk_label_singular;
                newBlock.blk_label_plural = originalBlock.blk_label_plural;
                newBlock.blk_select_business_object = originalBlock.blk_select_business_object;
                newBlock.blk_select_clause = originalBlock.blk_select_clause;
                newBlock.blk_select_filter_clause = originalBlock.blk_select_filter_clause;
                newBlock.blk_select_ordering_clause = originalBlock.blk_select_ordering_clause;
                newBlock.blk_primary_key_expression = originalBlock.blk_primary_key_expression;
                newBlock.blk_transaction_expression = originalBlock.blk_transaction_expression;
                newBlock.blk_active_flag = originalBlock.blk_active_flag;
                newBlock.blk_comment = originalBlock.blk_comment;
                
                result.blocks.Add(newBlock);
            }
            
            // Fields are copied with all expression settings, precision, scale and maximum length
            // unchanged.
            foreach (RepositoryV1.icn_fields_v originalField in originalIcnDatabaseV.fields)
            {
                RepositoryV2.icn_fields_v newField = new RepositoryV2.icn_fields_v();
                newField.fid_id = originalField.fid_id;
                newField.blk_id = originalField.blk_id;
                newField.fid_name = originalField.fid_name;
                newField.fid_internal_datatype = originalField.fid_internal_datatype;
                newField.fid_expression_flag = originalField.fid_expression_flag;
                newField.fid_replace_column_expressions_flag = originalField.fid_replace_column_expressions_flag;
                newField.fid_precision = originalField.fid_precision;
                newField.fid_scale = originalField.fid_scale;
                newField.fid_max_length = originalField.fid_max_length;
                newField.fid_expression = originalField.fid_expression;

                result.fields.Add(newField);
            }
            
            // Parameters keep their ids and values. The V2 document property name has no V1
            // source, so it is filled from the code.
            foreach (RepositoryV1.icn_parameters_v originalParameter in originalIcnDatabaseV.parameters)
            {
                RepositoryV2.icn_parameters_v newParameter = new RepositoryV2.icn_parameters_v();
                newParameter.prr_id = originalParameter.prr_id;
                newParameter.mdl_id = originalParameter.mdl_id;
                newParameter.prr_code = originalParameter.prr_code;
                newParameter.prr_description = originalParameter.prr_description;
                newParameter.prr_value = originalParameter.prr_value;
                // Seeds the document property name from prr_code. For example, a V1 parameter with
                // code X becomes a V2 parameter whose code and document property name are both X.
                newParameter.prr_document_property_name = originalParameter.prr_code;

                result.parameters.Add(newParameter);
            }

            // Hooks are copied one to one. The language enum is translated because the V1 and V2
            // enum types are distinct, even though their members have the same names.
            foreach (RepositoryV1.icn_hooks_v originalHook in originalIcnDatabaseV.hooks)
            {
                RepositoryV2.icn_hooks_v newHook = new RepositoryV2.icn_hooks_v();
                newHook.hok_id = originalHook.hok_id;
                newHook.mdl_id = originalHook.mdl_id;
                newHook.hok_code = originalHook.hok_code;
                newHook.hok_load_order = originalHook.hok_load_order;
                newHook.hok_active_flag = originalHook.hok_active_flag;
                newHook.hok_description = originalHook.hok_description;
                // A null V1 language skips the switch, so no language is assigned to the new hook.
                if (originalHook.hok_language != null)
                    switch (originalHook.hok_language.Value)
                    {
                      // Each known V1 language constant maps to the V2 constant of the same name:
                      // C#, SQL and C# script.
                      case RepositoryV1.icn_hooks_vHok_language.hok_language_cs:
                            newHook.hok_language = RepositoryV2.icn_hooks_vHok_language.hok_language_cs;
                            break;
                      case RepositoryV1.icn_hooks_vHok_language.hok_language_sql:
                            newHook.hok_language = RepositoryV2.icn_hooks_vHok_language.hok_language_sql;
                            break;
                      case RepositoryV1.icn_hooks_vHok_language.hok_language_cs_script:
                            newHook.hok_language = RepositoryV2.icn_hooks_vHok_language.hok_language_cs_script;
                            break;
                            // A V1 language value not listed above assigns nothing, just like a
                            // null language.
                            default:
                            // Missed constant.
                            break;
                    }
                // The remaining hook data, from definition and remote location through checksum,
                // content, size and document id, is copied unchanged.
                newHook.hok_definition = originalHook.hok_definition;
                newHook.hok_location_url = originalHook.hok_location_url;
                newHook.hok_checksum = originalHook.hok_checksum;
                newHook.hok_content = originalHook.hok_content;
                newHook.hok_comment = originalHook.hok_comment;
                newHook.hok_file_size_bytes = originalHook.hok_file_size_bytes;
                newHook.hok_load_always_from_remote = originalHook.hok_load_always_from_remote;
                newHook.hok_document_id = originalHook.hok_document_id;

                result.hooks.Add(newHook);
            }

            // The returned model is serialized by the caller and then validated against the v2
            // schema in the next step.
            return result;
        }

        /// <summary>
        /// Builds a new V3 database from a V2 database using the same collection-by-collection copy
        /// as MigrateV1ToV2. Models, parameters and hooks keep every member assigned here. Blocks
        /// and fields are copied with fewer members.
        /// </summary>
        private RepositoryV3.icn_database_v MigrateV2ToV3(RepositoryV2.icn_database_v originalIcnDatabaseV)
        {
            RepositoryV3.icn_database_v result = new RepositoryV3.icn_database_v();
            foreach (RepositoryV2.icn_models_v originalModel in originalIcnDatabaseV.models)
            {
                RepositoryV3.icn_models_v newModel = new RepositoryV3.icn_models_v();
                newModel.mdl_id = originalModel.mdl_id;
                newModel.mdl_code = originalModel.mdl_code;
                newModel.mdl_name = originalModel.mdl_name;
                newModel.mdl_version = originalModel.mdl_version;
                newModel.mdl_description = originalModel.mdl_description;
                // Unlike the V1 step, the auto publish value now exists in the source and is
                // carried over instead of being reset.
                newModel.mdl_auto_publish = originalModel.mdl_auto_publish;
                newModel.mdl_copyright = originalModel.mdl_copyright;
                newModel.mdl_comment = originalModel.mdl_comment;
                newModel.mdl_company = originalModel.mdl_company;
                newModel.mdl_author = originalModel.mdl_author;
                newModel.mdl_password_edit_model = originalModel.mdl_password_edit_model;
                newModel.mdl_last_opened_by = originalModel.mdl_last_opened_by;
                newModel.mdl_last_opened_on = originalModel.mdl_last_opened_on;
                newModel.mdl_date_last_opened = originalModel.mdl_date_last_opened;
                newModel.mdl_last_updated_by = originalModel.mdl_last_updated_by;
                newModel.mdl_last_updated_on = originalModel.mdl_last_updated_on;
                newModel.mdl_date_last_updated = originalModel.mdl_date_last_updated;
                result.models.Add(newModel);
            }

            // Block ids and model links are kept, so fields and models still resolve to the same
            // blocks after migration.
            foreach (RepositoryV2.icn_blocks_v originalBlock in originalIcnDatabaseV.blocks)
            {
                RepositoryV3.icn_blocks_v newBlock = new RepositoryV3.icn_blocks_v();
                newBlock.blk_id = originalBlock.blk_id;
                newBlock.mdl_id = originalBlock.mdl_id;
                newBlock.blk_code = originalBlock.blk_code;
                newBlock.blk_label_singular = originalBlock.blk_label_singular;
                newBlock.blk_label_plural = originalBlock.blk_label_plural;
                newBlock.blk_select_business_object = originalBlock.blk_select_business_object;
                newBlock.blk_select_clause = originalBlock.blk_select_clause;
                newBlock.blk_select_filter_clause = originalBlock.blk_select_filter_clause;
                newBlock.blk_select_ordering_clause = originalBlock.blk_select_ordering_clause;
                // blk_primary_key_expression and blk_transaction_expression are not assigned, so
                // V2 values in those members do not appear in the V3 block.
                newBlock.blk_active_flag = originalBlock.blk_active_flag;
                newBlock.blk_comment = originalBlock.blk_comment;
                
                result.blocks.Add(newBlock);
            }
            
            // Only identity, name, datatype, precision, scale and maximum length are copied. The
            // V2 expression flags and the expression text are not assigned to the V3 field.
            foreach (RepositoryV2.icn_fields_v originalField in originalIcnDatabaseV.fields)
            {
                RepositoryV3.icn_fields_v newField = new RepositoryV3.icn_fields_v();
                newField.fid_id = originalField.fid_id;
                newField.blk_id = originalField.blk_id;
                newField.fid_name = originalField.fid_name;
                newField.fid_internal_datatype = originalField.fid_internal_datatype;
                newField.fid_precision = originalField.fid_precision;
                newField.fid_scale = originalField.fid_scale;
                newField.fid_max_length = originalField.fid_max_length;

                result.fields.Add(newField);
            }
            
            foreach (RepositoryV2.icn_parameters_v originalParameter in originalIcnDatabaseV.parameters)
            {
                RepositoryV3.icn_parameters_v newParameter = new RepositoryV3.icn_parameters_v();
                newParameter.prr_id = originalParameter.prr_id;
                newParameter.mdl_id = originalParameter.mdl_id;
                newParameter.prr_code = originalParameter.prr_code;
                newParameter.prr_description = originalParameter.prr_description;
                newParameter.prr_value = originalParameter.prr_value;
                // The document property name now exists in V2, so it is copied directly instead of
                // being derived from prr_code.
                newParameter.prr_document_property_name = originalParameter.prr_document_property_name;

                result.parameters.Add(newParameter);
            }

            // Hooks follow the same copy as in the V1 step, translating the language from the V2
            // enum to the V3 enum.
            foreach (RepositoryV2.icn_hooks_v originalHook in originalIcnDatabaseV.hooks)
            {
                RepositoryV3.icn_hooks_v newHook = new RepositoryV3.icn_hooks_v();
                newHook.hok_id = originalHook.hok_id;
                newHook.mdl_id = originalHook.mdl_id;
                newHook.hok_code = originalHook.hok_code;
                newHook.hok_load_order = originalHook.hok_load_order;
                newHook.hok_active_flag = originalHook.hok_active_flag;
                newHook.hok_description = originalHook.hok_description;
                // A null language again leaves the V3 hook's language unassigned.
                if (originalHook.hok_language != null)
                    switch (originalHook.hok_language.Value)
                    {
                      case RepositoryV2.icn_hooks_vHok_language.hok_language_cs:
                            newHook.hok_language = RepositoryV3.icn_hooks_vHok_language.hok_language_cs;
                            break;
                      case RepositoryV2.icn_hooks_vHok_language.hok_language_sql:
                            newHook.hok_language = RepositoryV3.icn_hooks_vHok_language.hok_language_sql;
                            break;
                      case RepositoryV2.icn_hooks_vHok_language.hok_language_cs_script:
                            newHook.hok_language = RepositoryV3.icn_hooks_vHok_language.hok_language_cs_script;
                            break;
                            // A V2 language value outside the three listed constants assigns
                            // nothing.
                            default:
                            // Missed constant.
                            break;
                    }
                newHook.hok_definition = originalHook.hok_definition;
                newHook.hok_location_url = originalHook.hok_location_url;
                newHook.hok_checksum = originalHook.hok_checksum;
                newHook.hok_content = originalHook.hok_content;
                newHook.hok_comment = originalHook.hok_comment;
                newHook.hok_file_size_bytes = originalHook.hok_file_size_bytes;
                newHook.hok_load_always_from_remote = originalHook.hok_load_always_from_remote;
                newHook.hok_document_id = originalHook.hok_document_id;

                result.hooks.Add(newHook);
            }

            // The V3 model is serialized by the caller and then checked against the v3 schema at
            // the start of the next step.
            return result;
        }
    }
}
