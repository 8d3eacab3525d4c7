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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_octopus");
        object result = null;
        DateTime executionTimestampStart = DateTime.UtcNow;

        try
        {

            string fingerprintFunction =
                UdfUtilities.GetFingerprint
                (
                    _globalState,
                    _executionOptions,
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

            var storageEntry = !useMemoryCache ? null : UdfFunctionCache.Current.LookupEntry(fingerprintFunction);

            if (storageEntry?.Value is UdfFunctionCacheEntryValue entryValue)
            {
                return entryValue.ReturnValue;
            }

            result =
                UdfOctopus.Current.GetOctopusGeneralLedgerAccountInformation(
                    _globalState,
                    _executionOptions,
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

                UdfFunctionCache.Current.Store(_globalState, _executionOptions, fingerprintFunction, newStorageEntry);
            }

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_odoo");
        object result = null;
        DateTime executionTimestampStart = DateTime.UtcNow;

        try
        {
            string fingerprintFunction =
                UdfUtilities.GetFingerprint
                (
                    _globalState,
                    _executionOptions,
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

            var storageEntry = !useMemoryCache ? null : UdfFunctionCache.Current.LookupEntry(fingerprintFunction);

            if (storageEntry?.Value is UdfFunctionCacheEntryValue entryValue)
            {
                return entryValue.ReturnValue;
            }

        result =
            UdfOdoo.Current.GetOdooUserInformation(
                _globalState,
                _executionOptions,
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

                UdfFunctionCache.Current.Store(_globalState, _executionOptions, fingerprintFunction, newStorageEntry);
            }

        return UdfUtilities.EnsureCorrectReturnForExcel(result);
    }
    finally
    {
        UdfUtilities.AppendCommunicationLog(_globalState,
            _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_version");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_code");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_parameter_value");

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
                    _globalState,
                    _executionOptions,
                    prr_code
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_parameter_description");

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
                    _globalState,
                    _executionOptions,
                    prr_code
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_block_label_plural");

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
                    _globalState,
                    _executionOptions,
                    blk_code
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_block_label_singular");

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
                    _globalState,
                    _executionOptions,
                    blk_code
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_block_comment");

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
                    _globalState,
                    _executionOptions,
                    blk_code
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_name");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_version");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_after_connect_database");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_after_download");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_after_open_workbook");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_after_partition_change");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_after_sync");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_after_upload");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_before_close_workbook");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_before_download");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_before_sync");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_on_before_upload");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_author_contact_data");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_revision_mode");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_allow_changes_outside_blocks");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_comment");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_already_asked_for_parameters");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_date_last_downloaded");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_date_last_opened");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_date_last_updated");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_date_last_uploaded");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_instructions");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_last_connection_name");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_last_opened_by");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
        LogUsage(_globalState, _executionOptions, "fenladex_udf_draritix_control_model_last_opened_on");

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
                    _globalState,
                    _executionOptions
                );

            timedOut = false;

            return UdfUtilities.EnsureCorrectReturnForExcel(result);
        }
        finally
        {
            executionTimeWatch.Stop();
            UdfUtilities.AppendCommunicationLog(_globalState,
                _executionOptions,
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
