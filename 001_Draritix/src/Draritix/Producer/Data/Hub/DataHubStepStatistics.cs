namespace Draritix.Producer.Data.Hub
{
 using System;
 using System.Collections.Generic;
 using System.IO;
 using System.Text;
 using Draritix.Basics;

 /// <summary>
 /// Collects an execution step tree per statement and writes these as newline delimited JSON lines
 /// to a file for downstream analysis of where the time was spent, enabled with for instance
 /// `;steps=C:\temp\steps.jsonl`.
 /// </summary>
 public sealed class DataHubStepStatistics
 {
   /// <summary>
   /// The URL argument to enable step statistics, e.g. `;steps=C:\temp\steps.jsonl`.
   /// </summary>
   public const string Option = "steps";

   private int statementNumber;
   private readonly object writeLock = new object();

   /// <summary>
   /// Constructor.
   /// </summary>
   public DataHubStepStatistics(
     GlobalState owner,
     ExecutionOptions executionOptions,
     string path)
   {
     Path = path;

     Exception exception = null;
     long? writtenBytes = null;

     try
     {
       // Start a fresh file so only this execution is reported, written without a byte order mark.
       File.WriteAllText(path, string.Empty, new UTF8Encoding(false));
       writtenBytes = 0;
     }
     catch (Exception e)
     {
       exception = e;
       // The failure is rethrown, yet the finally block still registers the failed write together
       // with the exception.
       throw;
     }
     finally
     {
       ManagedFilesUtility.RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Write, ManagedFileTypes.Other, "itgendhb315", path, writtenBytes, null, false, exception);
     }
   }

   /// <summary>
   /// Path of the newline delimited JSON file.
   /// </summary>
   public string Path { get; }

   /// <summary>
   /// Number of statements written so far.
   /// </summary>
   public int StatementsWritten => statementNumber;

   /// <summary>
   /// Checks whether the argument enables step statistics.
   /// </summary>
   public static bool IsOption(
     string argumentName) =>
     string.Equals(argumentName, Option, StringComparison.OrdinalIgnoreCase);

   /// <summary>
   /// Starts the execution step tree of a statement.
   /// </summary>
   public SqlExecutionStep BeginStatement(
     GlobalState owner,
     ExecutionOptions executionOptions,
     string statement) =>
     new SqlExecutionStep(owner, executionOptions, null, "Root", statement, null, null, null, DateTime.UtcNow, null, null, null, null, null)
     {
       RowTap = new SqlExecutionExclusiveMeasurementRowTap(null)
     };

   /// <summary>
   /// Ends the execution step tree and writes it as JSON lines, one line per step, root step first.
   /// </summary>
   public List<SqlExecutionStepLine> EndStatement(
     GlobalState owner,
     ExecutionOptions executionOptions,
     SqlExecutionStep root,
     long? rowsOut)
   {
     // A root already ended by the caller is not ended twice.
     if (!root.EndedUtc.HasValue)
     {
       root.End(owner, executionOptions, null, rowsOut, null, null, null, null);
     }

     root.RowTap = null;
     root.ComputeExclusiveMeasurements(owner, executionOptions);

     // The lock keeps statement numbers unique and the lines of one statement together in the file
     // when statements end concurrently.
     lock (writeLock)
     {
       statementNumber += 1;

       List<SqlExecutionStepLine> lines = SqlExecutionStepLine.FromTree(owner, executionOptions, root, statementNumber);

       StringBuilder builder = new StringBuilder();

       foreach (SqlExecutionStepLine line in lines)
       {
         // A single line feed ends each line regardless of platform, as newline delimited JSON
         // expects.
         builder.Append(line.ToJson()).Append('\n');
       }

       string content = builder.ToString();

       // Write without a byte order mark.
       UTF8Encoding utf8NoBom = new UTF8Encoding(false);

       Exception exception = null;
       long? writtenBytes = null;

       try
       {
         File.AppendAllText(Path, content, utf8NoBom);
         // The file registration gets the byte count in UTF-8 and, separately, the character count
         // of the content.
         writtenBytes = utf8NoBom.GetByteCount(content);
       }
       catch (Exception e)
       {
         exception = e;
         throw;
       }
       finally
       {
         ManagedFilesUtility.RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Write, ManagedFileTypes.Other, "itgendhb316", Path, writtenBytes, content.Length, false, exception);
       }

       return lines;
     }
   }
 }
}
