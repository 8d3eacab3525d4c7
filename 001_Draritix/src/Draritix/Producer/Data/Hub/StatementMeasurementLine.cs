namespace Draritix.Producer.Data.Hub
{
 using System;
 using System.Globalization;
 using System.Linq;
 using System.Text;
 using Draritix.Basics;

 /// <summary>
 /// Formats the measurements of a statement execution as a single line of name-value pairs.
 /// </summary>
 public static class StatementMeasurementLine
 {
   /// <summary>
   /// The sentinel for unmeasured properties.
   /// </summary>
   private const string NotAvailable = "n/a";

   /// <summary>
   /// The literal separator between parameters.
   /// </summary>
   private const string Separator = ", ";

   /// <summary>
   /// The literal separator between a parameter name and its value.
   /// </summary>
   private const string NameValueSeparator = ": ";

   /// <summary>
   /// Hexadecimal characters reported for the statement hash.
   /// </summary>
   private const int HashCharacters = 16;

   /// <summary>
   /// Returns a single line with one fixed set of measurement name-value pairs per
   /// statement: elapsed, cpu, io, sleep, network and memory measurements, as integers, with n/a
   /// for unmeasured properties.
   /// </summary>
   /// <param name="statementExecution">
   /// The finished statement execution report.
   /// </param>
   /// <returns>
   /// The measurement line.
   /// </returns>
   public static string Format(
     ScriptStatementExecution statementExecution)
   {
     ArgumentNullException.ThrowIfNull(statementExecution);

     // A success of null means unknown and shows as n/a.
     string status = statementExecution.Successful switch
     {
       true => "Ok",
       false => "Failed",
       null => NotAvailable
     };

     // The first known of operation, local statement type and statement type wins.
     string statementType = statementExecution.SqlOperation
       ?? statementExecution.LocalStatementType
       ?? statementExecution.StatementType
       ?? NotAvailable;

     // Thread CPU time in nanoseconds is preferred over the CPU milliseconds when present, e.g.
     // 2500000 ns becomes 2.5 ms and prints as 2.
     double? cpuMs = statementExecution.ThreadCpuTimeNs is { } threadCpuNs
       ? threadCpuNs / 1000000d
       : statementExecution.CpuMs;

     string statementHash = statementExecution.StatementHash;

     // Sized for the fixed set of pairs so the builder rarely grows.
     StringBuilder parameters = new StringBuilder(640);

     Append(parameters, "Statement Number", statementExecution.SequenceInSource.ToString(CultureInfo.InvariantCulture));
     Append(parameters, "Nesting Level", statementExecution.NestingLevel.ToString(CultureInfo.InvariantCulture));
     Append(parameters, "Status", status);
     Append(parameters, "Statement Type", statementType.ToLowerInvariant());
     // The hash is cut to 16 characters; a shorter hash is shown in full.
     Append(parameters, "Statement Hash", string.IsNullOrEmpty(statementHash) ? NotAvailable : statementHash[..Math.Min(HashCharacters, statementHash.Length)]);
     Append(parameters, "Elapsed Time (ms)", Format(statementExecution.DurationMs));
     Append(parameters, "CPU Time (ms)", Format(cpuMs));
     Append(parameters, "I/O Wait Time (ms)", Format(statementExecution.IoMs));
     Append(parameters, "Sleep Time (ms)", Format(statementExecution.SleepMs));
     Append(parameters, "Rows Affected", Format(statementExecution.RowsAffected));
     // Smaller integer counts are widened to long so they share the long formatter and its n/a
     // handling.
     Append(parameters, "Execution Steps", Format(statementExecution.ExecutionSteps is { } steps ? (long?)steps : null));
     Append(parameters, "Round Trips", Format(statementExecution.RoundTrips));
     Append(parameters, "Bytes Received", Format(statementExecution.BytesReceived));
     Append(parameters, "Bytes Sent", Format(statementExecution.BytesSent));
     Append(parameters, "Memory Allocated (bytes)", Format(statementExecution.HeapBytesAllocated));
     Append(parameters, "GC Collections Gen 0", Format(statementExecution.GcCollectionsGeneration0 is { } gcCountGen0 ? (long?)gcCountGen0 : null));
     Append(parameters, "GC Collections Gen 1", Format(statementExecution.GcCollectionsGeneration1 is { } gcCountGen1 ? (long?)gcCountGen1 : null));
     Append(parameters, "GC Collections Gen 2", Format(statementExecution.GcCollectionsGeneration2 is { } gcCountGen2 ? (long?)gcCountGen2 : null));
     Append(parameters, "GC Pause Time (ms)", Format(statementExecution.GcPauseMs));

     // The error code is only added for failed statements, so it is the only pair that may be
     // absent.
     if (statementExecution.Successful == false &&
         !string.IsNullOrEmpty(statementExecution.ErrorMessageCode))
     {
       Append(parameters, "Error Code", statementExecution.ErrorMessageCode);
     }

     return parameters.ToString();
   }

   /// <summary>
   /// Appends a single parameter to the parameter list.
   /// </summary>
   /// <param name="builder">
   /// The target parameter list builder.
   /// </param>
   /// <param name="name">
   /// The parameter name.
   /// </param>
   /// <param name="value">
   /// The parameter value string or NotAvailable.
   /// </param>
   private static void Append(
     StringBuilder builder,
     string name,
     string value)
   {
     // No separator goes before the first pair.
     if (builder.Length > 0)
     {
       builder.Append(Separator);
     }

     builder.Append(name).Append(NameValueSeparator).Append(value);
   }

   /// <summary>
   /// Formats a duration in milliseconds.
   /// </summary>
   private static string Format(
     double? milliseconds) =>
     milliseconds is { } value ? Math.Round(value).ToString("F0", CultureInfo.InvariantCulture) : NotAvailable;

   /// <summary>
   /// Formats an integer; null becomes NotAvailable.
   /// </summary>
   private static string Format(
     long? value) =>
     value is { } value2 ? value2.ToString(CultureInfo.InvariantCulture) : NotAvailable;
 }
}
