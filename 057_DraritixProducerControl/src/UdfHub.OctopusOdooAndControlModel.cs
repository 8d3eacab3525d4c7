#if NETFRAMEWORK
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Properties;
using Microsoft.VisualStudio.Tools.Applications;
using Microsoft.Office.Tools.Ribbon;
using Draritix.Producer.ExcelAddIn;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Providers;
using Draritix.Data.Interfaces;

using Settings=Draritix.Producer.Control.Properties.Settings;
using System.Windows.Forms;
using Draritix.Producer.Data.ActiveDirectory;

namespace Draritix.Producer.Control;
/// <summary>
/// Provides user defined functions for COM communication
/// </summary>
public sealed partial class UdfHub
{
        #region User defined functions

        #region Octopus

    public object GetOctopusGeneralLedgerAccountInformation(
        [Description("Field name")]
        string fieldName,
        [Description("Company code")]
        string companyCode,
        [Description("Book year description")]
        string bookyearDescription,
        [Description("General ledger account code")]
        long generalLedgerAccountCode,
        [Description("Execution hint")]
        string executionHint,
        [Description("Should \"No value\" be translated to \"N/A\"?")]
        bool isNoValueNA,
        [Description("In case multiple records are needed: \"Multiple comma seperated\" or \"One per row\", default when omitted: \"One per row\"?")]
        ResultAggregationMethod resultAggregationMethod
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_octopus");
        object result = null;
        DateTime executionTimestampStart = DateTime.UtcNow;

        try
        {

            string fingerprintFunction =
                UdfUtilities.GetFingerprint
                (
                    ownerStatic,
                    executionOptionsStatic,
                    nameof(GetOctopusGeneralLedgerAccountInformation),
                    new object[]
                    {
                        fieldName,
                        companyCode,
                        bookyearDescription,
                        generalLedgerAccountCode,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod
                    }
                 );

            var storageEntry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(fingerprintFunction);

            if (storageEntry?.Value is UdfFunctionCacheEntryValue entryValue)
            {
                return entryValue.ReturnValue;
            }

            result =
                UdfOctopus.Current.GetOctopusGeneralLedgerAccountInformation(
                    ownerStatic,
                    executionOptionsStatic,
                    fieldName,
                    companyCode,
                    bookyearDescription,
                    generalLedgerAccountCode,
                    executionHint,
                    isNoValueNA,
                    resultAggregationMethod
                );

            if (!UdfUtilities.IsExcelError(result))
            {
                var newEntryValue = new UdfFunctionCacheEntryValue(fingerprintFunction, result);

                var newStorageEntry =
                    new StorageEntry<UdfFunctionCacheEntryValue>(
                        newEntryValue,
                        null,
                        newEntryValue.GetEstimatedSizeBytes());

                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprintFunction, newStorageEntry);
            }

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetOctopusGeneralLedgerAccountInformation),
                null,
                fieldName,
                null,
                executionTimestampStart,
                result,
                executionHint,
                companyCode,
                bookyearDescription,
                generalLedgerAccountCode);
        }
    }

        #endregion Octopus

        #region Odoo

    public object GetOdooUserInformation(
        [Description("Database name")]
        string databaseName,
        [Description("Login")]
        string login,
        [Description("Field name")]
        string fieldName,
        [Description("Execution hint")]
        string executionHint,
        [Description("Should \"No value\" be translated to \"N/A\"?")]
        bool isNoValueNA,
        [Description("In case multiple records are needed: \"Multiple comma seperated\" or \"One per row\", default when omitted: \"One per row\"?")]
        ResultAggregationMethod resultAggregationMethod
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_odoo");
        object result = null;
        DateTime executionTimestampStart = DateTime.UtcNow;

        try
        {
            string fingerprintFunction =
                UdfUtilities.GetFingerprint
                (
                    ownerStatic,
                    executionOptionsStatic,
                    nameof(GetOdooUserInformation),
                    new object[]
                    {
                        databaseName,
                        login,
                        fieldName,
                        executionHint,
                        isNoValueNA,
                        resultAggregationMethod
                    }
                 );

            var storageEntry = !IsCacheReadEnabled ? null : UdfFunctionCache.Current.LookupEntry(fingerprintFunction);

            if (storageEntry?.Value is UdfFunctionCacheEntryValue entryValue)
            {
                return entryValue.ReturnValue;
            }

        result =
            UdfOdoo.Current.GetOdooUserInformation(
                ownerStatic,
                executionOptionsStatic,
                databaseName,
                login,
                fieldName,
                executionHint,
                isNoValueNA,
                resultAggregationMethod
                );

            if (!UdfUtilities.IsExcelError(result))
            {
                var newEntryValue = new UdfFunctionCacheEntryValue(fingerprintFunction, result);

                var newStorageEntry =
                    new StorageEntry<UdfFunctionCacheEntryValue>(
                        newEntryValue,
                        null,
                        newEntryValue.GetEstimatedSizeBytes());

                UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprintFunction, newStorageEntry);
            }

        return UdfUtilities.UnwrapUS(result);
    }
    finally
    {
        UdfUtilities.HandleExternalAccess(ownerStatic,
            executionOptionsStatic,
            nameof(GetOdooUserInformation),
            null,
            fieldName,
            databaseName,
            executionTimestampStart,
            result,
            executionHint,
            login);
    }
    }

        #endregion Odoo

        #region Draritix Control Design

        #region Draritix Control Design Specific attributes

    public object GetDraritixControlVersion()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_version");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlVersion(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlVersion),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlCode()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_code");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlCode(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlCode),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    /// <param name="prr_code">Characteristic codes are revision codes this parameter relates to. This can be a comma seperated list. In case a '|' (pipe) char. is appended, a hierarchical selection box is shown from which the user can select a child. The '(' and ')' are gathered by the end-user in case another parameter is nested. Finally an '#' (cross) char. can be appended to indicate that a multiple selection is allowed.</param>
    public object GetDraritixControlPrrValue(
        [Description("Characteristic code")]
        string prr_code
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_parameter_value");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlPrrValue(
                    ownerStatic,
                    executionOptionsStatic,
                    prr_code
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlPrrValue),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result,
                null,
                prr_code
               );
        }
    }

    /// <param name="prr_code">Characteristic code this parameter relates to.</param>
    public object GetDraritixControlPrrDescription(
        [Description("Characteristic code")]
        string prr_code
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_parameter_description");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlPrrDescription(
                    ownerStatic,
                    executionOptionsStatic,
                    prr_code
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlPrrDescription),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result,
                null,
                prr_code
               );
        }
    }

    /// <param name="blk_code">Block code this parameter relates to.</param>
    public object GetDraritixControlBlkLabelPlural(
        [Description("Block code")]
        string blk_code
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_label_plural");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlBlkLabelPlural(
                    ownerStatic,
                    executionOptionsStatic,
                    blk_code
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlBlkLabelPlural),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result,
                null,
                blk_code
               );
        }
    }

    /// <param name="blk_code">Block code this parameter relates to.</param>
    public object GetDraritixControlBlkLabelSingular(
        [Description("Block code")]
        string blk_code
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_label_singular");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlBlkLabelSingular(
                    ownerStatic,
                    executionOptionsStatic,
                    blk_code
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlBlkLabelSingular),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result,
                null,
                blk_code
               );
        }
    }

    /// <param name="blk_code">Block code this parameter relates to.</param>
    public object GetDraritixControlBlkComment(
        [Description("Block code")]
        string blk_code
    )
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_comment");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlBlkComment(
                    ownerStatic,
                    executionOptionsStatic,
                    blk_code
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlBlkComment),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result,
                null,
                blk_code
               );
        }
    }

    public object GetDraritixControlMdlName()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_name");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlName(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlName),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlVersion()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_version");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlVersion(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlVersion),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

        #endregion Draritix Control Design Specific attributes

        #region Events

    public object GetDraritixControlMdlOnAfterConnectDatabase()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_after_connect_database");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnAfterConnectDatabase(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnAfterConnectDatabase),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnAfterDownload()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_after_download");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnAfterDownload(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnAfterDownload),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnAfterOpenWorkbook()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_after_open_workbook");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnAfterOpenWorkbook(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnAfterOpenWorkbook),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnAfterPartitionChange()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_after_partition_change");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnAfterPartitionChange(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnAfterPartitionChange),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnAfterSync()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_after_sync");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnAfterSync(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnAfterSync),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnAfterUpload()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_after_upload");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnAfterUpload(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnAfterUpload),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnBeforeCloseWorkbook()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_before_close_workbook");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnBeforeCloseWorkbook(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnBeforeCloseWorkbook),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnBeforeDownload()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_before_download");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnBeforeDownload(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnBeforeDownload),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnBeforeSync()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_before_sync");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnBeforeSync(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnBeforeSync),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlOnBeforeUpload()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_on_before_upload");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlOnBeforeUpload(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlOnBeforeUpload),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

        #endregion Events

        #region System

    public object GetDraritixControlMdlAuthorContactData()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_author_contact_data");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlAuthorContactData(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlAuthorContactData),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlRevisionMode()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_revision_mode");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlRevisionMode(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlRevisionMode),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlAllowChangesOutsideBlocks()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_allow_changes_outside_blocks");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlAllowChangesOutsideBlocks(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlAllowChangesOutsideBlocks),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlComment()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_comment");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlComment(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlComment),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlAlreadyAskedForParameters()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_already_asked_for_parameters");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlAlreadyAskedForParameters(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlAlreadyAskedForParameters),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlDateLastDownloaded()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_date_last_downloaded");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlDateLastDownloaded(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlDateLastDownloaded),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlDateLastOpened()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_date_last_opened");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlDateLastOpened(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlDateLastOpened),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlDateLastUpdated()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_date_last_updated");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlDateLastUpdated(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlDateLastUpdated),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlDateLastUploaded()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_date_last_uploaded");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlDateLastUploaded(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlDateLastUploaded),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlInstructions()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_instructions");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlInstructions(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlInstructions),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlLastConnectionName()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_last_connection_name");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlLastConnectionName(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlLastConnectionName),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlLastOpenedBy()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_last_opened_by");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlLastOpenedBy(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlLastOpenedBy),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

    public object GetDraritixControlMdlLastOpenedOn()
    {
        CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_model_last_opened_on");

        bool isCached = false;
        bool timedOut = true;

        object result = null;

        DateTime executionTimestampStart = DateTime.UtcNow;
        var executionTimeWatch = new Stopwatch();
        executionTimeWatch.Start();

        try
        {
            result =
                UdfRepository.GetDraritixControlMdlLastOpenedOn(
                    ownerStatic,
                    executionOptionsStatic
                );

            timedOut = false;

            return UdfUtilities.UnwrapUS(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.HandleExternalAccess(ownerStatic,
                executionOptionsStatic,
                nameof(GetDraritixControlMdlLastOpenedOn),
                null,
                null,
                null,
                executionTimestampStart,
                isCached,
                timedOut,
                executionTimeWatch.Elapsed,
                result
               );
        }
    }

        #endregion System

        #endregion Draritix Control Design

        #endregion User defined functions
}
#endif
