using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Worksheet repository.
    /// </summary>
    public static class ModelRepository
    {
        #region Model
        /// <summary>
        /// Returns the current model.
        /// </summary>
        public static iea_models_v GetModel(
            GlobalState                owner,
            ExecutionOptions           executionOptions,
            iea_database_v             settings)
        {
            // A null repository gives null rather than an exception, so callers must check the
            // result before using it.
            if (settings == null)
            {
                return null;
            }

            // A repository without any model also yields null; only the first entry of models is
            // treated as the model, and any further entries are ignored here.
            if (settings.models.Count == 0)
            {
                return null;
            }

            // Index 0 is the same entry the add methods read for mdl_id, so the model returned
            // here is the one new records are tied to.
            return settings.models[0];
        }
        #endregion Model

        #region Parameters
        /// <summary>
        /// Returns the list of parameters.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_parameters_v> GetParameters(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v settings)
        {
            // Null settings give null, the one case the NotNullIfNotNull attribute allows a null
            // result.
            if (settings == null)
            {
                return null;
            }

            // AddParameter and MergeModels append to the list returned here, so callers work on
            // the collection the repository exposes rather than on a filtered copy.
            return
                settings
                    .parameters;
        }

        /// <summary>
        /// Returns the parameter by code.
        /// </summary>
        public static iea_parameters_v GetParameterByCode(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v settings,
            string          prr_code)
        {
            // Without a repository there is nothing to search, so null comes back the same way as
            // for an unknown code.
            if (settings == null)
            {
                return null;
            }

            // Codes are compared with ordinary string equality, so the match is case-sensitive. No
            // match gives null, while two parameters sharing the code make SingleOrDefault throw
            // InvalidOperationException instead of picking one.
            return
                settings
                    .parameters
                    .Where(b => b.prr_code == prr_code)
                    .SingleOrDefault();
        }

        /// <summary>
        /// Returns the block by code.
        /// </summary>
        public static iea_blocks_v GetBlockByCode(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v settings,
            string          blk_code)
        {
            // Same null handling as GetParameterByCode: a missing repository and an unknown code
            // both give null.
            if (settings == null)
            {
                return null;
            }

            // Case-sensitive match on blk_code; more than one block with the code makes
            // SingleOrDefault throw rather than return either block.
            return
                settings
                    .blocks
                    .Where(b => b.blk_code == blk_code)
                    .SingleOrDefault();
        }

        /// <summary>
        /// Add an new parameter to the repository.
        /// </summary>
        public static iea_parameters_v AddParameter(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v settings)
        {
            // Sorting order 10 and the display flag are the only defaults; code and description
            // stay unset until the id exists.
            var newParameter =
                new iea_parameters_v
                    {
                        prr_sorting_order = 10,
                        prr_display_flag  = true
                    };

            // The four-argument overload assigns prr_id and mdl_id, so this call must come before
            // the code and description are built from the id.
            AddParameter(owner, executionOptions, settings, newParameter);

            // Example: with existing ids 1, 2 and 4 the new id is 5, and the code becomes P_, the
            // translated parameter word, an underscore and 5, with the letters of the whole string
            // upper-cased.
            newParameter.prr_code        = $"P_{DataContext.Current.Translations.fenladex_parameter}_{Convert.ToString(newParameter.prr_id)}".ToUpper();
            // The description uses the same word and id but keeps the translation's casing and
            // joins them with a space instead of underscores.
            newParameter.prr_description = $"{DataContext.Current.Translations.fenladex_parameter} {Convert.ToString(newParameter.prr_id)}";

            // Callers get the record already appended to the repository's parameter list.
            return newParameter;
        }

        /// <summary>
        /// Adds the parameter to the repository.
        /// </summary>
        public static void AddParameter(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v      settings,
            iea_parameters_v parameter)
        {
            // Requires non-null settings with at least one model: null settings give a null list
            // and the Count check throws, and an empty models list makes models[0] throw.
            List<iea_parameters_v> parameters = GetParameters(owner, executionOptions, settings);

            long newId = 0;

            // On an empty list Max would throw, so the id starts from 0 and the first parameter
            // gets 1.
            if (parameters.Count > 0)
            {
                // The next id is one above the current maximum, not the first gap: ids 1, 2 and 7
                // lead to 8, while deleting the highest record lets its id be handed out again.
                newId = parameters.Max(b => b.prr_id);
            }
            newId++;
            // Any id already on the passed record is overwritten, which is how MergeModels gives
            // cloned source parameters a fresh target id.
            parameter.prr_id = newId;
            // Ties the record to the first model, the same one GetModel returns.
            parameter.mdl_id = settings.models[0].mdl_id;

            parameters.Add(parameter);
        }

        /// <summary>
        /// Deletes the parameter from the repository.
        /// </summary>
        public static void DeleteParameter(
            GlobalState                   owner,
            ExecutionOptions                       executionOptions,
            iea_database_v                    settings,
            List<iea_parameters_v> parameters,
            iea_parameters_v    parameter)
        {
            // Removes the first entry that Equals the parameter from the list the caller passes. A
            // parameter not in the list is left alone without an error, and nothing else is
            // removed along with it.
            parameters.Remove(parameter);
        }
        #endregion Parameters

        #region Blocks
        /// <summary>
        /// Returns the list of blocks.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_blocks_v> GetBlocks(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v    settings)
        {
            // Same null contract as GetParameters; the returned list is the one AddBlock appends
            // to and DeleteBlock removes from.
            if (settings == null)
            {
                return null;
            }

            return
                settings
                    .blocks;
        }

        /// <summary>
        /// Add an new block to the repository.
        /// </summary>
        public static iea_blocks_v AddBlock(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v settings)
        {
            // New blocks get translated singular and plural labels, a select clause of *, and a
            // fixed position; the code waits until the id is known.
            var newBlock =
                new iea_blocks_v
                    {
                        blk_label_singular  = DataContext.Current.Translations.fenladex_control_label_singular_text,
                        blk_label_plural    = DataContext.Current.Translations.fenladex_control_label_plural_text,
                        blk_select_clause   = "*",
                        blk_fixed_position  = true
                    };

            // Assigns blk_id and mdl_id; the code built on the next line depends on the id set
            // here.
            AddBlock(owner, executionOptions, settings, newBlock);

            // Example: if the highest block id is 3, the new block gets id 4 and its code is the
            // translated block word, a space and 4. Unlike parameter codes, this code is not
            // upper-cased.
            newBlock.blk_code        = $"{DataContext.Current.Translations.fenladex_block} {newBlock.blk_id}";

            return newBlock;
        }

        /// <summary>
        /// Adds the block to the repository.
        /// </summary>
        public static void AddBlock(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v      settings,
            iea_blocks_v block)
        {
            // Same preconditions as AddParameter: non-null settings and at least one model.
            List<iea_blocks_v> blocks = GetBlocks(owner, executionOptions, settings);

            long newId = 0;

            // On an empty list the id starts from 0, so the first block gets 1; otherwise it is
            // the highest blk_id plus one.
            if (blocks.Count > 0)
            {
                newId = blocks.Max(b => b.blk_id);
            }
            newId++;
            block.blk_id = newId;
            // MergeModels sets mdl_id on its clones before calling here; this assignment writes
            // the first model's id again.
            block.mdl_id = settings.models[0].mdl_id;

            blocks.Add(block);
        }

        /// <summary>
        /// Deletes the block from the repository.
        /// </summary>
        public static void DeleteBlock(
            GlobalState                owner,
            ExecutionOptions                    executionOptions,
            iea_database_v                 settings,
            List<iea_blocks_v>  blocks,
            iea_blocks_v        block)
        {
            // The block is removed first and its blk_id is then used to find its dependents, which
            // still works because the removed object keeps its id.
            DraritixTrace.WriteLine(owner, executionOptions, $"Delete block {block.blk_code}.", "itgenmry003");
            blocks.Remove(block);

            // Also delete the pending changes and the fields of this block.

            DraritixTrace.WriteLine(owner, executionOptions, $"Delete all pending changes of the block {block.blk_code}.", "itgenmry004");

            var pendingChanges  = GetPendingChanges(owner, executionOptions, settings);
            // ToArray takes a snapshot so DeletePendingChange can remove from pendingChanges while
            // the loop runs; looping over the lazy Where directly would make the List enumerator
            // throw once the list changes.
            var pendingChanges2 = pendingChanges.Where(b => b.blk_id == block.blk_id).ToArray();
            foreach (var pendingChange in pendingChanges2)
            {
                // Each pending-change removal also removes that change's changed fields, so
                // deleting a block clears pending changes, their changed fields and then the
                // block's fields.
                DeletePendingChange(owner, executionOptions, settings, pendingChanges, pendingChange);
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Delete all fields of the block {block.blk_code}.", "itgenmry005");

            var fields  = GetFields(owner, executionOptions, settings);
            // A snapshot again, for the same reason: DeleteField removes from the fields list that
            // is being filtered.
            var fields2 = fields.Where(b => b.blk_id == block.blk_id).ToArray();

            foreach (var field in fields2)
            {
                // Each DeleteField call writes its own trace line, so a block with many fields
                // produces one trace entry per field after the block-level entries.
                DeleteField(owner, executionOptions, settings, fields, field);
            }
        }
        #endregion Blocks

        #region Hooks
        /// <summary>
        /// Returns the list of hooks.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_hooks_v> GetHooks(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v   settings)
        {
            // Null settings give null; otherwise the repository's hook list, which AddHook appends
            // to.
            if (settings == null)
            {
                return null;
            }

            return
                settings
                    .hooks;
        }

        /// <summary>
        /// Add an new hook to the repository.
        /// </summary>
        public static iea_hooks_v AddHook(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v  settings)
        {
            // New hooks are active and use the C# script language; code and load order are filled
            // in from the id afterwards.
            var newHook =
                new iea_hooks_v
                    {
                        hok_active_flag          = true,
                        hok_language             = iea_hooks_vHok_language.C_SHARP_SCRIPT
                    };

            // Assigns hok_id and mdl_id, which the next two lines read.
            AddHook(owner, executionOptions, settings, newHook);

            // Example: a new id of 6 gives the translated hook word, a space and 6 as the code.
            newHook.hok_code         = $"{DataContext.Current.Translations.fenladex_hook} {Convert.ToString(newHook.hok_id)}";
            // Load order starts equal to the id, so the hook with id 6 gets load order 6;
            // MergeHook may later replace it with a source value.
            newHook.hok_load_order   = newHook.hok_id;

            return newHook;
        }

        /// <summary>
        /// Adds the hook to the repository.
        /// </summary>
        public static void AddHook(
            GlobalState     owner,
            ExecutionOptions         executionOptions,
            iea_database_v  settings,
            iea_hooks_v  hook)
        {
            // Requires non-null settings with at least one model, like the other add overloads.
            List<iea_hooks_v> hooks = GetHooks(owner, executionOptions, settings);

            long newId = 0;

            // The highest existing hok_id plus one becomes the new id; an empty list gives 1.
            if (hooks.Count > 0)
            {
                newId = hooks.Max(b => b.hok_id);
            }
            newId++;
            hook.hok_id = newId;
            hook.mdl_id = settings.models[0].mdl_id;

            hooks.Add(hook);
        }

        /// <summary>
        /// Deletes the hook from the repository.
        /// </summary>
        public static void DeleteHook(
            GlobalState                owner,
            ExecutionOptions                    executionOptions,
            iea_database_v                 settings,
            List<iea_hooks_v>      hooks,
            iea_hooks_v              hook)
        {
            // Plain removal from the caller's list; nothing tied to the hook is removed with it.
            hooks.Remove(hook);
        }
        #endregion Hooks

        #region Pending changes
        /// <summary>
        /// Returns the list of pending changes.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_pending_changes_v> GetPendingChanges(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings)
        {
            // Null settings give null; otherwise the list that AddPendingChange appends to and
            // DeleteBlock filters by blk_id.
            if (settings == null)
            {
                return null;
            }

            return
                settings
                    .pending_changes;
        }

        /// <summary>
        /// Add an new pending change to the repository.
        /// </summary>
        public static iea_pending_changes_v AddPendingChange(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            iea_blocks_v    block)
        {
            // Unlike the other add methods, this one computes the id itself and sets no mdl_id;
            // the local list named fields holds pending changes.
            List<iea_pending_changes_v> fields = GetPendingChanges(owner, executionOptions, settings);

            long newId = 0;

            // Highest pce_id, or 0 for an empty list, so the first pending change gets 1.
            if (fields.Count > 0)
            {
                newId = fields.Max(b => b.pce_id);
            }

            // pce_id and pce_seq both take the maximum plus one, so a new record's sequence equals
            // its id, and blk_id is read from block, which must not be null. The first- and
            // last-change stamps record the same user and host, but each reads DateTime.UtcNow on
            // its own, so the two times can differ slightly.
            var newPendingChange =
                new iea_pending_changes_v
                    {
                        pce_id = newId + 1,
                        pce_seq = newId + 1,
                        blk_id = block.blk_id,
                        pce_first_changed_by = ApplicationHelper.UserLogonCodeWithDomain,
                        pce_first_changed_on = ApplicationHelper.FullHostName,
                        pce_first_date_of_change = DateTime.UtcNow,
                        pce_last_changed_by = ApplicationHelper.UserLogonCodeWithDomain,
                        pce_last_changed_on = ApplicationHelper.FullHostName,
                        pce_last_date_of_change = DateTime.UtcNow
                    };

            fields.Add(newPendingChange);

            return newPendingChange;
        }

        /// <summary>
        /// Deletes the pending change from the repository.
        /// </summary>
        public static void DeletePendingChange(
            GlobalState                   owner,
            ExecutionOptions                       executionOptions,
            iea_database_v                    settings,
            List<iea_pending_changes_v> pendingChanges,
            iea_pending_changes_v    pendingChange)
        {
            // The pending change is removed before its changed fields; its pce_id is still
            // readable on the removed object for the filter below.
            pendingChanges.Remove(pendingChange);

            // Also delete changed fields of this pending change.

            var changedFields  = GetChangedFields(owner, executionOptions, settings);
            // ToArray snapshots the matches because DeleteChangedField removes from the same
            // changedFields list.
            var changedFields2 = changedFields.Where(b => b.pce_id == pendingChange.pce_id).ToArray();

            foreach (var changedField in changedFields2)
            {
                // Changed fields are matched only by pce_id; the field records they point to
                // through fid_id are left in place.
                DeleteChangedField(owner, executionOptions, settings, changedFields, changedField);
            }
        }
        #endregion Pending changes

        #region Changed fields
        /// <summary>
        /// Returns the list of changed fields.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_changed_fields_v> GetChangedFields(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v   settings)
        {
            // Null settings give null; otherwise the list that AddChangedField appends to and
            // DeletePendingChange prunes.
            if (settings == null)
            {
                return null;
            }

            return
                settings
                    .changed_fields;
        }

        /// <summary>
        /// Add an new changed field to the repository.
        /// </summary>
        public static iea_changed_fields_v AddChangedField(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            iea_fields_v    field,
            iea_pending_changes_v pendingChange)
        {
            // Needs non-null settings; field and pendingChange supply the two links and must not
            // be null.
            List<iea_changed_fields_v> changedFields = GetChangedFields(owner, executionOptions, settings);

            long newId = 0;

            // cfd_id becomes the highest existing one plus one, starting at 1, and the new record
            // carries no model id.
            if (changedFields.Count > 0)
            {
                newId = changedFields.Max(b => b.cfd_id);
            }

            var newChangedField =
                new iea_changed_fields_v
                    {
                        cfd_id = newId + 1,
                        fid_id = field.fid_id,
                        pce_id = pendingChange.pce_id
                    };

            changedFields.Add(newChangedField);

            return newChangedField;
        }

        /// <summary>
        /// Deletes the changed field from the repository.
        /// </summary>
        public static void DeleteChangedField(
            GlobalState                   owner,
            ExecutionOptions                       executionOptions,
            iea_database_v                    settings,
            List<iea_changed_fields_v> changedFields,
            iea_changed_fields_v   changedField)
        {
            // Removes only this record from the caller's list.
            changedFields.Remove(changedField);
        }
        #endregion Changed fields

        #region Fields
        /// <summary>
        /// Returns the list of fields.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_fields_v> GetFields(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v    settings)
        {
            // Null settings give null; otherwise the full field list across all blocks, including
            // any field whose blk_id matches no block.
            if (settings == null)
            {
                return null;
            }

            return
                settings
                    .fields;
        }

        /// <summary>
        /// Returns the fields of the block.
        /// </summary>
        internal static List<iea_fields_v> GetFieldsOfBlock(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v    settings,
            long              blk_id)
        {
            // Returns a new list built by ToList, so adding to or removing from it leaves the
            // repository untouched; to delete, pass the list from GetFields to DeleteField. Null
            // settings make GetFields return null, and Where then throws ArgumentNullException.
            return
                GetFields(owner, executionOptions, settings)
                    .Where(b => b.blk_id == blk_id)
                    .ToList();
        }

        /// <summary>
        /// Adds an empty field with the block.
        /// </summary>
        public static iea_fields_v AddField(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            iea_blocks_v  block)
        {
            // A null block is rejected with a coded exception before any trace is written or
            // record created.
            if (block == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenmry001", "Block is missing.");
            }

            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Add a new (empty) field to the block '{block.blk_code}'.", "itgenmry006");
            }

            // The field starts with its type's defaults; only fid_id and blk_id are set by the
            // overload below.
            var newField =
                new iea_fields_v();

            AddField(owner, executionOptions, settings, block, newField);

            return newField;
        }

        /// <summary>
        /// Add an new field with a block to the repository.
        /// </summary>
        public static void AddField(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            iea_blocks_v    block,
            iea_fields_v    field)
        {
            // Needs non-null settings; unlike the other add overloads it never reads the model
            // list, so fields get no mdl_id and an empty models list does not matter here.
            List<iea_fields_v> fields = GetFields(owner, executionOptions, settings);

            long newId = 0;

            if (fields.Count > 0)
            {
                newId = fields.Max(b => b.fid_id);
            }

            // The next id is the highest fid_id plus one, with 1 for the first field.
            field.fid_id = newId + 1;
            // The block supplies the link, which is how MergeModels moves a cloned source field
            // onto the matching target block's id.
            field.blk_id = block.blk_id;

            fields.Add(field);
        }

        /// <summary>
        /// Deletes the field from the repository.
        /// </summary>
        public static void DeleteField(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            List<iea_fields_v> fields,
            iea_fields_v field)
        {
            // The trace reads fid_name, so field must not be null; the removal leaves alone any
            // changed fields that point at this field.
            DraritixTrace.WriteLine(owner, executionOptions, $"Remove field '{field.fid_name}' from repository.", "itgenmry007");
            fields.Remove(field);
        }
        #endregion Fields

        /// <summary>
        /// Turns the repository's parameters into a ParameterList, one entry per parameter, for
        /// code that works with ParameterList rather than model records.
        /// </summary>
        public static ParameterList GetParametersFromModelParameters(
            GlobalState      owner,
            ExecutionOptions          executionOptions,
            iea_database_v    settings)
        {
            var result = new ParameterList();

            // Null settings or a null parameter list yield an empty ParameterList rather than
            // null.
            if (settings?.parameters != null)
            {
                foreach (var parameter in settings.parameters)
                {
                    // Each entry is added under prr_code with the type name string. Its value is
                    // prr_current_value, or prr_default_value through IfNullOrEmpty when the
                    // current value is null or empty; for example, an empty current value with
                    // default X gives X.
                    result
                        .Add(
                            owner,
                            executionOptions, 
                            parameter.prr_code,
                            "string",
                            parameter.prr_current_value.IfNullOrEmpty(parameter.prr_default_value));
                }
            }

            return result;
        }

        #region Revisions
        /// <summary>
        /// Returns the list of revisions.
        /// </summary>
        [return: NotNullIfNotNull(nameof(settings))]
        public static List<iea_revisions_v> GetRevisions(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v    settings)
        {
            // Null settings give null; otherwise the revision list that AddRevision appends to.
            if (settings == null)
            {
                return null;
            }

            return
                settings
                    .revisions;
        }

        /// <summary>
        /// Add an new revision to the repository.
        /// </summary>
        public static iea_revisions_v AddRevision(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings)
        {
            // The revision gets its id first, then the user, host and UTC time are stamped on it.
            var newRevision = new iea_revisions_v();

            AddRevision(owner, executionOptions, settings, newRevision);

            // These stamps are set only by this overload, so a revision passed straight to the
            // four-argument overload keeps the stamps it carries, as the cloned revisions in
            // MergeModels do.
            newRevision.rvn_by = ApplicationHelper.UserLogonCodeWithDomain;
            newRevision.rvn_on = ApplicationHelper.FullHostName;
            newRevision.rvn_at = DateTime.UtcNow;

            return newRevision;
        }

        /// <summary>
        /// Adds the revision to the repository.
        /// </summary>
        public static void AddRevision(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            iea_revisions_v revision)
        {
            // Needs non-null settings and at least one model.
            List<iea_revisions_v> revisions = GetRevisions(owner, executionOptions, settings);

            long newId = 0;

            if (revisions.Count > 0)
            {
                newId = revisions.Max(b => b.rvn_id);
            }

            // The highest rvn_id plus one, starting at 1.
            revision.rvn_id = newId + 1;
            revision.mdl_id = settings.models[0].mdl_id;

            revisions.Add(revision);
        }

        /// <summary>
        /// Deletes the revision from the repository.
        /// </summary>
        public static void DeleteRevision(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            iea_database_v  settings,
            List<iea_revisions_v> revisions,
            iea_revisions_v revision)
        {
            // Removes only from the caller's list.
            revisions.Remove(revision);
        }
        #endregion Revisions

        #region Merge
        /// <summary>
        /// Determine update value.
        /// </summary>
        private static T DetermineUpdateValue<T>(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            T        sourceValue,
            T        currentValue)
        {
            // On a first import the source value wins; otherwise the target keeps its current
            // value. Example: source A and current B give A on a first import and B on any later
            // one.
            if (isFirstImport)
            {
                return sourceValue;
            }

            return currentValue;
        }

        /// <summary>
        /// Merge global model information.
        /// </summary>
        public static void MergeModels(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            iea_database_v  targetDatabase,
            iea_database_v  sourceDatabase)
        {
            // Both repositories are required; either one being null stops the merge with a coded
            // exception before anything is changed.
            if (targetDatabase == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty396", "Original repository model cannot be null.");
            }

            if (sourceDatabase == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty397", "Central repository model cannot be null.");
            }

            iea_models_v sourceModel = null;

            // A repository without models leaves its model null. MergeModel then skips the model
            // copy, but cloning any unmatched block, parameter, hook or revision reads
            // targetModel.mdl_id and needs a target model.
            if (sourceDatabase.models.Count != 0)
            {
                sourceModel = sourceDatabase.models[0];
            }

            iea_models_v targetModel = null;

            if (targetDatabase.models.Count != 0)
            {
                targetModel = targetDatabase.models[0];
            }

            // Merge business parts.

            Dictionary<long, iea_blocks_v> sourceBlockById = new Dictionary<long, iea_blocks_v>();

            // Source blocks are indexed by id so that each source field can be mapped to its block
            // through blk_id.
            foreach (var sourceBlock in sourceDatabase.blocks)
            {
                sourceBlockById.AddSafe(owner, executionOptions, sourceBlock.blk_id, sourceBlock);
            }

            // Target blocks are indexed by code, the merge key, and by id, which is used to group
            // the target fields.
            Dictionary<string, iea_blocks_v> targetBlockByCode = new Dictionary<string, iea_blocks_v>();
            Dictionary<long, iea_blocks_v> targetBlockById = new Dictionary<long, iea_blocks_v>();

            foreach (var targetBlock in targetDatabase.blocks)
            {
                targetBlockByCode.AddSafe(owner, executionOptions, targetBlock.blk_code, targetBlock);
                targetBlockById.AddSafe(owner, executionOptions, targetBlock.blk_id, targetBlock);
            }

            // Source fields are grouped by block code and then by field name; fields whose blk_id
            // matches no source block are left out of the grouping.
            Dictionary<string, Dictionary<string, iea_fields_v>> sourceFieldsByBlockByField = new Dictionary<string, Dictionary<string, iea_fields_v>>();

            foreach (var sourceField in sourceDatabase.fields)
            {
                if (!sourceBlockById.TryGetValue(sourceField.blk_id, out var sourceBlock))
                {
                    // Global field.
                    continue;
                }

                // The inner dictionary for a block code is created on first use and registered, so
                // later fields of the same block reuse it.
                if (!sourceFieldsByBlockByField .TryGetValue(sourceBlock.blk_code, out var sourceFieldsByName))
                {
                    sourceFieldsByName = new Dictionary<string, iea_fields_v>();
                    sourceFieldsByBlockByField .AddSafe(owner, executionOptions, sourceBlock.blk_code, sourceFieldsByName);
                }

                sourceFieldsByName.AddSafe(owner, executionOptions, sourceField.fid_name, sourceField);
            }

            // The same grouping for target fields, keyed by block code, so a source field can find
            // its counterpart by block code and name even when block ids differ between the two
            // repositories.
            Dictionary<string, Dictionary<string, iea_fields_v>> targetFieldsByBlockByField = new Dictionary<string, Dictionary<string, iea_fields_v>>();

            foreach (var targetField in targetDatabase.fields)
            {
                if (!targetBlockById.TryGetValue(targetField.blk_id, out var targetBlock))
                {
                    // Global field.
                    continue;
                }

                if (!targetFieldsByBlockByField.TryGetValue(targetBlock.blk_code, out var targetFieldsByName))
                {
                    targetFieldsByName = new Dictionary<string, iea_fields_v>();
                    targetFieldsByBlockByField.AddSafe(owner, executionOptions, targetBlock.blk_code, targetFieldsByName);
                }

                targetFieldsByName.AddSafe(owner, executionOptions, targetField.fid_name, targetField);
            }

            // Merge system parts.

            var targetParameterByCode = new Dictionary<string, iea_parameters_v>();

            // Target parameters are indexed only when the user may define parameters. The same
            // check gates the parameter loop further down, so without the privilege parameters are
            // neither updated nor added.
            if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_parameters"))
            {
                foreach (var targetParameter in targetDatabase.parameters)
                {
                    targetParameterByCode.AddSafe(owner, executionOptions, targetParameter.prr_code, targetParameter);
                }
            }

            var targetHookByCode = new Dictionary<string, iea_hooks_v>();

            // Hooks follow the same privilege rule and are keyed by hok_code.
            if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_extensions"))
            {
                foreach (var targetHook in targetDatabase.hooks)
                {
                    targetHookByCode.AddSafe(owner, executionOptions, targetHook.hok_code, targetHook);
                }
            }

            var targetRevisionByDate = new Dictionary<DateTime, iea_revisions_v>();

            // Revisions are keyed by their timestamp rvn_at; DateTime equality compares ticks, so
            // two revisions match only when their times are exactly equal.
            if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_revisions"))
            {
                foreach (var targetRevision in targetDatabase.revisions)
                {
                    targetRevisionByDate.AddSafe(owner, executionOptions, targetRevision.rvn_at, targetRevision);
                }
            }

            // Merge model repository.

            MergeModel(owner, executionOptions, isFirstImport, sourceModel, targetModel);

            // Merge business parts.

            foreach (var sourceBlock in sourceDatabase.blocks)
            {
                // MergeModel has already run, so a model-security validation failure ends the
                // merge before any block, field or system part is touched. Blocks match by
                // blk_code, and a match has its settings overwritten from the source.
                if (targetBlockByCode.TryGetValue(sourceBlock.blk_code, out var targetBlock))
                {
                    MergeBlock(owner, executionOptions, isFirstImport, sourceBlock, targetBlock);
                    continue;
                }

                // An unmatched source block is added as a clone, which is then tied to the target
                // model.
                var newBlock = sourceBlock.Clone();
                newBlock.mdl_id = targetModel.mdl_id;
                // AddBlock replaces the clone's blk_id with the target's next id, so a block with
                // source id 3 can become id 9 in the target.
                AddBlock(owner, executionOptions, targetDatabase, newBlock);

                // Registering the new block by code lets the field loop below find a target block
                // for fields of newly added blocks.
                targetBlockByCode.AddSafe(owner, executionOptions, newBlock.blk_code, newBlock);
            }

            foreach (var sourceField in sourceDatabase.fields)
            {
                // Unlike the grouping loop above, which skipped fields without a source block,
                // this loop throws for such a field.
                if (!sourceBlockById.TryGetValue(sourceField.blk_id, out var sourceBlock)) 
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty398", 
                        StringifyFormat.FormatSafe("Cannot find source block for field '{0}'.", sourceField.fid_name));
                }

                // The block loop put every source block's code into targetBlockByCode as a match
                // or an addition, so this lookup depends on that loop running first.
                if (!targetBlockByCode.TryGetValue(sourceBlock.blk_code, out var targetBlock))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenuty399",
                        StringifyFormat.FormatSafe("Cannot find target block for field '{0}'", sourceField.fid_name));
                }

                Dictionary<string, iea_fields_v> targetFieldsByName;

                // The target field dictionary for the block code is fetched or created, so a block
                // added just now gets an empty one.
                if (targetBlock != null)
                {
                    if (!targetFieldsByBlockByField.TryGetValue(targetBlock.blk_code, out targetFieldsByName))
                    {
                        targetFieldsByName = new Dictionary<string, iea_fields_v>();

                        targetFieldsByBlockByField.AddSafe(owner, executionOptions, targetBlock.blk_code, targetFieldsByName);
                    }
                }
                else
                {
                    targetFieldsByName = null;
                }

                // Fields match by block code and fid_name. Example: source block Orders has id 3
                // and target block Orders has id 7, so a source field Amount in block 3 merges
                // into the target field Amount of block 7 when that exists.
                if (targetFieldsByName != null && targetFieldsByName.TryGetValue(sourceField.fid_name, out var targetField))
                {
                    MergeField(owner, executionOptions, isFirstImport, sourceField, targetField);
                    continue;
                }

                // Otherwise the field is cloned, and AddField gives the clone a new fid_id and the
                // target block's blk_id, so in the example it moves from block 3 to block 7.
                var newField = sourceField.Clone();

                AddField(owner, executionOptions, targetDatabase, targetBlock, newField);

                // Registering the new field by name makes a later source field with the same block
                // code and name merge into it instead of being added again.
                targetFieldsByName.AddSafe(owner, executionOptions, newField.fid_name, newField);
            }

            // Merge system parts.

            if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_parameters"))
            {
                // Parameters merge by prr_code: matches are overwritten from the source, others
                // are cloned, tied to the target model and given a fresh prr_id by AddParameter.
                foreach (var sourceParameter in sourceDatabase.parameters)
                {
                    if (targetParameterByCode.TryGetValue(sourceParameter.prr_code, out var targetParameter))
                    {
                        MergeParameter(owner, executionOptions, isFirstImport, sourceParameter, targetParameter);
                        continue;
                    }

                    var newParameter = sourceParameter.Clone();
                    newParameter.mdl_id = targetModel.mdl_id;
                    AddParameter(owner, executionOptions, targetDatabase, newParameter);

                    targetParameterByCode.AddSafe(owner, executionOptions, newParameter.prr_code, newParameter);
                }
            }

            if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_extensions"))
            {
                foreach (var sourceHook in sourceDatabase.hooks)
                {
                    // Hooks merge by hok_code the same way; a cloned hook keeps the source
                    // hok_load_order because the four-argument AddHook does not set it.
                    if (targetHookByCode.TryGetValue(sourceHook.hok_code, out var targetHook))
                    {
                        MergeHook(owner, executionOptions, isFirstImport, sourceHook, targetHook);
                        continue;
                    }

                    var newHook = sourceHook.Clone();
                    newHook.mdl_id = targetModel.mdl_id;
                    AddHook(owner, executionOptions, targetDatabase, newHook);

                    targetHookByCode.AddSafe(owner, executionOptions, newHook.hok_code, newHook);
                }
            }

            if (Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_define_revisions"))
            {
                foreach (var sourceRevision in sourceDatabase.revisions)
                {
                    // Revisions merge by exact rvn_at; a cloned revision keeps the source author,
                    // host and timestamp because only the three-argument AddRevision stamps them.
                    if (targetRevisionByDate.TryGetValue(sourceRevision.rvn_at, out var targetRevision))
                    {
                        MergeRevision(owner, executionOptions, isFirstImport, sourceRevision, targetRevision);
                        continue;
                    }

                    var newRevision = sourceRevision.Clone();
                    newRevision.mdl_id = targetModel.mdl_id;
                    AddRevision(owner, executionOptions, targetDatabase, newRevision);

                    targetRevisionByDate.AddSafe(owner, executionOptions, newRevision.rvn_at, newRevision);
                }
            }
        }

        /// <summary>
        /// Merge model.
        /// </summary>
        private static void MergeModel(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            iea_models_v    sourceRepository,
            iea_models_v    targetRepository)
        {
            // The model-security check runs before the null checks and uses ?., so it fires only
            // when a source model has a non-empty edit password and the user lacks the privilege.
            // It throws a ValidationException that ends the whole merge.
            if (!Utility.Current.IsUserPrivileged(owner, executionOptions, "fenladex_control_use_model_security") && !string.IsNullOrEmpty(sourceRepository?.mdl_password_edit_model))
            {
                throw new ValidationException(owner, executionOptions, "itgenmry002", DataContext.Current.Translations.fenladex_merged_model_has_password_for_editing_model_security_model_not_authorized, DataContext.Current.Translations.fenladex_chk_auth_license);
            }

            // With either model missing, nothing is copied.
            if (sourceRepository == null || targetRepository == null)
            {
                return;
            }

            // Every listed property is copied from source to target whatever isFirstImport says.
            // mdl_id is not among them, so the target keeps its own id, which the merge loops give
            // to cloned records.
            targetRepository.mdl_code = sourceRepository.mdl_code;
            targetRepository.mdl_name = sourceRepository.mdl_name;
            targetRepository.mdl_version = sourceRepository.mdl_version;
            targetRepository.mdl_description = sourceRepository.mdl_description;
            targetRepository.mdl_copyright = sourceRepository.mdl_copyright;
            targetRepository.mdl_comment = sourceRepository.mdl_comment;
            targetRepository.mdl_company = sourceRepository.mdl_company;
            targetRepository.mdl_author = sourceRepository.mdl_author;
            targetRepository.mdl_author_contact_data = sourceRepository.mdl_author_contact_data;
            targetRepository.mdl_password_access = sourceRepository.mdl_password_access;
            targetRepository.mdl_instructions = sourceRepository.mdl_instructions;
            targetRepository.mdl_password_edit_model = sourceRepository.mdl_password_edit_model;
            targetRepository.mdl_allow_changes_outside_blocks_flag = sourceRepository.mdl_allow_changes_outside_blocks_flag;
            targetRepository.mdl_revision_mode = sourceRepository.mdl_revision_mode;
            targetRepository.mdl_date_last_downloaded = sourceRepository.mdl_date_last_downloaded;
            targetRepository.mdl_date_last_uploaded = sourceRepository.mdl_date_last_uploaded;
            targetRepository.mdl_last_opened_by = sourceRepository.mdl_last_opened_by;
            targetRepository.mdl_last_opened_on = sourceRepository.mdl_last_opened_on;
            targetRepository.mdl_date_last_opened = sourceRepository.mdl_date_last_opened;
            targetRepository.mdl_last_updated_by = sourceRepository.mdl_last_updated_by;
            targetRepository.mdl_last_updated_on = sourceRepository.mdl_last_updated_on;
            targetRepository.mdl_date_last_updated = sourceRepository.mdl_date_last_updated;
            targetRepository.mdl_already_asked_for_parameters_flag = sourceRepository.mdl_already_asked_for_parameters_flag;
            targetRepository.mdl_last_connection_name = sourceRepository.mdl_last_connection_name;
            targetRepository.mdl_on_before_sync = sourceRepository.mdl_on_before_sync;
            targetRepository.mdl_on_after_sync = sourceRepository.mdl_on_after_sync;
            targetRepository.mdl_on_before_download = sourceRepository.mdl_on_before_download;
            targetRepository.mdl_on_after_download = sourceRepository.mdl_on_after_download;
            targetRepository.mdl_on_before_upload = sourceRepository.mdl_on_before_upload;
            targetRepository.mdl_on_after_upload = sourceRepository.mdl_on_after_upload;
            targetRepository.mdl_on_before_close_workbook = sourceRepository.mdl_on_before_close_workbook;
            targetRepository.mdl_on_after_open_workbook = sourceRepository.mdl_on_after_open_workbook;
            targetRepository.mdl_on_after_connect_database = sourceRepository.mdl_on_after_connect_database;
            targetRepository.mdl_on_after_partition_change = sourceRepository.mdl_on_after_partition_change;
            targetRepository.mdl_license_start_date = sourceRepository.mdl_license_start_date;
            targetRepository.mdl_license_end_date = sourceRepository.mdl_license_end_date;
            targetRepository.mdl_license_provider = sourceRepository.mdl_license_provider;
            targetRepository.mdl_license_license_codes = sourceRepository.mdl_license_license_codes;
            targetRepository.mdl_license_pattern_appl_users = sourceRepository.mdl_license_pattern_appl_users;
            targetRepository.mdl_license_pattern_machine_name = sourceRepository.mdl_license_pattern_machine_name;
            targetRepository.mdl_license_pattern_draretro = sourceRepository.mdl_license_pattern_draretro;
            targetRepository.mdl_license_pattern_appl_version = sourceRepository.mdl_license_pattern_appl_version;
            targetRepository.mdl_license_pattern_appl_label = sourceRepository.mdl_license_pattern_appl_label;
            targetRepository.mdl_license_build_start_date = sourceRepository.mdl_license_build_start_date;
            targetRepository.mdl_license_build_end_date = sourceRepository.mdl_license_build_end_date;
            targetRepository.mdl_license_notification = sourceRepository.mdl_license_notification;
            targetRepository.mdl_used_software_trademark = sourceRepository.mdl_used_software_trademark;
            targetRepository.mdl_used_software_release = sourceRepository.mdl_used_software_release;
            targetRepository.mdl_used_software_description = sourceRepository.mdl_used_software_description;
            targetRepository.mdl_used_software_product = sourceRepository.mdl_used_software_product;
            targetRepository.mdl_used_software_build_date = sourceRepository.mdl_used_software_build_date;
            targetRepository.mdl_used_software_license_code = sourceRepository.mdl_used_software_license_code;
        }

        /// <summary>
        /// Merge revision.
        /// </summary>
        private static void MergeRevision(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            iea_revisions_v sourceRevision,
            iea_revisions_v targetRevision)
        {
            // MergeRevision passes true for isFirstImport, so DetermineUpdateValue returns the
            // source value for each of these four fields, while rvn_id and mdl_id stay as in the
            // target.
            targetRevision.rvn_by = DetermineUpdateValue(owner, executionOptions, true, sourceRevision.rvn_by, targetRevision.rvn_by);
            targetRevision.rvn_on = DetermineUpdateValue(owner, executionOptions, true, sourceRevision.rvn_on, targetRevision.rvn_on);
            targetRevision.rvn_at = DetermineUpdateValue(owner, executionOptions, true, sourceRevision.rvn_at, targetRevision.rvn_at);
            targetRevision.rvn_description = DetermineUpdateValue(owner, executionOptions, true, sourceRevision.rvn_description, targetRevision.rvn_description);
        }

        /// <summary>
        /// Merge block.
        /// </summary>
        private static void MergeBlock(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            iea_blocks_v    sourceBlock,
            iea_blocks_v    targetBlock)
        {
            // Block settings are copied over unconditionally. blk_id and mdl_id are not copied, so
            // target fields keep pointing at this block, and blk_code already equals the source
            // code because blocks were matched by it.
            targetBlock.blk_code = sourceBlock.blk_code;
            targetBlock.blk_label_singular = sourceBlock.blk_label_singular;
            targetBlock.blk_label_plural = sourceBlock.blk_label_plural;
            targetBlock.blk_download_order = sourceBlock.blk_download_order;
            targetBlock.blk_upload_order = sourceBlock.blk_upload_order;
            targetBlock.blk_select_business_object = sourceBlock.blk_select_business_object;
            targetBlock.blk_select_clause = sourceBlock.blk_select_clause;
            targetBlock.blk_select_filter_clause = sourceBlock.blk_select_filter_clause;
            targetBlock.blk_select_ordering_clause = sourceBlock.blk_select_ordering_clause;
            targetBlock.blk_primary_key_expression = sourceBlock.blk_primary_key_expression;
            targetBlock.blk_primary_key_expression_real_name = sourceBlock.blk_primary_key_expression_real_name;
            targetBlock.blk_primary_key_expression_dotnet_datatype = sourceBlock.blk_primary_key_expression_dotnet_datatype;
            targetBlock.blk_transaction_expression = sourceBlock.blk_transaction_expression;
            targetBlock.blk_transaction_expression_real_name = sourceBlock.blk_transaction_expression_real_name;
            targetBlock.blk_transaction_expression_dotnet_datatype = sourceBlock.blk_transaction_expression_dotnet_datatype;
            targetBlock.blk_sql_statement = sourceBlock.blk_sql_statement;
            targetBlock.blk_sql_mode = sourceBlock.blk_sql_mode;
            targetBlock.blk_layout_range = sourceBlock.blk_layout_range;
            targetBlock.blk_repeat_columns_along = sourceBlock.blk_repeat_columns_along;
            targetBlock.blk_repeat_columns_direction = sourceBlock.blk_repeat_columns_direction;
            targetBlock.blk_repeat_rows_along = sourceBlock.blk_repeat_rows_along;
            targetBlock.blk_repeat_rows_direction = sourceBlock.blk_repeat_rows_direction;
            targetBlock.blk_active_flag = sourceBlock.blk_active_flag;
            targetBlock.blk_allow_insert_flag = sourceBlock.blk_allow_insert_flag;
            targetBlock.blk_allow_update_flag = sourceBlock.blk_allow_update_flag;
            targetBlock.blk_allow_delete_flag = sourceBlock.blk_allow_delete_flag;
            targetBlock.blk_fixed_position = sourceBlock.blk_fixed_position;
            targetBlock.blk_start_position_x = sourceBlock.blk_start_position_x;
            targetBlock.blk_start_position_y = sourceBlock.blk_start_position_y;
            targetBlock.blk_start_position_z = sourceBlock.blk_start_position_z;
            targetBlock.blk_id_anchor_to = sourceBlock.blk_id_anchor_to;
            targetBlock.blk_anchor_to_corner = sourceBlock.blk_anchor_to_corner;
            targetBlock.blk_anchor_offset_x = sourceBlock.blk_anchor_offset_x;
            targetBlock.blk_anchor_offset_y = sourceBlock.blk_anchor_offset_y;
            targetBlock.blk_anchor_offset_z = sourceBlock.blk_anchor_offset_z;
            targetBlock.blk_constrain_min_x = sourceBlock.blk_constrain_min_x;
            targetBlock.blk_constrain_max_x = sourceBlock.blk_constrain_max_x;
            targetBlock.blk_constrain_min_y = sourceBlock.blk_constrain_min_y;
            targetBlock.blk_constrain_max_y = sourceBlock.blk_constrain_max_y;
            targetBlock.blk_constrain_min_z = sourceBlock.blk_constrain_min_z;
            targetBlock.blk_constrain_max_z = sourceBlock.blk_constrain_max_z;
            targetBlock.blk_border_width_left = sourceBlock.blk_border_width_left;
            targetBlock.blk_border_width_right = sourceBlock.blk_border_width_right;
            targetBlock.blk_border_width_top = sourceBlock.blk_border_width_top;
            targetBlock.blk_border_width_bottom = sourceBlock.blk_border_width_bottom;
            targetBlock.blk_border_width_front = sourceBlock.blk_border_width_front;
            targetBlock.blk_border_width_behind = sourceBlock.blk_border_width_behind;
            targetBlock.blk_comment = sourceBlock.blk_comment;
            targetBlock.blk_named_range_data = sourceBlock.blk_named_range_data;
            targetBlock.blk_named_range_border = sourceBlock.blk_named_range_border;
            targetBlock.blk_last_transaction_seen = sourceBlock.blk_last_transaction_seen;
            targetBlock.blk_on_before_download = sourceBlock.blk_on_before_download;
            targetBlock.blk_on_after_download = sourceBlock.blk_on_after_download;
            targetBlock.blk_on_before_upload = sourceBlock.blk_on_before_upload;
            targetBlock.blk_on_after_upload = sourceBlock.blk_on_after_upload;
            targetBlock.blk_instead_of_insert = sourceBlock.blk_instead_of_insert;
            targetBlock.blk_instead_of_update = sourceBlock.blk_instead_of_update;
            targetBlock.blk_instead_of_delete = sourceBlock.blk_instead_of_delete;
        }

        /// <summary>
        /// Merge field.
        /// </summary>
        private static void MergeField(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            iea_fields_v    sourceField,
            iea_fields_v    targetField)
        {
            // Field settings are copied, but fid_id, blk_id and fid_name are not, so the field
            // stays in its target block under the name it was matched by.
            targetField.fid_label_singular = sourceField.fid_label_singular;
            targetField.fid_default_value = sourceField.fid_default_value;
            targetField.fid_description_channel = sourceField.fid_description_channel;
            targetField.fid_description_display_type = sourceField.fid_description_display_type;
            targetField.fid_description_origin = sourceField.fid_description_origin;
            targetField.fid_description_value = sourceField.fid_description_value;
            targetField.fid_dotnet_datatype = sourceField.fid_dotnet_datatype;
            targetField.fid_expression = sourceField.fid_expression;
            targetField.fid_expression_flag = sourceField.fid_expression_flag;
            targetField.fid_expression_sync_back_field = sourceField.fid_expression_sync_back_field;
            targetField.fid_list_code_field = sourceField.fid_list_code_field;
            targetField.fid_list_sort_expression = sourceField.fid_list_sort_expression;
            targetField.fid_list_source = sourceField.fid_list_source;
            targetField.fid_list_value_field = sourceField.fid_list_value_field;
            targetField.fid_matrix_expression_flag = sourceField.fid_matrix_expression_flag;
            targetField.fid_read_only_flag = sourceField.fid_read_only_flag;
            targetField.fid_replace_column_expressions_flag = sourceField.fid_replace_column_expressions_flag;
            targetField.fid_sorting_order = sourceField.fid_sorting_order;
            targetField.fid_sync_back_flag = sourceField.fid_sync_back_flag;
        }

        /// <summary>
        /// Merge parameter.
        /// </summary>
        private static void MergeParameter(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool        isFirstImport,
            iea_parameters_v    sourceParameter,
            iea_parameters_v    targetParameter)
        {
            // Parameter settings, including prr_current_value, come from the source; prr_id and
            // mdl_id stay as in the target.
            targetParameter.prr_code = sourceParameter.prr_code;
            targetParameter.prr_current_value = sourceParameter.prr_current_value;
            targetParameter.prr_description = sourceParameter.prr_description;
            targetParameter.prr_default_value = sourceParameter.prr_default_value;
            targetParameter.prr_list_source = sourceParameter.prr_list_source;
            targetParameter.prr_list_code_field = sourceParameter.prr_list_code_field;
            targetParameter.prr_list_value_field = sourceParameter.prr_list_value_field;
            targetParameter.prr_list_where_clause = sourceParameter.prr_list_where_clause;
            targetParameter.prr_list_sort_expression = sourceParameter.prr_list_sort_expression;
            targetParameter.prr_display_flag = sourceParameter.prr_display_flag;
            targetParameter.prr_sorting_order = sourceParameter.prr_sorting_order;
            targetParameter.prr_mandatory_flag = sourceParameter.prr_mandatory_flag;
        }

        /// <summary>
        /// Merge hook.
        /// </summary>
        private static void MergeHook(
            GlobalState owner,
            ExecutionOptions     executionOptions,
            bool     isFirstImport,
            iea_hooks_v sourceHook,
            iea_hooks_v targetHook)
        {
            // Hook settings come from the source, including hok_load_order, which replaces the
            // id-based order AddHook gave; hok_id and mdl_id stay as in the target.
            targetHook.hok_code              = sourceHook.hok_code;
            targetHook.hok_load_order        = sourceHook.hok_load_order;
            targetHook.hok_active_flag       = sourceHook.hok_active_flag;
            targetHook.hok_description       = sourceHook.hok_description;
            targetHook.hok_language          = sourceHook.hok_language;
            targetHook.hok_definition        = sourceHook.hok_definition;
            targetHook.hok_location_url      = sourceHook.hok_location_url;
            targetHook.hok_content           = sourceHook.hok_content;
            targetHook.hok_checksum          = sourceHook.hok_checksum;
            targetHook.hok_document_id       = sourceHook.hok_document_id;
            targetHook.hok_file_size_bytes   = sourceHook.hok_file_size_bytes;
            targetHook.hok_load_always_from_remote = sourceHook.hok_load_always_from_remote;
            targetHook.hok_comment           = sourceHook.hok_comment;
        }
        #endregion Merge
    }
}
