/*
 * Supplies the DummyProvider with a built-in partition list and a schema catalogue, all built in
 * memory. GetPartitionsUncached builds four hand-written partitions, plus generated ones when
 * RequestedPartitionCount is set, and marks each as assigned or selected from names held in
 * provider state. SetSelectedPartitions writes those names and then clears the stored partition
 * info, so the next lookup recomputes the flags. RegisterDataContainerMetadata runs after the base
 * registration and adds fixed Demo and System tables, one table function, and one Demo view per
 * embedded table name. Each view's header comes from a replica file when one is found and from the
 * embedded sample otherwise.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Draritix.Basics;

using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Data provider for Dummy.
/// </summary>
public partial class DummyProvider
:
   GenericConnectionDataProvider,
   IFileManagementProvider,
   IDummyReplicaDataProvider
{
   /// <summary>
   /// Rebuilds the full partition list on every call from fixed data and the current selection
   /// state, then wraps it in a PartitionInfo. The result depends only on CurrentPartition,
   /// SavedNames, SelectedPartitionNames and RequestedPartitionCount, which SetSelectedPartitions
   /// and other provider code write.
   /// </summary>
   public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      bool failWhenPartitionListNotAvailable)
   {
      // Partitions are only produced for an open provider; a closed one gets a warning trace and
      // an Error status with a null PartitionInfo, not an exception.
      if (IsOpened)
      {
         // CurrentPartition wins unless it is null or empty, in which case the first saved name is
         // used. If SavedNames is null or empty, FirstOrDefault yields null, so the default code
         // can be null.
         string defaultPartitionCode =
            Basics.ExtensionMethods.IfNullOrEmpty(
               CurrentPartition,
               SavedNames?.FirstOrDefault());
         // The collection is filled in insertion order: the four fixed partitions first, then any
         // generated ones. The generated loop relies on that count as its starting point.
         PartitionCollection partitionCollection =
            new PartitionCollection();
         // These two flags are passed unchanged to every partition, fixed and generated alike.
         bool enabledFlag =
            true;
         bool disabledFlag =
            false;
         // Fixed UTC dates are used instead of the clock, so the same state always yields
         // identical partitions across calls and runs.
         DateTime ownerStartDate =
            new DateTime(
               2021,
               1,
               1,
               0,
               0,
               0,
               DateTimeKind.Utc);
         DateTime startDate =
            new DateTime(
               2020,
               1,
               1,
               0,
               0,
               0,
               DateTimeKind.Utc);
         DateTime endDate =
            new DateTime(
               2024,
               1,
               1,
               0,
               0,
               0,
               DateTimeKind.Utc);
         // These null values are passed to every partition, so no partition here carries a GUID,
         // tags or the final extra value.
         Guid? partitionGuid = null;
         List<PartitionTag>? partitionTags = null;
         string extraValue = null;
         // The company name is translated once per call and reused for every partition, so all of
         // them show the same text in the caller's language.
         string companyName =
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(
               owner,
               executionOptions,
               "fenladex_cloud_corp_invsw_name");
         // The placeholder is passed through literally; nothing in this method substitutes a value
         // for it.
         string companyPlaceholder =
            "@company";

         // Assignment falls back in three steps: explicit SelectedPartitionNames, else a
         // one-element array with the default code, else an empty array. For example, with
         // SelectedPartitionNames null and CurrentPartition "1A", only "1A" is marked as assigned.
         string[] schedulerAssignedPartitions = SelectedPartitionNames ?? (defaultPartitionCode == null ? Array.Empty<string>() : new[]
         {
            defaultPartitionCode
         });
         // Without saved names, no fixed partition is marked as selected.
         string[] selectedPartitions = SavedNames ?? Array.Empty<string>();
         // Both membership tests use LINQ Contains with the default string comparer, which is
         // ordinal and case-sensitive. A stored name of "1a" therefore marks neither flag on
         // partition "1".
         partitionCollection.Add(owner,
            executionOptions,
            new Partition(
               owner,
               executionOptions,
               "1",
               "Dummy partition",
               "Dummy partition name",
               "Dummy partition description",
               false,
               schedulerAssignedPartitions.Contains("1"),
               selectedPartitions.Contains("1"),
               null,
               "General",
               "General",
               companyName,
               "Line 1",
               "Roermond",
               "1234CP",
               "12345654",
               "NL000000000B02",
               "https://www.company.example",
               "info@company.example",
               "NL76RABO012345678",
               "NLRSIN1",
               "WAGECPY",
               companyPlaceholder,
               partitionTags,
               "GLD",
               "NL",
               "+31201234567",
               startDate,
               endDate,
               "123",
               "OWNER Legal",
               enabledFlag,
               disabledFlag,
               partitionGuid,
               null,
               null,
               null,
               "BE",
               "NL000000000B01",
               "Brussel",
               "https://www.owner.example",
               "1234OW",
               "info@owner.example",
               "42345652",
               "+31103456789",
               "Owner Line 1",
               "Owner Line 2",
               "Owner Line 3",
               "6210",
               "BV",
               ownerStartDate,
               "RABL76NL02",
               "EUR",
               "1234567890123",
               "NL76RABO987654321",
               null,
               "NLRSIN1",
               "SIRETOWN",
               "WAGEOWN",
               "Line 2",
               "Line 3",
               "ING76NL02",
               "GBP",
               "2345678901234",
               "NV",
               null,
               null,
               extraValue));

         // This partition repeats every value of the first except its code, name and description.
         // Its code "1A" shares a prefix with "1", but the whole-string Contains keeps the two
         // apart.
         partitionCollection.Add(owner,
            executionOptions,
            new Partition(
               owner,
               executionOptions,
               "1A",
               "Another partition",
               "Another partition name",
               "Another partition description",
               false,
               schedulerAssignedPartitions.Contains("1A"),
               selectedPartitions.Contains("1A"),
               null,
               "General",
               "General",
               companyName,
               "Line 1",
               "Roermond",
               "1234CP",
               "12345654",
               "NL000000000B02",
               "https://www.company.example",
               "info@company.example",
               "NL76RABO012345678",
               "NLRSIN1",
               "WAGECPY",
               companyPlaceholder,
               partitionTags,
               "GLD",
               "NL",
               "+31201234567",
               startDate,
               endDate,
               "123",
               "OWNER Legal",
               enabledFlag,
               disabledFlag,
               partitionGuid,
               null,
               null,
               null,
               "BE",
               "NL000000000B01",
               "Brussel",
               "https://www.owner.example",
               "1234OW",
               "info@owner.example",
               "42345652",
               "+31103456789",
               "Owner Line 1",
               "Owner Line 2",
               "Owner Line 3",
               "6210",
               "BV",
               ownerStartDate,
               "RABL76NL02",
               "EUR",
               "1234567890123",
               "NL76RABO987654321",
               null,
               "NLRSIN1",
               "SIRETOWN",
               "WAGEOWN",
               "Line 2",
               "Line 3",
               "ING76NL02",
               "GBP",
               "2345678901234",
               "NV",
               null,
               null,
               extraValue));

         // An ampersand appears in the code, name and description. The code is also the exact
         // string the assigned and selected checks look for.
         partitionCollection.Add(owner,
            executionOptions,
            new Partition(
               owner,
               executionOptions,
               "ZZ143 C&A",
               "A partition with an ampersand in the name",
               "ZZ143 Code & Ampersands",
               "ZZ143 Code & Ampersands description",
               false,
               schedulerAssignedPartitions.Contains("ZZ143 C&A"),
               selectedPartitions.Contains("ZZ143 C&A"),
               null,
               "General",
               "General",
               companyName,
               "Line 1",
               "Roermond",
               "1234CP",
               "12345654",
               "NL000000000B02",
               "https://www.company.example",
               "info@company.example",
               "NL76RABO012345678",
               "NLRSIN1",
               "WAGECPY",
               companyPlaceholder,
               partitionTags,
               "GLD",
               "NL",
               "+31201234567",
               startDate,
               endDate,
               "123",
               "OWNER Legal",
               enabledFlag,
               disabledFlag,
               partitionGuid,
               null,
               null,
               null,
               "BE",
               "NL000000000B01",
               "Brussel",
               "https://www.owner.example",
               "1234OW",
               "info@owner.example",
               "42345652",
               "+31103456789",
               "Owner Line 1",
               "Owner Line 2",
               "Owner Line 3",
               "6210",
               "BV",
               ownerStartDate,
               "RABL76NL02",
               "EUR",
               "1234567890123",
               "NL76RABO987654321",
               null,
               "NLRSIN1",
               "SIRETOWN",
               "WAGEOWN",
               "Line 2",
               "Line 3",
               "ING76NL02",
               "GBP",
               "2345678901234",
               "NV",
               null,
               null,
               extraValue));

         // Code, name and description here contain non-Latin letters and currency symbols.
         // Membership is still tested with exact ordinal matching on the full string.
         partitionCollection.Add(owner,
            executionOptions,
            new Partition(
               owner,
               executionOptions,
               "International ש ₪ ƒ",
               "International ש ₪ ƒ",
               "International ש ₪ ƒ",
               "International ש ₪ ƒ description",
               false,
               schedulerAssignedPartitions.Contains("International ש ₪ ƒ"),
               selectedPartitions.Contains("International ש ₪ ƒ"),
               null,
               "General",
               "General",
               companyName,
               "Line 1",
               "Roermond",
               "1234CP",
               "12345654",
               "NL000000000B02",
               "https://www.company.example",
               "info@company.example",
               "NL76RABO012345678",
               "NLRSIN1",
               "WAGECPY",
               companyPlaceholder,
               partitionTags,
               "GLD",
               "NL",
               "+31201234567",
               startDate,
               endDate,
               "123",
               "OWNER Legal",
               enabledFlag,
               disabledFlag,
               partitionGuid,
               null,
               null,
               null,
               "BE",
               "NL000000000B01",
               "Brussel",
               "https://www.owner.example",
               "1234OW",
               "info@owner.example",
               "42345652",
               "+31103456789",
               "Owner Line 1",
               "Owner Line 2",
               "Owner Line 3",
               "6210",
               "BV",
               ownerStartDate,
               "RABL76NL02",
               "EUR",
               "1234567890123",
               "NL76RABO987654321",
               null,
               "NLRSIN1",
               "SIRETOWN",
               "WAGEOWN",
               "Line 2",
               "Line 3",
               "ING76NL02",
               "GBP",
               "2345678901234",
               "NV",
               null,
               null,
               extraValue));

         // Generated partitions are only added when a partition count was requested; otherwise the
         // four fixed ones are the whole list.
         if (RequestedPartitionCount != null)
         {
            // Unlike the fixed partitions, generated ones do not fall back to the default code.
            // With SelectedPartitionNames null, none of them is marked as assigned.
            string[] schedulerAssignedFullList =
               SelectedPartitionNames ?? Array.Empty<string>();
            // Numbering continues after the fixed partitions and includes the requested count.
            // With four fixed partitions and a count of 10, i runs from 5 to 10 and adds six
            // partitions. A count of 4 or less adds none.
            for (int i = partitionCollection.Count + 1; i <= RequestedPartitionCount; i++)
            {
               // The code for each generated partition comes from PartitionName for its index, so
               // the stored names must match what that method returns for assignment to be
               // detected.
               string partitionCode =
                  PartitionName(
                     owner,
                     executionOptions,
                     i);
               // The description formats the count with N0 under the invariant culture, so 1500
               // reads "1,500" whatever the current culture. The assigned check ignores case here,
               // and the selected flag is always false for generated partitions.
               partitionCollection.Add(owner,
                  executionOptions,
                  new Partition(
                     owner,
                     executionOptions,
                     partitionCode,
                     $"Generated partition {partitionCode}",
                     $"Generated partition {partitionCode}",
                     $"One of the {RequestedPartitionCount.Value.ToString("N0", CultureInfo.InvariantCulture)} partitions this connection was asked for",
                     true,
                     schedulerAssignedFullList.Contains(partitionCode, StringComparer.OrdinalIgnoreCase),
                     false,
                     null,
                     "General",
                     "General",
                     companyName,
                     "Line 1",
                     "Roermond",
                     "1234CP",
                     "12345654",
                     "NL000000000B02",
                     "https://www.company.example",
                     "info@company.example",
                     "NL76RABO012345678",
                     "NLRSIN1",
                     "WAGECPY",
                     companyPlaceholder,
                     partitionTags,
                     "GLD",
                     "NL",
                     "+31201234567",
                     startDate,
                     endDate,
                     "123",
                     "OWNER Legal",
                     enabledFlag,
                     disabledFlag,
                     partitionGuid,
                     null,
                     null,
                     null,
                     "BE",
                     "NL000000000B01",
                     "Brussel",
                     "https://www.owner.example",
                     "1234OW",
                     "info@owner.example",
                     "42345652",
                     "+31103456789",
                     "Owner Line 1",
                     "Owner Line 2",
                     "Owner Line 3",
                     "6210",
                     "BV",
                     ownerStartDate,
                     "RABL76NL02",
                     "EUR",
                     "1234567890123",
                     "NL76RABO987654321",
                     null,
                     "NLRSIN1",
                     "SIRETOWN",
                     "WAGEOWN",
                     "Line 2",
                     "Line 3",
                     "ING76NL02",
                     "GBP",
                     "2345678901234",
                     "NV",
                     null,
                     null,
                     extraValue));
            }
         }

         // "1" is passed as the only entry of the final list argument, whatever the current
         // selection is.
         var pi =
            new PartitionInfo(
               owner,
               executionOptions,
               Manager,
               this,
               partitionCollection,
               new[] { "1" });

         // An open provider always reports success, even when no partition was marked as assigned
         // or selected.
         return
            (ActionResultStatus.Successful,
             pi);
      }
      else
      {
         // The trace carries its own message code, so this warning can be told apart from the one
         // logged by SetSelectedPartitions.
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Get partitions uncached not possible since provider not open.",
            "itgendmy019",
            LoggingLevel.Warning);

         return
            (ActionResultStatus.Error,
             null);
      }
   }

   /// <summary>
   /// Stores the chosen partition names that GetPartitionsUncached later reads. One name is always
   /// accepted. Several names, or an empty array, are only accepted when a partition count was
   /// requested; otherwise a ValidationException is thrown. A null array always throws.
   /// </summary>
   public override ActionResultStatus
      SetSelectedPartitions(
         GlobalState owner,
         ExecutionOptions executionOptions,
         SqlExecutionStep sqlExecutionStep,
         SetPartitionMode setPartitionMode,
         string[] partitions)
   {
      // As in GetPartitionsUncached, a closed provider changes no state and returns Error with a
      // warning trace.
      if (IsOpened)
      {
         // A null list is rejected before any state is touched, so the previous selection stays in
         // place.
         if (partitions is null)
         {
            throw
               new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgendmy008",
                  "List of partitions must be provided.");
         }
         else if (partitions.Length == 1)
         {
            // A single name becomes both the current partition and the whole selection. For
            // example, ["1A"] makes GetPartitionsUncached mark only "1A" as assigned.
            CurrentPartition =
               partitions[0];
            SelectedPartitionNames =
               partitions;
            // Dropping the stored partition info makes flags computed from the old selection go
            // stale, so they are not reused.
            ClearPartitionInfo(owner, executionOptions);
         }
         else if (RequestedPartitionCount != null)
         {
            // This branch also accepts an empty array. FirstOrDefault then sets CurrentPartition
            // to null, and GetPartitionsUncached falls back to the first saved name for its
            // default.
            CurrentPartition =
               partitions.FirstOrDefault();
            SelectedPartitionNames =
               partitions;
            ClearPartitionInfo(owner, executionOptions);

            // The count is logged as a row count so the number of partitions picked shows up in
            // the trace.
            DraritixTrace.WriteLine(
               owner,
               executionOptions,
               $"Selected {partitions.Length:N0} partitions of the {RequestedPartitionCount.Value:N0} this connection was asked for.",
               "itgendmy034",
               LoggingLevel.Debug,
               rowCount: partitions.Length);
         }
         else
         {
            // Reached for zero or several names when no count was requested. The translated
            // message receives the number of names as its single format argument, and no state is
            // changed.
            throw
               new ValidationException(
                  owner,
                  executionOptions,
                  "itgendmy007",
                  StringifyFormat.FormatSafe(
                     ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_dmy007_user_message_par1"),
                     partitions.Length));
         }

         // Every branch that does not throw above ends here with success.
         return
            ActionResultStatus.Successful;
      }
      else
      {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Set selected partitions not possible since provider not open.",
            "itgendmy020",
            LoggingLevel.Warning);

         // The selection is left unchanged when the provider is closed.
         return
            ActionResultStatus.Error;
      }
   }

   /// <summary>
   /// Setting the partition info to null is the only reset the selection needs; the list is rebuilt
   /// from scratch by GetPartitionsUncached.
   /// </summary>
   private void ClearPartitionInfo(GlobalState owner, ExecutionOptions executionOptions)
   {
      SetPartitionInfo(owner, executionOptions, null);
   }

   /// <summary>
   /// Builds the catalogue in a fixed order: base entities, hand-defined Demo and System tables
   /// with their keys, a table function, then one view per embedded table name. The views are
   /// registered in parallel, after which RefreshTables and LoadReferenceTables run on the complete
   /// set.
   /// </summary>
   protected override void RegisterDataContainerMetadata(GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      IConnection connection,
      DataContainerMetadata dataContainerMetadata)
   {
      // The base registration runs first so that everything added here comes after it in the same
      // metadata container.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

      // AddGenericEntity returns the registered entity, so keys can be attached to it afterwards
      // through its properties.
      var activitySectors =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "Demo",
            "activitysectors",
            "table",
            "Activity sectors",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "CODE_ATTR",
            null,
            false,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);
      // The primary key column is the one passed above to AddGenericEntity; here it is only marked
      // as enforced.
      activitySectors.PrimaryKeyGuarantee =
         KeyGuarantee.Enforced;
      // The first key is flagged as primary and repeats CODE_ATTR. The second is a non-primary
      // composite key over two columns, and the order of the column names is kept as given.
      activitySectors.UniqueKeys =
         new[]
         {
            new UniqueKeyDefinition(
               "activitysectors_pk",
               new[] { "CODE_ATTR" },
               true,
               KeyGuarantee.Enforced),
            new UniqueKeyDefinition(
               "activitysectors_uk1",
               new[] { "id", "rownum" },
               false,
               KeyGuarantee.Enforced)
         };
      // This foreign key points back at activitysectors itself. Each parent_code_attr value must
      // match a code_attr of another row in the same table.
      activitySectors.ForeignKeys =
         new[]
         {
            new ForeignKeyDefinition(
               "activitysectors_parent_fk",
               new[] { "parent_code_attr" },
               "Demo",
               "activitysectors",
               new[] { "code_attr" },
               KeyGuarantee.Enforced)
         };

      // Matches activitysectors except for its description and three flags that are true here, and
      // no key definitions are attached afterwards.
      AddGenericEntity(owner,
         executionOptions,
         sqlExecutionStep,
         dataContainerMetadata,
         MainCatalog,
         "Demo",
         "activitysectors_dml",
         "table",
         "Activity sectors with insert, update and delete",
         null,
         null,
         null,
         false,
         false,
         null,
         GenericProvider.STATIC_AVG_LATENCY_MS,
         GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
         GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
         GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
         "CODE_ATTR",
         null,
         false,
         true,
         true,
         true,
         true,
         null,
         null,
         null,
         null,
         null,
         false,
         null);

      // Besides the documents_id primary key, two single-column unique keys are declared. No two
      // documents may share a checksum column value or a file name.
      var documents =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "Demo",
            "documents",
            "table",
            "Documents",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "documents_id",
            null,
            false,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);
      documents.PrimaryKeyGuarantee =
         KeyGuarantee.Enforced;
      documents.UniqueKeys =
         new[]
         {
            new UniqueKeyDefinition(
               "documents_pk",
               new[] { "documents_id" },
               true,
               KeyGuarantee.Enforced),
            new UniqueKeyDefinition(
               "documents_uk_md5",
               new[] { "document_md5" },
               false,
               KeyGuarantee.Enforced),
            new UniqueKeyDefinition(
               "documents_uk_filename",
               new[] { "document_filename" },
               false,
               KeyGuarantee.Enforced)
         };

      // The same key column as documents is passed here. The uniqueness of paths is expressed by
      // the unique keys below.
      var documentPaths =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "Demo",
            "documentpaths",
            "table",
            "Documents Paths",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "documents_id",
            null,
            false,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);
      // The pair key allows one document to have several paths. The path-only key then forbids the
      // same path on two documents.
      documentPaths.UniqueKeys =
         new[]
         {
            new UniqueKeyDefinition(
               "documentpaths_uk",
               new[] { "documents_id", "document_path" },
               false,
               KeyGuarantee.Enforced),
            new UniqueKeyDefinition(
               "documentpaths_uk_path",
               new[] { "document_path" },
               false,
               KeyGuarantee.Enforced)
         };
      // Each path row must refer to an existing documents row through documents_id.
      documentPaths.ForeignKeys =
         new[]
         {
            new ForeignKeyDefinition(
               "documentpaths_documents_fk",
               new[] { "documents_id" },
               "Demo",
               "documents",
               new[] { "documents_id" },
               KeyGuarantee.Enforced)
         };

      // The System tables below are created first and marked as enforced together afterwards;
      // their variables are kept for that later step.
      var identifierTest =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "System",
            "identifiertest",
            "table",
            "Identifiers table with one single row",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "DUMMY INT32",
            null,
            false,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);

      // The table name contains a space, a double quote, a dollar sign and a hash, all inside a
      // single C# string literal.
      var complexNameTable =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "System",
            "empty with\"space$#",
            "table",
            "Empty table with complex name",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "DUMMY_INT32",
            null,
            false,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);

      // Unlike the tables above, this one and rls_test pass true in the flag right after the null
      // that follows the key column.
      var binaryTestTable =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "System",
            "binarytesttable",
            "table",
            "Binary test table",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "ID",
            null,
            true,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);

      var rlsTest =
         AddGenericEntity(owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            MainCatalog,
            "System",
            "rls_test",
            "table",
            "RLS test table",
            null,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            "ID",
            null,
            true,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null);

      // The four System tables are marked as enforced only after all of them are registered; no
      // entity is touched between registration and this step.
      identifierTest.PrimaryKeyGuarantee =
         KeyGuarantee.Enforced;
      complexNameTable.PrimaryKeyGuarantee =
         KeyGuarantee.Enforced;
      binaryTestTable.PrimaryKeyGuarantee =
         KeyGuarantee.Enforced;
      rlsTest.PrimaryKeyGuarantee =
         KeyGuarantee.Enforced;

      // Capacity 1 matches the single parameter added next. That parameter is named "in", uses the
      // varchar2 database type, and is passed true in its first flag.
      TableFunctionParameterList functionParameters = new TableFunctionParameterList(1);
      functionParameters.Add(owner, executionOptions, "in", "string", "varchar2", true, null, null, null, null);

      // A table function has no key column: that slot is null, and the parameter list goes in the
      // slot after it.
      AddGenericEntity(owner,
         executionOptions,
         sqlExecutionStep,
         dataContainerMetadata,
         MainCatalog,
         "System",
         "func",
         "tablefunction",
         null,
         null,
         null,
         null,
         false,
         false,
         null,
         GenericProvider.STATIC_AVG_LATENCY_MS,
         GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
         GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
         GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
         null,
         functionParameters,
         false,
         true,
         false,
         false,
         false,
         null,
         null,
         null,
         null,
         null,
         false,
         null);

      IReadOnlyList<string> tableNames = DummyNdjsonTables.GetEmbeddedTableNames();

      // The comparer ignores case, so lookups such as "invoices" still find the "Invoices" entry.
      // Names missing from this map are registered without any key. Two entries use the same
      // column name.
      Dictionary<string, string> demoPrimaryKeys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
      {
         ["Banks"] = "bnk_id",
         ["BudgetMovements"] = "bvg_id",
         ["Budgets"] = "kps_id",
         ["CashflowProjectionDailyLines"] = "kdl_id",
         ["CashflowProjectionLines"] = "ksl_id",
         ["CashflowProjections"] = "kse_id",
         ["ConceptInvoiceLines"] = "cfl_id",
         ["ContractBudgets"] = "vbt_id",
         ["DmsDocuments"] = "kps_id",
         ["InvoiceLines"] = "frl_id",
         ["Invoices"] = "ftr_id",
         ["Organisations"] = "lvr_id",
         ["Persons"] = "gbr_id",
         ["PhoneCalls"] = "gsk_id",
         ["PriceListLines"] = "prl_id",
         ["PriceLists"] = "plt_id",
         ["ProjectAllocations"] = "pal_id",
         ["ProjectAutorisations"] = "pae_id",
         ["ProjectParticipations"] = "pgr_id",
         ["ProjectPhases"] = "pss_id",
         ["Projects"] = "pjt_id",
         ["PurchaseOrders"] = "odt_id",
         ["Revenues"] = "obt_id",
         ["Tasks"] = "tak_id",
         ["TimeSheets"] = "uur_id",
         ["Units"] = "unt_id"
      };

      // A ConcurrentBag is used because the loop body below adds to it, and its Add tolerates
      // concurrent callers.
      ConcurrentBag<string> registeredAsDemo = new();

      // Register all tables, loading only the header of each file.
      IReadOnlyDictionary<string, string> replicaFiles = DummyNdjsonTables.FindFiles(DataFolders);

      // The writable setting is read once before the loop, so every table loaded inside it gets
      // the same value.
      bool replicaAllTablesWritable =
         AllTablesWritable;

      // Each embedded table name is processed by the callback below; the file lookup, header load,
      // cache store and view registration all happen per name.
      ParallelUtility.ForEachWithAggregatedExceptions(owner,
         executionOptions,
         tableNames,
         null,
            (tableName, parallelLoopState, partitionSequenceNumber) =>
               {
                  // Only tables with a matching replica file count as not embedded. The lookup
                  // uses whatever comparer FindFiles gave the dictionary, so name case may matter.
                  bool fromEmbedded =
                     !replicaFiles.TryGetValue(tableName, out string path);

                  // Without a file, the embedded sample is used.
                  string sourcePath =
                     path ?? DummyNdjsonTables.GetEmbeddedPath(tableName);

                  // Passing the writable flag at load time ties each replica's writability to the
                  // setting read before the loop.
                  DummyNdjsonTables.ReplicaTable replica =
                     DummyNdjsonTables.LoadHeader(
                        owner,
                        executionOptions,
                        sourcePath,
                        replicaAllTablesWritable);

                  // The header-only replica is cached under the table name, so later access finds
                  // it without reloading the file.
                  replicaTables[tableName] =
                     new CachedPartition(replica);

                  // The name is recorded whether the source was a file or the embedded sample, so
                  // RefreshTables receives both kinds.
                  registeredAsDemo.Add(tableName);

                  // Always register as a view in the Demo catalog.
                  var view =
                     AddGenericEntity(owner,
                        executionOptions,
                        sqlExecutionStep,
                        dataContainerMetadata,
                        MainCatalog,
                        "Demo",
                        tableName,
                        "view",
                        null,
                        null,
                        null,
                        null,
                        false,
                        false,
                        null,
                        GenericProvider.STATIC_AVG_LATENCY_MS,
                        GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                        GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                        GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                        null,
                        null,
                        false,
                        true,
                        false,
                        false,
                        false,
                        null,
                        null,
                        null,
                        null,
                        null,
                        false,
                        replica.EstimatedNumberOfRows);

                  // The view's columns are copied from the loaded header, so its schema matches
                  // the file or sample it came from.
                  view.SetFields(owner,
                                  executionOptions,
                                  replica.ResultSet.Fields);

                  // Embedded samples get a primary key and matching unique key
                  // from the hand-maintained map.
                  if (!fromEmbedded)
                  {
                     // Views backed by a replica file are tracked in ReplicaViews and get no key
                     // from the map. Their keys, if any, are not set in this method.
                     ReplicaViews[tableName] =
                        view;
                  }
                  else
                  {
                     // A missing map entry leaves an embedded view without a primary or unique
                     // key.
                     if (demoPrimaryKeys.TryGetValue(
                        tableName, out string? demoPkColumn))
                     {
                        view.PrimaryKeyField =
                           demoPkColumn;
                        view.PrimaryKeyGuarantee =
                           KeyGuarantee.Enforced;
                        // The key name is the lower-cased table name plus "_pk". For example,
                        // "Invoices" gives "invoices_pk" over column "ftr_id".
                        view.UniqueKeys =
                           new[]
                           {
                              new UniqueKeyDefinition(
                                 tableName.ToLowerInvariant() + "_pk",
                                 new[] { demoPkColumn },
                                 true,
                                 KeyGuarantee.Enforced)
                           };
                     }
                  }

                  // Set on every view, file-backed or embedded, after its keys are decided.
                  view.AppliesRowCapAfterExactFilters =
                     true;
               },
         false,
         true,
         true);

      // Runs only after the loop, so it receives every registered name. The set ignores case, and
      // duplicate or case-variant names collapse to one entry.
      RefreshTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, new HashSet<string>(registeredAsDemo, StringComparer.OrdinalIgnoreCase));
      // Reference tables are loaded last, after the views and their cached replicas are
      // registered.
      LoadReferenceTables(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
   }
}
