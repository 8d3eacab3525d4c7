/*
 * Builds the table specifications for four tables of the customer service schema: deliverables,
 * releases, discounts and the files a release produced for a deliverable. Each method creates an
 * empty specification with NewTableSpecification, sets its documentation, adds its own columns
 * with AddColumn, calls AddDefaultCentralLoggingMetrics, and then adds its indexes. The index
 * order is the same in all four: a unique primary key on ID_COLUMN, a unique natural key, a unique
 * key on ORIG_SYSTEM_REFERENCE and one more unique key. The methods share no state and each
 * returns a new specification. The tables refer to each other only through stored values such as
 * uids and release codes, not through declared foreign keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Utility for accessing Draritix Software services.
/// </summary>
public static partial class CustomerServiceUtility
{
    /// <summary>
    /// Returns a new specification for the deliverables table on each call. The owner and
    /// executionOptions are passed unchanged to every helper and index constructor, and the manager
    /// is used only by AddDefaultCentralLoggingMetrics.
    /// </summary>
    public static TableSpecification GetCsDeliverablesTableSpecificationV9(
        GlobalState             owner        ,
        ExecutionOptions        executionOptions   ,
        IProviderManager        manager             )
    {
        // The table name and table code come from shared constants. The index names below all
        // begin with cs_dle_, so renaming the table does not rename its indexes.
        TableSpecification result =
            NewTableSpecification(
                owner               ,
                executionOptions    ,
                CsDeliverablesTableName,
                CsDeliverablesTableCode);

        // This text is stored on the specification as the table documentation, next to the
        // per-column texts passed as the documentation argument of AddColumn.
        result.Documentation =
            "Deliverables, such as installers and packages, which Draritix builds and publishes for a party.";

        // The AddColumn arguments are the column name, logical type, length, precision and scale,
        // then a flag, then a default value and the column documentation. Strings fill only the
        // length, decimals only precision and scale, and guid, boolean and datetime columns none
        // of them. The flag is false for columns that must always be filled, such as pty_id here.
        // A decimal of precision 15 and scale 0 holds whole numbers of up to 15 digits.
        AddColumn(owner, executionOptions, result, "pty_id"                             , "decimal", default, 15, 0    , false, default, default, default, default, "Identifier of the party in cs_parties to which the deliverable belongs.", default, default);
        // Unlike description, code is required, and the cs_dle_nk index below makes it unique
        // across all deliverables. Sixty characters is the same limit that cs_releases uses for
        // its own code column.
        AddColumn(owner, executionOptions, result, "code"                               , "string" , 60     , default, default, false, default, default, default, default, "Unique short code of the deliverable, such as BOL or QTL.", default, default);
        AddColumn(owner, executionOptions, result, "description"                        , "string" , 4000   , default, default, true , default, default, default, default, "Description of the deliverable as published with its packages.", default, default);
        // The allowed values are given only in the documentation text and are not enforced here.
        // cs_deliverable_releases later copies this value into its package_format column when a
        // file is registered.
        AddColumn(owner, executionOptions, result, "deliverable_format"                 , "string" , 30     , default, default, true , default, default, default, default, "Format in which the deliverable is shipped: msi, nupkg or zip.", default, default);
        AddColumn(owner, executionOptions, result, "solution_file_name_path"            , "string" , 250    , default, default, true , default, default, default, default, "Path, relative to the source tree, of the solution file from which the deliverable is built.", default, default);
        // The column is a string, so build groups sort alphabetically. For example, a group named
        // 10 sorts before 9.
        AddColumn(owner, executionOptions, result, "dependency_group"                   , "string" , 30     , default, default, true , default, default, default, default, "Build group of the deliverable; groups are built in alphabetical order, so a deliverable can use those of earlier groups.", default, default);
        // Priority is also stored as a string, so any ordering within a group is textual rather
        // than numeric.
        AddColumn(owner, executionOptions, result, "priority"                           , "string" , 30     , default, default, true , default, default, default, default, "Priority within dependency group.", default, default);
        AddColumn(owner, executionOptions, result, "manufacturer"                       , "string" , 250    , default, default, true , default, default, default, default, "Name of manufacturer.", default, default);
        AddColumn(owner, executionOptions, result, "manufacturer_short_name"            , "string" , 60     , default, default, true , default, default, default, default, "Short name of manufacturer.", default, default);
        AddColumn(owner, executionOptions, result, "product_name"                       , "string" , 250    , default, default, false, default, default, default, default, "Name of the product as shown to users, such as Draritix Query Tool.", default, default);
        // The package identifiers are optional. A deliverable that is not published to a package
        // feed leaves them empty, as its documentation states.
        AddColumn(owner, executionOptions, result, "nu_get_package_id"                  , "string" , 250    , default, default, true , default, default, default, default, "Identifier of the package of the deliverable on NuGet; empty when there is none.", default, default);
        AddColumn(owner, executionOptions, result, "chocolatey_package_id"               , "string" , 250    , default, default, true , default, default, default, default, "Identifier of the package of the deliverable on Chocolatey; empty when there is none.", default, default);
        AddColumn(owner, executionOptions, result, "icon_url"                           , "string" , 250    , default, default, true , default, default, default, default, "URL of the icon of the deliverable.", default, default);
        AddColumn(owner, executionOptions, result, "license_url"                        , "string" , 250    , default, default, true , default, default, default, default, "URL of the licence terms of the deliverable.", default, default);
        AddColumn(owner, executionOptions, result, "project_url"                        , "string" , 250    , default, default, true , default, default, default, default, "URL of the project website of the deliverable.", default, default);
        AddColumn(owner, executionOptions, result, "forums_url"                         , "string" , 250    , default, default, true , default, default, default, default, "URL of the forum topics on the deliverable.", default, default);
        AddColumn(owner, executionOptions, result, "manual_url"                         , "string" , 250    , default, default, true , default, default, default, default, "URL of the manual of the deliverable in HTML.", default, default);
        AddColumn(owner, executionOptions, result, "manual_pdf_url"                     , "string" , 250    , default, default, true , default, default, default, default, "URL of the manual of the deliverable in PDF.", default, default);
        // Libraries leave this column empty, so code reading it must treat a missing value as
        // meaning that the deliverable is a library rather than an application.
        AddColumn(owner, executionOptions, result, "known_application"                  , "string" , 250    , default, default, true , default, default, default, default, "Name under which the program identifies itself as an Draritix application, such as DraritixVisionApp; empty for libraries.", default, default);
        AddColumn(owner, executionOptions, result, "obfuscation_namespace"              , "string" , 30     , default, default, true , default, default, default, default, "Short code used to rename the internal names of the program code when it is made hard to read, such as IEA.", default, default);
        AddColumn(owner, executionOptions, result, "tags"                               , "string" , 4000   , default, default, true , default, default, default, default, "Comma-separated list of tags.", default, default);
        AddColumn(owner, executionOptions, result, "requirements"                       , "string" , 4000   , default, default, true , default, default, default, default, "Comma-separated list of the software the deliverable requires.", default, default);
        // Boolean columns here combine a false flag, so a value is always required, with a default
        // value passed as the bare word true or false.
        AddColumn(owner, executionOptions, result, "deliverable_flag"                   , "boolean", default, default, default, false, "true", default, default, default, "Whether the deliverable is shipped to customers as a product of its own.", default, default);
        AddColumn(owner, executionOptions, result, "vsto_flag"                          , "boolean", default, default, default, false, "true", default, default, default, "Whether the deliverable is a Microsoft Office add-in built with VSTO, such as the Excel Starter.", default, default);
        // This guid is fixed per product. Per its documentation, the installer code of each
        // version is derived from it, so changing it breaks that link for every later version.
        AddColumn(owner, executionOptions, result, "unique_product_code"                , "guid"   , default, default, default, false, default, default, default, default, "Fixed unique code of the product from which the installer code of each version is derived.", default, default);
        // The uid is the key that other tables store, for example dle_uid in
        // cs_deliverable_releases. The numeric ID_COLUMN is not used for those references.
        AddColumn(owner, executionOptions, result, "uid"                                , "guid"   , default, default, default, false, default, default, default, default, "Unique identifier of the deliverable.", default, default);
        // This flag defaults to false, unlike deliverable_flag and vsto_flag, so a new deliverable
        // stays off the downloads page until the flag is set.
        AddColumn(owner, executionOptions, result, "show_on_downloads_flag"             , "boolean", default, default, default, false, "false", default, default, default, "Whether the deliverable is listed on the public downloads page.", default, default);
        // The group code is optional, with a limit of 30 characters. It is stored in the form
        // shown in the documentation, such as COMMAND_LINE_SERVER.
        AddColumn(owner, executionOptions, result, "downloads_group_code"               , "string" , 30     , default, default, true , default, default, default, default, "Code of the group under which the deliverable is listed on the downloads page, such as DESKTOP, COMMAND_LINE_SERVER or SAMPLES; its label is the translation fenladex_cloud_dl_group_<code>.", default, default);
        // A precision of 5 with a scale of 0 allows positions from -99999 up to 99999 within one
        // downloads group.
        AddColumn(owner, executionOptions, result, "downloads_sort_order"                , "decimal", default, 5, 0    , true , default, default, default, default, "Position of the deliverable within its group on the downloads page.", default, default);
        // Retention counts are per major and minor version. For example, a value of 3 keeps three
        // production releases of 26.0 and three of 26.1. A null value, which the column allows,
        // keeps every release.
        AddColumn(owner, executionOptions, result, "retain_production_count"            , "decimal", default, 5, 0    , true , default, default, default, default, "Number of production releases per major and minor version that a retention proposal keeps; empty keeps all.", default, default);
        AddColumn(owner, executionOptions, result, "retain_beta_count"                  , "decimal", default, 5, 0    , true , default, default, default, default, "Number of beta releases per major and minor version that a retention proposal keeps; empty keeps all.", default, default);

        // None of the AddColumn calls above add ID_COLUMN or ORIG_SYSTEM_REFERENCE, which the
        // indexes below rely on. They must therefore come from NewTableSpecification or from this
        // call, so this call has to stay ahead of the indexes.
        AddDefaultCentralLoggingMetrics(
            owner           ,
            executionOptions,
            manager         ,
            result          ,
            false           ,
            true            );

        // ReSharper restore StringLiteralTypo

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dle_pk"         ,
                    true                ,
                    ID_COLUMN           ));

        // This natural key on code alone means the same code cannot be reused for a second
        // deliverable, even one belonging to another party.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dle_nk"         ,
                    true                ,
                    "code"              ));

        // A unique key on ORIG_SYSTEM_REFERENCE allows at most one row per reference from an
        // originating system.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dle_uk_ose"     ,
                    true                ,
                    ORIG_SYSTEM_REFERENCE));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner                   ,
                    executionOptions        ,
                    "cs_dle_uk_uid"         ,
                    true                    ,
                    CsUnmappedIuidsTableCode));

        // The caller gets the fully built specification, and nothing is cached between calls.
        return result;
    }

    /// <summary>
    /// Returns a new specification for the releases table. It follows the same sequence as the
    /// deliverables method: create the specification, add columns, add the default metrics, then
    /// add the indexes.
    /// </summary>
    public static TableSpecification GetCsReleasesTableSpecificationV9(
        GlobalState             owner        ,
        ExecutionOptions        executionOptions   ,
        IProviderManager        manager             )
    {
        TableSpecification result =
            NewTableSpecification(
                owner               ,
                executionOptions    ,
                CsReleasesTableName ,
                CsReleasesTableCode );

        // The test counters documented here are the tests_ columns below. All of them are
        // optional, so a release can be registered before any test results exist.
        result.Documentation =
            "Releases of Draritix products as registered by the build, with the number of tests run, passed and failed.";

        // The state appears in the code only when it is neither PROD nor DEPR. Release 26.1.5 in
        // state BETA therefore has code 26.1.5-BETA, while a production release 26.0.123 keeps the
        // bare number. Because the code has no state suffix for PROD or DEPR, deprecating a
        // production release leaves its code, and any reference to it, unchanged.
        AddColumn(owner, executionOptions, result, "code"                                   , "string"  , 60     , default, default, false, default, default, default, default, "Unique code of the release, such as 26.0.123 or 26.1.5-BETA, where the state is only added when it is not PROD or DEPR.", default, default);
        AddColumn(owner, executionOptions, result, "description"                            , "string" , 250    , default, default, true , default, default, default, default, "Free-text description of the release.", default, default);
        // The registration moment is required and documented as UTC, so comparisons with local
        // times must convert first.
        AddColumn(owner, executionOptions, result, "date_registered"                        , "datetime", default, default, default, false, default, default, default, default, "Moment the build registered the release, in UTC.", default, default);
        AddColumn(owner, executionOptions, result, "uid"                                    , "guid"    , default, default, default, false, default, default, default, default, "Unique identifier of the release.", default, default);
        // These counters use a precision of 10 and scale of 0, which holds up to 9,999,999,999
        // tests. Nothing in the specification ties tests_count to the sum of the passed and failed
        // counts.
        AddColumn(owner, executionOptions, result, "tests_count"                            , "decimal" , default, 10, 0  , true , default, default, default, default, "Number of tests run.", default, default);
        AddColumn(owner, executionOptions, result, "tests_passed_count"                     , "decimal" , default, 10, 0  , true , default, default, default, default, "Number of successful tests.", default, default);
        AddColumn(owner, executionOptions, result, "tests_failed_count"                    , "decimal" , default, 10, 0  , true , default, default, default, default, "Number of failed tests.", default, default);
        // The previous code chains releases within one major and minor version. For example,
        // 26.1.6 may point to 26.1.5, while the first 26.1 release has no previous code. The
        // test-change scores below are measured against this previous release.
        AddColumn(owner, executionOptions, result, "code_previous"                          , "string"  , 60     , default, default, true , default, default, default, default, "Code of the release before this one within the same major and minor version; empty for the first release of that version.", default, default);
        AddColumn(owner, executionOptions, result, "major_version"                          , "decimal" , default, 5 , 0  , true , default, default, default, default, "Major version number.", default, default);
        AddColumn(owner, executionOptions, result, "minor_version"                          , "decimal" , default, 5 , 0  , true , default, default, default, default, "Minor version number.", default, default);
        AddColumn(owner, executionOptions, result, "patch_version"                          , "decimal" , default, 5 , 0  , true , default, default, default, default, "Patch number.", default, default);
        // The state is free text, up to 30 characters. PROD, BETA and DEPR are the values the
        // documentation names, and they match the suffix rule of the code column.
        AddColumn(owner, executionOptions, result, "state"                                  , "string"  , 30     , default, default, true , default, default, default, default, "State of the release, such as PROD for production, BETA for a test version or DEPR for deprecated.", default, default);
        // Decreases are stored as a negative count. For example, two tests that passed on the
        // previous release and now fail, plus one new failing test, give -3.
        AddColumn(owner, executionOptions, result, "tests_decreases_score"                  , "decimal" , default, 10, 0  , true , default, default, default, default, "Number of test cases, counted as a negative number, that fail on this release but passed on the previous release or are new.", default, default);
        AddColumn(owner, executionOptions, result, "tests_increases_score"                  , "decimal" , default, 10, 0  , true , default, default, default, default, "Number of test cases that pass on this release but failed on the previous release.", default, default);
        AddColumn(owner, executionOptions, result, "test_changes_text"                      , "string"  , 4000   , default, default, true , default, default, default, default, "List of the test cases whose outcome changed compared to the previous release, with the kind of change.", default, default);

        // As in the other tables, this call supplies the columns that the index definitions use
        // but do not add themselves, so it must come before the indexes.
        AddDefaultCentralLoggingMetrics(
            owner           ,
            executionOptions,
            manager         ,
            result          ,
            false           ,
            true            );

        // ReSharper restore StringLiteralTypo

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_rle_pk"         ,
                    true                ,
                    ID_COLUMN           ));

        // The release code is unique, which lets cs_deliverable_releases refer to a release by its
        // code alone.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_rle_nk"         ,
                    true                ,
                    "code"              ));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_rle_uk_ose"     ,
                    true                ,
                    ORIG_SYSTEM_REFERENCE));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner                   ,
                    executionOptions        ,
                    "cs_rle_uk_uid"         ,
                    true                    ,
                    CsUnmappedIuidsTableCode));

        return result;
    }

    /// <summary>
    /// Returns a new specification for the discounts table. It has the same structure as the other
    /// tables, except that its natural key spans three columns.
    /// </summary>
    public static TableSpecification GetCsDiscountsTableSpecificationV9(
        GlobalState             owner        ,
        ExecutionOptions        executionOptions   ,
        IProviderManager        manager             )
    {
        TableSpecification result =
            NewTableSpecification(
                owner               ,
                executionOptions    ,
                CsDiscountsTableName,
                CsDiscountsTableCode);

        result.Documentation =
            "Discounts which apply to a party during a period.";

        // The party is referenced by its uid and is required. This differs from the deliverables
        // table, which refers to the party through the decimal pty_id.
        AddColumn(owner, executionOptions, result, "pty_uid"                               , "guid"    , default, default, default, false, default, default, default, default, "Unique ID of the party to which the discount applies.", default, default);
        AddColumn(owner, executionOptions, result, "bubs_lvr_id"                            , "decimal",  default, 15, 0  , true , default, default, default, default, "Identifier of the party in Draritix Estate.", default, default);
        // The contract code is required. When the contract is not known, a question mark is stored
        // instead of leaving the value empty, so the column still takes part in the cs_dct_nk
        // natural key below.
        AddColumn(owner, executionOptions, result, "license_contract_code"                  , "string"  , IUID_COLUMN_MAX_LENGTH, default, default, false, default, default, default, default, "Code of the licence contract to which the discount applies; a question mark when it is not known.", default, default);
        // Both dates are required. date_end is the first date on which the discount no longer
        // applies, so a one-month discount ends on the first day of the following month, not on
        // the last day of its own month.
        AddColumn(owner, executionOptions, result, "date_start"                             , "datetime", default, default, default, false, default, default, default, default, "Date from which the discount applies.", default, default);
        AddColumn(owner, executionOptions, result, "date_end"                               , "datetime", default, default, default, false, default, default, default, default, "Date from which the discount no longer applies.", default, default);
        // No default is given for this flag, so every insert must supply it explicitly.
        AddColumn(owner, executionOptions, result, "unlimited_flag"                         , "boolean",  default, default, default, false, default, default, default, default, "Whether the discount allows unlimited use, without an amount per month.", default, default);
        // A precision of 13 and scale of 2 allows amounts of up to 99,999,999,999.99. Per the
        // documentation, the amount stays empty when unlimited_flag is true. The specification
        // itself does not enforce that pairing.
        AddColumn(owner, executionOptions, result, "period_discount_amount"                 , "decimal" , default, 13, 2, true , default, default, default, default, "Amount of discount per month in euro; empty when the discount allows unlimited use.", default, default);
        // The category is a short code of up to 30 characters. The documentation gives example
        // codes, but the specification does not limit the values to them.
        AddColumn(owner, executionOptions, result, "category"                               , "string"  , 30     , default, default, true , default, default, default, default, "Code of the kind of discount, such as bribetra001 for a prepayment, bribetra005 for a student or bribetra007 for a free trial.", default, default);
        AddColumn(owner, executionOptions, result, "notes"                                  , "string"  , 4000   , default, default, true , default, default, default, default, "Free-text public notes on the discount.", default, default);
        AddColumn(owner, executionOptions, result, "date_registered"                        , "datetime", default, default, default, false, default, default, default, default, "Date at which the discount was registered.", default, default);
        // The commercial value is a total for the discount as a whole, whereas
        // period_discount_amount is per month, so the two columns must not be compared directly.
        AddColumn(owner, executionOptions, result, "commercial_value_amount"                , "decimal" , default, 13, 2, true , default, default, default, default, "Total commercial value of the discount in euro, being the amount paid in advance or an estimated value.", default, default);
        AddColumn(owner, executionOptions, result, "uid"                                    , "guid"    , default, default, default, false, default, default, default, default, "Unique identifier of the discount.", default, default);

        AddDefaultCentralLoggingMetrics(
            owner           ,
            executionOptions,
            manager         ,
            result          ,
            false           ,
            true            );

        // ReSharper restore StringLiteralTypo

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dct_pk"         ,
                    true                ,
                    ID_COLUMN           ));

        // The natural key is the combination of party, contract and start date. One party can
        // therefore hold several discounts on the same contract only if they start at different
        // moments, and this also applies when the contract code is the question mark.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dct_nk"         ,
                    true                ,
                    "pty_uid"           ,
                    "license_contract_code",
                    "date_start"        ));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dct_uk_ose"     ,
                    true                ,
                    ORIG_SYSTEM_REFERENCE));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner                   ,
                    executionOptions        ,
                    "cs_dct_uk_uid"         ,
                    true                    ,
                    CsUnmappedIuidsTableCode));

        return result;
    }
    /// <summary>
    /// Returns a new specification for the files of deliverable releases. Besides the four unique
    /// indexes used by the other tables, it adds lookup indexes for the deliverable, the
    /// publication state, the removal and the release code.
    /// </summary>
    public static TableSpecification GetCsDeliverableReleasesTableSpecificationV9(
        GlobalState             owner        ,
        ExecutionOptions        executionOptions   ,
        IProviderManager        manager             )
    {
        TableSpecification result =
            NewTableSpecification(
                owner                        ,
                executionOptions             ,
                CsDeliverableReleasesTableName,
                CsDeliverableReleasesTableCode);

        result.Documentation =
            "Files which a release produced for a deliverable, for one operating system and processor architecture each.";

        // The deliverable is referenced by its uid, and the table name is built into the text from
        // the constant, so the documentation follows any rename.
        AddColumn(owner, executionOptions, result, "dle_uid"                            , "guid"    , default, default, default, false, default, default, default, default, "Unique identifier of the deliverable in " + CsDeliverablesTableName + " to which the file belongs.", default, default);
        // This stores the release code rather than a release uid. cs_rle_nk makes codes unique, so
        // each file matches at most one release row.
        AddColumn(owner, executionOptions, result, "code"                               , "string"  , 60     , default, default, false, default, default, default, default, "Code of the release in " + CsReleasesTableName + " that produced the file, such as 26.0.123.", default, default);
        AddColumn(owner, executionOptions, result, "os"                                 , "string"  , 30     , default, default, false, default, default, default, default, "Operating system the file is meant for, such as win, linux or osx.", default, default);
        AddColumn(owner, executionOptions, result, "architecture"                       , "string"  , 30     , default, default, false, default, default, default, default, "Processor architecture the file is meant for, such as x64 or arm64.", default, default);
        AddColumn(owner, executionOptions, result, "filename"                           , "string"  , 250    , default, default, false, default, default, default, default, "Name of the file that the release build produced.", default, default);
        AddColumn(owner, executionOptions, result, "uid"                                , "guid"    , default, default, default, false, default, default, default, default, "Unique identifier of the file of the deliverable release.", default, default);
        // The format is copied from the deliverable when the file is registered, so a later change
        // to deliverable_format does not update files that are already registered.
        AddColumn(owner, executionOptions, result, "package_format"                     , "string"  , 30     , default, default, true , default, default, default, default, "Format of the file: zip, msi or nupkg, copied from the deliverable at registration.", default, default);
        // The target framework is not part of the cs_dre_nk natural key. Two files of the same
        // deliverable, release, operating system and architecture that differ only in framework
        // would therefore collide on that key.
        AddColumn(owner, executionOptions, result, "target_framework"                   , "string"  , 30     , default, default, true , default, default, default, default, "Target framework of the file, such as net10.0; empty for an MSI or a nupkg.", default, default);
        // The default is written as a quoted string literal with inner single quotes, whereas the
        // boolean defaults are bare words. New rows start as REGISTERED, and per the documentation
        // only rows in state PUBLISHED are shown to visitors.
        AddColumn(owner, executionOptions, result, "publication_state"                  , "string"  , 30     , default, default, false, "'REGISTERED'", default, default, default, "State of the file: REGISTERED, INTERNAL, PUBLISHED, FAILED, MISSING, REMOVING or REMOVED; only PUBLISHED is shown to visitors.", default, default);
        // The bucket and the object key together locate the stored file. Both are optional, so a
        // file that has only been registered can exist without them.
        AddColumn(owner, executionOptions, result, "storage_bucket_name"                , "string"  , 250    , default, default, true , default, default, default, default, "Bucket on Scaleway Object Storage that holds the file, such as download.vendor.example.", default, default);
        // The key allows 1000 characters because it holds a path with the release code and the
        // full file name, which can include spaces.
        AddColumn(owner, executionOptions, result, "storage_object_key"                 , "string"  , 1000   , default, default, true , default, default, default, default, "Key of the object in that bucket, such as release/27.0.101/Draritix Data Hub-linux-x64-net10.0-27.0.101.zip.", default, default);
        // The public download URL is kept separately from the bucket and key, so it can change
        // without moving the stored object.
        AddColumn(owner, executionOptions, result, "download_url"                       , "string"  , 1000   , default, default, true , default, default, default, default, "Public URL of the file in Draritix Cloud, such as https://cloud.vendor.example/download/data-hub-mp-linux-x64/27.0.101.", default, default);
        // A precision of 15 and scale of 0 allows sizes of up to 999,999,999,999,999 bytes.
        AddColumn(owner, executionOptions, result, "file_size_bytes"                    , "decimal" , default, 15, 0  , true , default, default, default, default, "Size of the file in bytes.", default, default);
        // The length of 64 fits a SHA-256 digest of 32 bytes, written as two hexadecimal
        // characters per byte.
        AddColumn(owner, executionOptions, result, "sha256_hash"                        , "string"  , 64     , default, default, true , default, default, default, default, "SHA-256 hash of the file, in lower-case hexadecimal.", default, default);
        // The publication and removal moments are both optional UTC values. They are filled only
        // when an upload is confirmed or an object is removed.
        AddColumn(owner, executionOptions, result, "date_published"                     , "datetime", default, default, default, true , default, default, default, default, "Moment in UTC at which the upload was confirmed.", default, default);
        AddColumn(owner, executionOptions, result, "date_removed"                       , "datetime", default, default, default, true , default, default, default, default, "Moment in UTC at which the object was removed.", default, default);
        // drl_uid is set while a file is being removed and is kept after the removal ends. The
        // filtered cs_dre_n2 index below covers only the rows where it is set.
        AddColumn(owner, executionOptions, result, "drl_uid"                            , "guid"    , default, default, default, true , default, default, default, default, "Removal in cs_download_removals that removed or is removing the file.", default, default);
        // The last error text is overwritten on each failing upload or removal and cleared when
        // one succeeds, so it does not keep a history of errors.
        AddColumn(owner, executionOptions, result, "last_exception_message"             , "string"  , 4000   , default, default, true , default, default, default, default, "Text of the last error of an upload or a removal; empty when the last one succeeded.", default, default);

        AddDefaultCentralLoggingMetrics(
            owner           ,
            executionOptions,
            manager         ,
            result          ,
            false           ,
            true            );

        // ReSharper restore StringLiteralTypo

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_pk"         ,
                    true                ,
                    ID_COLUMN           ));

        // The natural key allows exactly one file per deliverable, release code, operating system
        // and architecture.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_nk"         ,
                    true                ,
                    "dle_uid", "code", "os", "architecture"));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_uk_ose"     ,
                    true                ,
                    ORIG_SYSTEM_REFERENCE));

        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner                   ,
                    executionOptions        ,
                    "cs_dre_uk_uid"         ,
                    true                    ,
                    CsUnmappedIuidsTableCode));

        // This is a non-unique index on dle_uid alone, used to find all files of one deliverable
        // across every release.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_dle_fk"     ,
                    false               ,
                    "dle_uid"           ));

        // This index orders the columns as deliverable, then state, then code, which suits queries
        // such as the PUBLISHED files of one deliverable grouped per release.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_n1"         ,
                    false               ,
                    "dle_uid", "publication_state", "code"));

        // The Predicate makes this a filtered index. Rows without a removal are left out of it,
        // and it is used to find the files that a removal touched.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_n2"         ,
                    false               ,
                    "drl_uid")
                {
                    Predicate = "drl_uid is not null"
                });

        // This index pairs the release code with the creation moment supplied by the default
        // columns, so it also depends on AddDefaultCentralLoggingMetrics having run first.
        result
            .Indexes
            .Add(
                new IndexSpecification(
                    owner               ,
                    executionOptions    ,
                    "cs_dre_n3"         ,
                    false               ,
                    "code", DATE_CREATED_COLUMN));

        // The specification is returned with all indexes attached, and each call builds a new one.
        return result;
    }
}
