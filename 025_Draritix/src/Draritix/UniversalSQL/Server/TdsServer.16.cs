/*
 * Serves a SQL batch request over TDS by decoding the batch text from the message payload, running
 * it through runSqlUsingEof, and collecting the resulting rows and warning tokens into a buffer.
 * That buffer is yielded to the caller only after the whole batch has finished. Any failure clears
 * the buffer and instead sends an error token with number 4002, followed by an error DoneToken,
 * straight to the client through SendErrorAsync. Cancellation follows both the caller's token and
 * applicationStopToken, and each outcome is also recorded in monitoring checkpoints and in the
 * request's client log page.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.Integration;
using Newtonsoft.Json;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Buffer;
using Microsoft.Data.Tools.TdsLib.Messages;
using Microsoft.Data.Tools.TdsLib.Packets;
using Microsoft.Data.Tools.TdsLib.Payloads;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.Done;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;
using Microsoft.Data.Tools.TdsLib.Tokens.Info;
using Microsoft.Data.Tools.TdsLib.Tokens.LoginAck;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.UniversalSQL.Server;

#pragma warning disable 8618

public partial class TdsServer : IDisposable
{
  #region Private Methods

  /// <summary>
  /// Sends the error token and then a DoneToken with DoneStatus.Error and zero counts in one call
  /// to TokenStreamHandler.SendTokensAsync, building that two-token list from errorToken itself,
  /// and returns the value that call produces.
  /// </summary>
  private async Task<long> SendErrorAsync(List<Token> tokens,
    GlobalState                                       owner,
    ExecutionOptions                                  executionOptions,
    ByteBufferPools                                   pool,
    ErrorToken                                        errorToken,
    CancellationToken                                 cancellationToken)
  {
    var result =
      await TokenStreamHandler.SendTokensAsync(owner,
        executionOptions,
        pool,
        new List<Token>
        {
          errorToken, new DoneToken(
            DoneStatus.Error,
            0,
            0)
        },
        cancellationToken).ConfigureAwait(false);

    return result;
  }

  /// <summary>
  /// Only SQLBatch packets produce tokens; for any other packet type the iterator completes without
  /// yielding anything.
  /// </summary>
  private async IAsyncEnumerable<Token> SendResultSetBlock(
          IDraritixCentralizedMonitoring monitoring,
          TdsServerRequest tdsServerRequest,
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
    PacketType packetType,
          Message m,
          ByteBufferPools pool,
          RawPayload payload,
          TdsServerContext tdsServerContext,
          [EnumeratorCancellation] CancellationToken cancellationToken)
  {
    // Workaround to continue after an error.
    //
    using CancellationTokenSource linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
      cancellationToken, applicationStopToken);
    // From here on, stopping the application cancels the batch just as the caller's token does;
    // the linked source lives until the iterator is disposed.
    cancellationToken = linkedTokenSource.Token;

    try
    {
      if (packetType == PacketType.SQLBatch)
      {
        // Tokens are buffered instead of yielded as they arrive because C# allows no yield return
        // inside a try block that has a catch clause; the buffer is yielded after the handlers.
        List<Token> resultTokens = new List<Token>();

        try
        {
          // The payload argument is replaced by the message's own payload.
          payload = (RawPayload)m.Payload;

          // The batch text starts at Offset; for example, the text SELECT 1 takes 16 bytes after
          // it, two bytes for each of its 8 characters.
          ReadOnlyMemory<byte> sqlTextBytes =
            payload.Memory![Offset..];

          sqlExecutionStep.TdsSqlTextBytes =
            sqlTextBytes;

          // Encoding.Unicode is little-endian UTF-16, the encoding TDS uses for batch text.
          sqlExecutionStep.SqlText =
            Encoding.Unicode.GetString(sqlExecutionStep.TdsSqlTextBytes.Value.Span);

          try
          {
            // The returned context replaces the one passed in, and the row stream below reads from
            // it.
            tdsServerContext = runSqlUsingEof(
              owner,
              executionOptions,
              sqlExecutionStep,
              this,
              tdsServerRequest,
              tdsServerContext);
          }
          finally
          {
            // Placed in finally so the elapsed execution time is recorded even when execution
            // throws.
            monitoring.CheckpointAction("Meter statement execution",
              ("Runtime",     sqlExecutionStep.ExecutionStopwatch.Elapsed.ToString()));
          }

          // Send rows.
          //
          await foreach (Token token in TokenStreamHandler.GetTokenStreamAsync(
                           PacketType.SQLBatch,
                           sqlExecutionStep.DataAccessor!,
                           tdsServerContext,
                           executionOptions,
                           pool,
                           monitoring,
                           cancellationToken))
          {
            resultTokens.Add(token);
          }

          // Interruption is only reported here; the tokens already collected are still returned to
          // the caller.
          if (sqlExecutionStep.DataAccessor!.I.IsInterrupted)
          {
            monitoring.CheckpointAction($"Interrupted have result set");
          }

          // Inform message of warnings.
          //
          foreach (Token token in SqlWarningRegistration.CreateInfoTokensArray(
                     owner.MessageCollector,
                     tdsServerContext.SerializedWarningEventMessages))
          {
            // Each warning becomes part of the result and is also written to the client log; the
            // casts require every warning token to be an ErrorToken.
            resultTokens.Add(token);

            tdsServerRequest.ClientLogPageBuilder.AppendError(
              token.Type.ToString(),
              token.Class,
              token.Number,
              token.State,
              ((ErrorToken)token).MessageText,
              ((ErrorToken)token).ServerName);
          }
        }
        catch (SerializableException ex)
        {
          // Clearing discards any partial rows, so the client receives only the error, which is
          // sent directly rather than through the yielded buffer.
          resultTokens.Clear();

          // Example: 'Evaluatiefout op "beginholdingnr" ...'.
          //

          if (cancellationToken.IsCancellationRequested)
          {
            // A cancellation that surfaces as a SerializableException is reported with this fixed
            // text instead of the exception message.
            string message = "Canceled.";

            monitoring.CheckpointAction(message);

            tdsServerRequest.ClientLogPageBuilder.AppendError(
              m.Type.ToString(),
              0x00,
              4002,
              0x00,
              message,
              ServerHostName);

            ErrorToken errorToken = new ErrorToken(
              4002,
              0x01,
              0x00,
              message,
              ServerHostName);

            await SendErrorAsync(new List<Token>
              {
                errorToken,
                new DoneToken(
                  DoneStatus.Error,
                  0,
                  0)
              },
              owner,
              executionOptions,
              pool,
              errorToken,
              cancellationToken);

          }
          else
          {
            // The message without prefix is preferred; ex.Message is used only when that is null.
            tdsServerRequest.ClientLogPageBuilder.AppendError(
              m.Type.ToString(),
              0x00,
              4002,
              0x01,
              ex.MessageWithoutPrefix ?? ex.Message,
              ServerHostName);

            ErrorToken errorToken = new ErrorToken(
              4002,
              0x00,
              0x00,
              ex.MessageWithoutPrefix ?? ex.Message,
              ServerHostName);

            // Test runs record a fixed text so their output does not depend on the exception
            // message.
            monitoring.CheckpointAction(executionOptions.IsRunningAsTest()
              ? "Error response"
              : (ex.GetPlainTextMessage()));

            await SendErrorAsync(new List<Token>
              {
                  errorToken,
                  new DoneToken(
                      DoneStatus.Error,
                      0,
                      0)
              }, owner, executionOptions, pool, errorToken, cancellationToken);
          }
        }
        catch (Exception ex)
        {
          resultTokens.Clear();

          // Cancellation is expected, so only failures that happen without it are logged as
          // critical.
          if (!cancellationToken.IsCancellationRequested)
          {
            logger.LogCritical( "{message}",ex.GetAllExceptionMessages(true, false));
          }

          // Cancellation is checked before test mode: a cancelled test run still reports
          // Cancelled., an uncancelled test run reports UQLSRV Error, and any other run sends the
          // full chain of exception messages.
          string message = cancellationToken.IsCancellationRequested
            ? "Cancelled."
            : executionOptions.IsRunningAsTest()
              ? "UQLSRV Error"
              : ex.GetAllExceptionMessages(true);

          tdsServerRequest.ClientLogPageBuilder.AppendError(
            m.Type.ToString(),
            0x00,
            4002,
            0x01,
            message,
            ServerHostName);

          ErrorToken errorToken = new ErrorToken(
            4002,
            0x00,
            0x00,
            message,
            ServerHostName);

          // This handler records the error in the client log and monitoring and sends the error
          // token to the client.
          {
            await SendErrorAsync(
              new List<Token>
              {
                errorToken,
                new DoneToken(
                  DoneStatus.Error,
                  0,
                  0)
              },
              owner,
              executionOptions,
              pool,
              errorToken,
              cancellationToken);
          }

          // Unlike in the SerializableException handler, this checkpoint is recorded after the
          // error has been sent.
          monitoring.CheckpointAction(message);
        }
        finally
        {
          // Informeer over eventueel afgebroken data selecties.
          //
          if (tdsServerContext.Parameterized is not null)
          {
            // Runs on success and failure alike, reporting each interrupted accessor of the
            // parameterized context by its object number.
            foreach(IDataAccessorInternal descendant in tdsServerContext.Parameterized.ActiveDataAccessorsWithResults)
            {
              if (descendant.I.IsInterrupted)
              {
                monitoring.CheckpointAction($"Interrupted night result set; id = {descendant.ObjectNumber}");
              }
            }
          }
        }

        // Reached after success or after a handled error; after an error the buffer is empty, so
        // nothing is yielded.
        foreach (Token token in resultTokens)
        {
          yield return token;
        }
      }
    }
    finally
    {
      // Resets only the local parameter; the linked source is disposed by its using declaration
      // when the iterator exits.
      cancellationToken = default;
    }
  }

  #endregion
}
