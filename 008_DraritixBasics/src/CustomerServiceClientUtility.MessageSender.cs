/*
 * Drains the shared outbound Customer Service queue in one locked run and then decides when the
 * next run should start. While sendSemaphore is held, due envelopes are dequeued. Ordinary
 * envelopes are sent one by one. Logging messages are pooled and, once enough have built up or
 * enough time has passed, sent to an event address in batches capped by size and count. Envelopes
 * that are not yet due, or that failed, go back on the queue at the end. The same run then decides
 * whether pending session I/O statistics should go out, fills in their data container IDs through
 * the shared ipV6AddressToIuidToDataContainerIds map, and hands them over in groups. Exceptions
 * are logged and swallowed, and the final block either clears queueProcessingTask or sleeps before
 * calling EnsureCustomerServiceThreadStarted, unless a newer run took over in the meantime.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Basics
{
    public static partial class CustomerServiceClientUtility
    {
        /// <summary>
        ///     Sends a batch of messages to Customer Service.
        /// </summary>
        /// <param name="manager">The provider manager which provides the context for the send.</param>
        /// <param name="forceSend">Boolean whether or not the send is forced.</param>
        /// <param name="waitTillDone">Boolean whether or not to wait for de delivery is ready.</param>
        /// <param name="maxWaitMs">Maximum wait in ms if waiting till done.</param>
        /// <param name="context">Description of the context in which the send takes place.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public static async Task SendCustomerServiceMessagesAsync(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager manager, bool forceSend,
            bool waitTillDone, long maxWaitMs, string context, CancellationToken cancellationToken)
        {
            // These counters sit outside every try so the closing summary can report them even
            // when the run fails part way. They are raised only in the session I/O resolving loop,
            // so a run that never reaches that loop reports zeros.
            int pSessionIoProcessedCount1 = 0;
            int pCountUnresolvedAtProcessCount2 = 0;
            int pCountUnresolvedAtProcessCount3 = 0;

            try
            {
                try
                {
                    // This trace is written before the wait on sendSemaphore, so the gap between
                    // it and the next trace shows how long the run waited for another holder of
                    // the lock.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Prepare to process queued Customer Service messages. Waiting for other handlers to complete.", "itgencsy095",
                        LoggingLevel.Debug, null, null, null, null,
                        LoggingTags.CustomerServiceLoggerTags);
                    DraretroUtility.GetDraretro(owner, executionOptions);

                    // The wait sits outside the try whose finally releases the semaphore, so
                    // Release runs only after a successful wait. If the token cancels the wait,
                    // the exception reaches the outer catch, which only logs it, and the closing
                    // block then sees the cancellation and clears queueProcessingTask.
                    await sendSemaphore.WaitAsync(owner, executionOptions, cancellationToken, "itgencsy269").ConfigureAwait(false);

                    // This is stamped as soon as the lock is held. A run that is sleeping before a
                    // restart compares this value with the moment its sleep began; a newer stamp
                    // tells it another run already took over, so it does not start a second one.
                    lastSendStartedUtc = DateTime.UtcNow;

                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Processing queued Customer Service messages.", "itgencsy096", LoggingLevel.Debug,
                        null, null, null, null,
                        LoggingTags.CustomerServiceLoggerTags);

                    try
                    {
                        // A forced run logs the same 30,000 ms budget that the dequeue loop and
                        // the later elapsed check enforce.
                        if (forceSend)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Start forced processing of message queue within context '{context}' with {queue.Count:N0} entries during at most {30000:N0} ms.",
                                "itgencsy097", LoggingLevel.Debug, null, null, null, null,
                                LoggingTags.CustomerServiceLoggerTags,
                                null, null, null, null, null,
                                null, null, null, null, null, null, null, null, null, null,
                                null, null, null, null, null,
                                false, 30000);
                        }

                        // A forced run enters even with an empty queue, so the batching and the
                        // final counts still run. An unforced run with nothing queued only logs
                        // that the queue is empty and moves on to session I/O.
                        if (forceSend || queue.Any())
                        {
                            // One timestamp serves the whole envelope pass. It decides which
                            // envelopes are due, measures the 30 s budget, feeds the hold-back
                            // check for logging messages and becomes
                            // lastAggregatedSendSucceededUtc when batching starts. An envelope
                            // whose earliest delivery moment passes during the run is therefore
                            // still treated as not yet due.
                            DateTime now = DateTime.UtcNow;

                            // Due logging messages are collected here instead of being sent one by
                            // one, so they can be merged into
                            // CustomerServiceLoggingMessagesRequest batches after the dequeue
                            // loop.
                            List<(ICustomerServiceEnvelope, CustomerServiceLoggingMessage)> pLoggingMessages = new();

                            List<(ICustomerServiceEnvelope, SessionStatisticsRequest)> pSessionStatistics = new();

                            // This list holds everything that must go back on the shared queue at
                            // the end of the run: envelopes not yet due, logging messages held
                            // back, and failures accepted by BackupBodyEnvelope. Enqueuing them
                            // only after both passes keeps the dequeue loop from picking them up
                            // again in the same run.
                            List<ICustomerServiceEnvelope> pToRetryEnvelopes = new();

                            // Marks envelopes whose fate is already decided, either delivered in a
                            // batch or already put on pToRetryEnvelopes. The failure paths skip
                            // marked envelopes, so an envelope is neither delivered and retried,
                            // nor retried twice.
                            HashSet<ICustomerServiceEnvelope> settledAggregatedEnvelopes = new HashSet<ICustomerServiceEnvelope>();

                            // These counts cover only the direct, non-aggregated sends. Logging
                            // messages that go out in batches are not included in pSendCount.
                            int pSendCount = 0;
                            int pSendErrorCount = 0;
                            int pSendRetryCount = 0;

                            long pSendErrorEnvelopeSizeTotal = 0;
                            long pSendRetryEnvelopeSizeTotal = 0;
                            long pSendEnvelopeSizeTotal = 0;

                            /*
                             * First, see if we can send without aggregation.
                             */
                            try
                            {
                                // Besides the 30 s check at the bottom of the loop, two caps bound
                                // one pass: at most 10,000 envelopes and 67,108,864 bytes (64 MiB)
                                // of estimated payload.
                                int loops = 0;
                                long payloadLoopBytes = 0;

                                // TryDequeue is the last operand, so when a cap is already reached
                                // no envelope is taken off the queue. The byte cap is checked
                                // before the next envelope, so the envelope that crosses it is
                                // still handled: with 67,000,000 bytes done and a 500,000-byte
                                // envelope next, that envelope is processed and only then does the
                                // loop stop.
                                while (loops < 10000 && payloadLoopBytes < 67108864L && queue.TryDequeue(out var toSendEnvelope))
                                {
                                    // The estimate is computed once and reused for the queue size
                                    // counter, the traces and the error and retry totals.
                                    var estimatedSizeBytes = toSendEnvelope.GetEstimateSizeBytes(owner, executionOptions);
                                    // queueApproximateSizeBytes tracks what is in the queue. It
                                    // drops by the estimate on every dequeue and grows again for
                                    // each envelope re-enqueued at the end of the run, so an
                                    // envelope that only passes through retry leaves it unchanged
                                    // as long as its estimate stays the same.
                                    Interlocked.Add(ref queueApproximateSizeBytes, -estimatedSizeBytes);
                                    loops++;
                                    payloadLoopBytes += estimatedSizeBytes;

                                    try
                                    {
                                        // The as cast gives null for any other message type. Only
                                        // real logging messages are routed to aggregation; every
                                        // other envelope, including one with a null Message, takes
                                        // the direct send path.
                                        CustomerServiceLoggingMessage? loggingMessage = toSendEnvelope.Message as CustomerServiceLoggingMessage;

                                        bool isLoggingMessage = loggingMessage != null;

                                        if (loggingMessage != null)
                                        {
                                            string? loggingMessageLabel = loggingMessage.Label;
                                        }

                                        /*
                                         * Always immediately send if forced.
                                         */
                                        bool sendToCs;

                                        // An envelope is due when the send is forced, when it has
                                        // no earliest delivery moment, or when that moment lies
                                        // strictly before now. A moment exactly equal to now
                                        // counts as not yet due.
                                        if (forceSend ||
                                            toSendEnvelope.DoNotDeliverBeforeUtc == null ||
                                            toSendEnvelope.DoNotDeliverBeforeUtc < now)
                                        {
                                            sendToCs = true;
                                        }
                                        else
                                        {
                                            sendToCs = false;
                                        }

                                        if (sendToCs)
                                        {
                                            // Due logging messages are only collected here;
                                            // whether they go out in this run is decided after the
                                            // loop.
                                            if (isLoggingMessage)
                                            {
                                                pLoggingMessages.Add((toSendEnvelope, loggingMessage));
                                            }
                                            else
                                            {
                                                // With DoNotDeliverBeforeUtc set, this is the span
                                                // from creation to that moment: an envelope created
                                                // at T and deliverable from T+5 s gives 5,000 ms.
                                                // Without it, the value is the time since creation.
                                                TimeSpan delayAfterReady = (toSendEnvelope.DoNotDeliverBeforeUtc ?? DateTime.UtcNow) - toSendEnvelope.CreatedUtc;

                                                var delayAfterReadyMs = delayAfterReady.TotalMilliseconds;

                                                DraritixTrace.WriteLine(owner, executionOptions,
                                                    $"Send envelope '{toSendEnvelope.Id}' with messages of type '{toSendEnvelope.Message?.GetType().Name}' created at {toSendEnvelope.CreatedUtc} (UTC), delay after earliest delivery moment is {delayAfterReadyMs:N0} ms. Context '{context}' ({estimatedSizeBytes:N0} bytes).", "itgencsy104",
                                                    LoggingLevel.Debug, null, null, delayAfterReadyMs, estimatedSizeBytes,
                                                    LoggingTags.CustomerServiceLoggerTags);

                                                // The send is synchronous and its answer is ignored.
                                                // If it throws, pSendCount is not raised; the
                                                // envelope is counted as an error in the catch below
                                                // and handed to BackupBodyEnvelope.
                                                SendMessageToCustomerServiceUrl(owner, executionOptions, manager, toSendEnvelope.AddresseeUrl, toSendEnvelope.Message, toSendEnvelope.Iuid, toSendEnvelope.DataContainerId, toSendEnvelope.IsChangingCustomerServiceState, toSendEnvelope.IsRestartable);

                                                pSendCount++;
                                                pSendEnvelopeSizeTotal += estimatedSizeBytes;
                                            }
                                        }
                                        else
                                        {
                                            // The envelope is not yet due, so it returns to the
                                            // queue at the end of the run without going through
                                            // BackupBodyEnvelope, and waiting uses up none of its
                                            // attempts.
                                            pToRetryEnvelopes.Add(toSendEnvelope);
                                            pSendRetryCount++;
                                            pSendRetryEnvelopeSizeTotal += estimatedSizeBytes;
                                        }
                                    }
                                    catch (Exception eLoop)
                                    {
                                        // The number in this message is pSendCount, the count of
                                        // envelopes sent before this one, not an identifier of the
                                        // failing envelope.
                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            $"Severe error. Could not process customer service envelopes {pSendCount:N0} due to {eLoop}. Context '{context}'.", "itgencsy105",
                                            LoggingLevel.Warning, null, null, null, pSendCount,
                                            LoggingTags.CustomerServiceLoggerTags);

                                        // Any exception raised while routing or sending this one
                                        // envelope lands here. The loop then carries on with the
                                        // next envelope.
                                        pSendErrorCount++;
                                        pSendErrorEnvelopeSizeTotal += estimatedSizeBytes;

                                        // BackupBodyEnvelope either puts the envelope back into
                                        // pToRetryEnvelopes or refuses it. The trace says a
                                        // refusal means the 3 attempts are used up, and the
                                        // envelope is then dropped for good.
                                        if (!BackupBodyEnvelope(toSendEnvelope, pToRetryEnvelopes))
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                $"Removed envelope '{toSendEnvelope.Id}' for failing to be sent successfully within the maximum number of {3:N0} attempts ({estimatedSizeBytes:N0} bytes).",
                                                "itgencsy106",
                                                LoggingLevel.Warning, null, null, null, estimatedSizeBytes,
                                                LoggingTags.CustomerServiceLoggerTags);
                                        }
                                    }

                                    // This is measured from the run's shared timestamp, so the
                                    // 30,000 ms budget covers the whole pass, not one envelope. On
                                    // a break, envelopes not yet dequeued stay in the shared queue
                                    // for a later run.
                                    TimeSpan sinceSendStarted = DateTime.UtcNow - now;
                                    double sinceSendStartedMs = sinceSendStarted.TotalMilliseconds;

                                    if (sinceSendStartedMs > 30000d)
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            $"Breaking execution (1). Sending messages took {sinceSendStartedMs:N0} ms, which is longer than {30000:N0} ms ({estimatedSizeBytes:N0} bytes).", "itgencsy107",
                                            LoggingLevel.Warning, null, null, sinceSendStartedMs, null,
                                            LoggingTags.CustomerServiceLoggerTags);

                                        break;
                                    }
                                }
                            }
                            finally
                            {
                                // This runs even if the loop throws. Envelopes already collected
                                // for retry are not in queue.Count yet, because they are enqueued
                                // only at the end of the run.
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"{queue.Count:N0} customer service envelopes left to process after processing {pSendCount:N0} simple envelopes in context '{context}'.", "itgencsy108",
                                    LoggingLevel.Debug, null, null, null, queue.Count,
                                    LoggingTags.CustomerServiceLoggerTags);
                            }

                            try
                            {
                                if (pLoggingMessages.Count > 0)
                                {
                                    // lastAggregatedSendSucceededUtc is set when batching starts,
                                    // before any batch is sent, so this is the time since the
                                    // previous aggregated send began.
                                    TimeSpan sinceSendStarted = now - lastAggregatedSendSucceededUtc;
                                    double sinceSendStartedMs = sinceSendStarted.TotalMilliseconds;
                                    // This sums the estimates of the message objects, not of their
                                    // envelopes.
                                    long sizeAggregatedLoggingMessagesBytes = pLoggingMessages.Select(i => i.Item2?.GetEstimateSizeBytes(owner, executionOptions) ?? 0).Sum();

                                    // Logging messages are held back while all four conditions
                                    // hold: fewer than 25 collected, less than 30,000 ms since the
                                    // last aggregated send, under 10,000,000 bytes, and not
                                    // forced. For example, 24 messages totalling 2,000,000 bytes,
                                    // 12 s after the last send, are held; a 25th message, the 30 s
                                    // mark or a forced run releases all of them.
                                    if (pLoggingMessages.Count < 25 &&
                                        sinceSendStartedMs < 30000d &&
                                        sizeAggregatedLoggingMessagesBytes < 10000000L &&
                                        !forceSend
                                       )
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            $"Not sending aggregated logging messages. Threshold of {25:N0} logging messages is more than {pLoggingMessages.Count:N0} messages queued. Threshold of {30000:N0} ms buffering is more than {sinceSendStartedMs:N0} ms sofar. Threshold of {10000000:N0} bytes payload. Context '{context}'.",
                                            "itgencsy109",
                                            LoggingLevel.Debug, null, null, null, null,
                                            LoggingTags.CustomerServiceLoggerTags);

                                        // These are put back for retry without going through
                                        // BackupBodyEnvelope, so holding them back does not use up any of their
                                        // attempts.
                                        pToRetryEnvelopes.AddRange(pLoggingMessages.Select(i => i.Item1));
                                    }
                                    else
                                    {
                                        (ICustomerServiceEnvelope Envelope, CustomerServiceLoggingMessage Message) firstItemsTuple =
                                            pLoggingMessages[0];
                                        // The first message's Draretro chooses the event address for
                                        // every batch in this run.
                                        var firstItems = firstItemsTuple.Message;

                                        // Item2 cannot be null here, because only successful casts
                                        // were added to pLoggingMessages, so this branch is taken
                                        // whenever the list has entries.
                                        if (firstItems != null)
                                        {
                                            DraritixTrace
                                                .WriteLine(owner, executionOptions,
                                                    $"Sending {pLoggingMessages.Count:N0} aggregated logging messages with approximately {sizeAggregatedLoggingMessagesBytes:N0} bytes. Context '{context}'.",
                                                    "itgencsy110", LoggingLevel.Debug, null, null, null, pLoggingMessages.Count,
                                                    LoggingTags.CustomerServiceLoggerTags);

                                            // ConstructPath joins EVENT_PATH with that Draretro. A
                                            // throw here lands in the outer catch, which sends
                                            // every unsettled logging envelope through
                                            // BackupBodyEnvelope.
                                            string addresseeUrlEvent =
                                                ConstructPath(owner, executionOptions, EVENT_PATH, firstItems.Draretro);

                                            // This is set before any batch is tried, so a run
                                            // whose batches all fail still restarts the 30 s
                                            // hold-back window for the next run.
                                            lastAggregatedSendSucceededUtc = now;

                                            // Copying into a Queue lets each batch Peek at the
                                            // head and Dequeue only what it has dealt with.
                                            // pLoggingMessages stays intact for the outer catch
                                            // and for the flags read from its first entry.
                                            Queue<(ICustomerServiceEnvelope, CustomerServiceLoggingMessage)> toSend =
                                                pLoggingMessages != null
                                                    ? new Queue<(ICustomerServiceEnvelope, CustomerServiceLoggingMessage)>(
                                                        pLoggingMessages)
                                                    : new Queue<(ICustomerServiceEnvelope, CustomerServiceLoggingMessage)>();

                                            bool breakExternal = false;

                                            // Each iteration builds and sends one batch. The loop
                                            // ends when every message has been dealt with or when
                                            // a batch fails; in that case the catch requeues the
                                            // rest.
                                            while (toSend.Any() && !breakExternal)
                                            {
                                                long toSendPayloadSizeBytes = 0;

                                                // These two lists run in parallel:
                                                // toSendSourceEnvelopes holds the envelope of each
                                                // message at the same index, so a failure can retry
                                                // exactly the envelopes of this batch.
                                                List<CustomerServiceLoggingMessage> toSendLoggingMessages = new List<CustomerServiceLoggingMessage>();
                                                List<ICustomerServiceEnvelope> toSendSourceEnvelopes = new List<ICustomerServiceEnvelope>();

                                                // isFirst lets the first message into a batch even
                                                // when that message alone breaks the byte or count
                                                // limit, so an oversized message cannot block the
                                                // queue. A 12,000,000-byte message goes out as a
                                                // batch of one.
                                                bool stayInLoop = true;
                                                bool isFirst = true;
                                                // hasReason stays null unless a limit closed the
                                                // batch. A batch closed because the queue ran empty
                                                // or because a message was held back logs no close
                                                // reason.
                                                string? hasReason = null;
                                                // Read again for every batch. A failure lowers
                                                // maxLoggingMessagesPerBatch through
                                                // AdjustmentOnHttpException, and later
                                                // batches then use the smaller value.
                                                int maximumBatchSize = maxLoggingMessagesPerBatch;

                                                while (stayInLoop)
                                                {
                                                    // When toSend runs empty, the batch ends with
                                                    // whatever it has gathered so far.
                                                    if (toSend.Any())
                                                    {
                                                        (ICustomerServiceEnvelope Envelope, CustomerServiceLoggingMessage Message)
                                                            toIntermediateSend = toSend.Peek();
                                                        var toIntermediateSendEnvelope = toIntermediateSend.Envelope;
                                                        var toIntermediateSendMessage = toIntermediateSend.Message;

                                                        long toIntermediateSendPayloadSizeBytes = toIntermediateSendMessage?.GetEstimateSizeBytes(owner, executionOptions) ?? 0;

                                                        // The limit is reached at equality. With 9,900,000
                                                        // bytes in the batch, a 100,000-byte message makes
                                                        // exactly 10,000,000 and closes the batch, and that
                                                        // message stays at the head of toSend for the next
                                                        // one.
                                                        bool wouldExceedMaximumPayloadSize = ((toSendPayloadSizeBytes + toIntermediateSendPayloadSizeBytes) >= 10000000L);
                                                        // With maximumBatchSize at 250, a batch that already
                                                        // holds 250 messages refuses the next one, so
                                                        // batches top out at that count.
                                                        bool wouldExceedMaximumBatchSizeInItems =
                                                            toSendLoggingMessages.Count >= maximumBatchSize;

                                                        // A message is taken when it stays within both
                                                        // limits, or when it is the first message of the
                                                        // batch, which is let in regardless.
                                                        if (!(wouldExceedMaximumPayloadSize || wouldExceedMaximumBatchSizeInItems) || isFirst)
                                                        {
                                                            if (isFirst)
                                                            {
                                                                isFirst = false;
                                                            }

                                                            bool canAddToBatch;

                                                            // Messages with a ProviderObjectId use the shared
                                                            // ipV6AddressToIuidToDataContainerIds map, keyed by
                                                            // that Guid. Messages without one are admitted as
                                                            // they are.
                                                            if (toIntermediateSendMessage != null && toIntermediateSendMessage.ProviderObjectId.HasValue)
                                                            {
                                                                var toIuid = toIntermediateSendMessage.ProviderObjectId.Value;

                                                                // A missing ID, the DataContainerIdBeforeSet marker
                                                                // and the default ID are all treated as unresolved
                                                                // and looked up in the map first.
                                                                if (toIntermediateSendMessage.DataContainerId == null
                                                                    || toIntermediateSendMessage.DataContainerId ==
                                                                    DraretroBasicUtility.DataContainerIdBeforeSet
                                                                    || toIntermediateSendMessage.DataContainerId ==
                                                                    DraretroBasicUtility.GetDefaultDataContainerId(
                                                                        owner,
                                                                        executionOptions
                                                                    )
                                                                   )
                                                                {
                                                                    // A known key fills in the data container ID on the
                                                                    // message object itself, before the message is put
                                                                    // into the batch.
                                                                    if (ipV6AddressToIuidToDataContainerIds.TryGetValue(
                                                                            toIuid, out var dataContainerId)
                                                                       )
                                                                    {
                                                                        toIntermediateSendMessage.DataContainerId =
                                                                            dataContainerId;

                                                                        canAddToBatch = true;
                                                                    }
                                                                    else
                                                                    {
                                                                        // With no ID known yet, the message waits up to 60 s
                                                                        // for another message or session I/O entry to fill
                                                                        // the map. One that occurred 45 s ago gives 45,000
                                                                        // ms and is held; one from 61 s ago gives 61,000 ms
                                                                        // and goes out with the default ID.
                                                                        var diff = now - toIntermediateSendMessage.TimeOccurredUtc;
                                                                        canAddToBatch = diff.TotalMilliseconds > 60000d;

                                                                        if (canAddToBatch)
                                                                        {
                                                                            toIntermediateSendMessage.DataContainerId = DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions);
                                                                        }
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // A message that carries a real ID adds it to the
                                                                    // map, so later messages and session I/O entries
                                                                    // with the same ProviderObjectId can be resolved.
                                                                    // The first ID seen for a key is kept; a later,
                                                                    // different ID for the same key does not replace it.
                                                                    if (!ipV6AddressToIuidToDataContainerIds.ContainsKey(toIuid))
                                                                    {
                                                                        ipV6AddressToIuidToDataContainerIds.AddSafe(owner, executionOptions,
                                                                            toIuid, toIntermediateSendMessage.DataContainerId);
                                                                    }

                                                                    canAddToBatch = true;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                canAddToBatch = true;
                                                            }

                                                            if (canAddToBatch)
                                                            {
                                                                toSendPayloadSizeBytes += toIntermediateSendPayloadSizeBytes;
                                                                toSendLoggingMessages.Add(toIntermediateSendMessage);
                                                                toSendSourceEnvelopes.Add(toIntermediateSendEnvelope);
                                                            }
                                                            else
                                                            {
                                                                // A held message closes the batch early, so the
                                                                // messages already taken go out now. It returns to
                                                                // the queue at the end without using an attempt, and
                                                                // marking it settled keeps the failure paths from
                                                                // requeuing it a second time.
                                                                stayInLoop = false;
                                                                pToRetryEnvelopes.Add(toIntermediateSendEnvelope);
                                                                settledAggregatedEnvelopes.Add(toIntermediateSendEnvelope);
                                                            }

                                                            // A message leaves toSend only once it has been
                                                            // admitted or held. A message refused by a limit
                                                            // stays at the head and starts the next batch.
                                                            toSend.Dequeue();
                                                        }
                                                        else
                                                        {
                                                            /*
                                                             * Unable to send any more messages in the aggregation.
                                                             */
                                                            stayInLoop = false;

                                                            string? reasons;

                                                            // When both limits are hit at once, the byte reason
                                                            // is the one reported.
                                                            if (!wouldExceedMaximumPayloadSize)
                                                            {
                                                                // The lowered-from part appears only when
                                                                // maxLoggingMessagesPerBatchLoweredReason is not
                                                                // null, so the smaller limit is shown together with
                                                                // the failure recorded for it.
                                                                reasons =
                                                                    $"the batch has {toSendLoggingMessages.Count:N0} messages, which reaches the maximum of {maximumBatchSize:N0}" +
                                                                    (maxLoggingMessagesPerBatchLoweredReason ==
                                                                     null
                                                                         ? String.Empty
                                                                         : $", lowered from {250:N0} after {maxLoggingMessagesPerBatchLoweredReason}");
                                                            }
                                                            else
                                                            {
                                                                reasons =
                                                                    $"the estimated size would be {(toSendPayloadSizeBytes + toIntermediateSendPayloadSizeBytes):N0} bytes, which reaches the maximum of {10000000:N0} bytes";
                                                            }

                                                            hasReason = reasons;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        stayInLoop = false;
                                                    }
                                                }

                                                if (hasReason != null)
                                                {
                                                    if (toSendLoggingMessages.Count > 0)
                                                    {
                                                        DraritixTrace.WriteLine(owner, executionOptions,
                                                            $"Outbound batch closed at {toSendLoggingMessages.Count:N0} logging messages and approximately {toSendPayloadSizeBytes:N0} bytes since {hasReason}. {toSend.Count:N0} messages wait for the next batch. Context '{context}'.",
                                                            "itgencsy314",
                                                            LoggingLevel.Debug, null, null, null, toSendLoggingMessages.Count,
                                                            LoggingTags.CustomerServiceLoggerTags);
                                                    }
                                                }

                                                // A batch stays empty when its first message is held
                                                // back for its data container ID. Nothing is sent
                                                // then, and the outer loop moves on to the next
                                                // message.
                                                if (toSendLoggingMessages.Count > 0)
                                                {
                                                    try
                                                    {
                                                        CustomerServiceLoggingMessagesRequest customerServiceLoggingMessagesRequest =
                                                            new CustomerServiceLoggingMessagesRequest(toSendLoggingMessages);

                                                        // The batch header takes the Iuid of the batch's
                                                        // first message, with "UNKNOWN" for a null or empty
                                                        // value, and that message's data container ID,
                                                        // falling back to the default ID.
                                                        string? firstIuid =
                                                            toSendLoggingMessages.FirstOrDefault()?.Iuid;

                                                        if (String.IsNullOrEmpty(firstIuid))
                                                            firstIuid = "UNKNOWN";

                                                        string? firstDataContainerId =
                                                            toSendLoggingMessages.FirstOrDefault()?.DataContainerId;

                                                        if (String.IsNullOrEmpty(firstDataContainerId))
                                                            firstDataContainerId =
                                                                DraretroBasicUtility.GetDefaultDataContainerId(
                                                                    owner,
                                                                    executionOptions
                                                                );

                                                        // Local timestamps taken around the call give the
                                                        // round-trip time that the traces show next to the
                                                        // server's ActionDurationOnServerMs.
                                                        DateTime sentAtUtc = DateTime.UtcNow;

                                                        // The state-changing and restartable flags are taken
                                                        // from the first envelope of the whole run,
                                                        // pLoggingMessages[0], not from this batch, and they
                                                        // apply to every batch.
                                                        var answer = SendMessageToCustomerServiceUrl(
                                                            owner, executionOptions, manager,
                                                            addresseeUrlEvent,
                                                            customerServiceLoggingMessagesRequest,
                                                            firstIuid, firstDataContainerId,
                                                            pLoggingMessages[0].Item1.IsChangingCustomerServiceState,
                                                            pLoggingMessages[0].Item1.IsRestartable
                                                        );

                                                        DateTime receivedAtUtc = DateTime.UtcNow;

                                                        // The envelopes are marked settled as soon as the
                                                        // send returns, before the answer is parsed. An
                                                        // exception while parsing or tracing therefore does
                                                        // not send the delivered envelopes through
                                                        // BackupBodyEnvelope again.
                                                        foreach (var loggingMessage in toSendSourceEnvelopes)
                                                        {
                                                            settledAggregatedEnvelopes.Add(loggingMessage);
                                                        }

                                                        // An empty answer is not inspected, and the batch
                                                        // still counts as a success for
                                                        // AdjustmentOnNoHttpException.
                                                        if (!string.IsNullOrEmpty(answer))
                                                        {
                                                            var response =
                                                                CustomerServiceClientUtility
                                                                    ._deserializeObjectWithErrorDetail<
                                                                        CustomerServiceLoggingMessagesResponse
                                                                    >(owner, executionOptions, answer,
                                                                        BasicJsonUtility.DefaultJsonSerializerSettings);
                                                            TimeSpan responseInfo = receivedAtUtc - sentAtUtc;
                                                            double responseTimeMs = responseInfo.TotalMilliseconds;

                                                            if (response != null)
                                                            {
                                                                string? messageCodeAnswer = response.MessageCode;
                                                                string? messageTextAnswer = response.MessageText;

                                                                // Either of these two message codes counts as an
                                                                // understood answer and gets the timing trace. Any
                                                                // other code is only logged as a warning, and the
                                                                // batch still counts as delivered.
                                                                if (messageCodeAnswer == "itgenlcr020" ||
                                                                    messageCodeAnswer == "itgenlcr028")
                                                                {
                                                                    double customerServiceResponseTimeMs =
                                                                        response.ActionDurationOnServerMs;

                                                                    DraritixTrace.WriteLine(owner, executionOptions,
                                                                        $"{response.MessageCode} {response.MessageText} ({customerServiceResponseTimeMs:N0} ms, local {responseTimeMs:N0} ms, {response.RowsSuccessful:N0} rows, {toSendPayloadSizeBytes:N0} bytes successful).", "itgencsy111",
                                                                        LoggingLevel.Debug,
                                                                        null, null,
                                                                        customerServiceResponseTimeMs,
                                                                        response.RowsSuccessful,
                                                                        LoggingTags.CustomerServiceLoggerTags);

                                                                    // Failed rows are only reported; nothing here
                                                                    // resends them.
                                                                    if (response.RowsFailed != 0)
                                                                    {
                                                                        DraritixTrace.WriteLine(owner, executionOptions,
                                                                            $"Warning, {response.RowsFailed} rows failed.",
                                                                            "itgencsy112",
                                                                            LoggingLevel.Warning,
                                                                            null, null, null,
                                                                            response.RowsFailed,
                                                                            LoggingTags.CustomerServiceLoggerTags);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    DraritixTrace.WriteLine(owner, executionOptions,
                                                                        $"Warning, Unknown answer '{messageCodeAnswer}': '{messageTextAnswer}' (local {responseTimeMs:N0} ms, {toSendPayloadSizeBytes:N0} bytes).", "itgencsy113",
                                                                        LoggingLevel.Warning,
                                                                        null, null,
                                                                        responseTimeMs, null,
                                                                        LoggingTags.CustomerServiceLoggerTags);
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A null result from deserialization is only logged
                                                                // as a warning.
                                                                DraritixTrace.WriteLine(owner, executionOptions,
                                                                    $"Warning, unexpected answer (local {responseTimeMs:N0} ms, {toSendPayloadSizeBytes:N0} bytes).", "itgencsy303",
                                                                    LoggingLevel.Warning,
                                                                    null, null,
                                                                    responseTimeMs, null,
                                                                    LoggingTags.CustomerServiceLoggerTags);
                                                            }
                                                        }

                                                        // This is reached only when the send and the parsing
                                                        // did not throw; it is the counterpart of
                                                        // AdjustmentOnHttpException in the catch.
                                                        AdjustmentOnNoHttpException();
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // Only the envelopes of this batch that are not yet
                                                        // settled are retried. Once the send has returned,
                                                        // all of them are settled, so a failure while
                                                        // parsing retries none of them.
                                                        List<ICustomerServiceEnvelope> toRetryEnvelopes =
                                                            toSendSourceEnvelopes
                                                                .Where(i => !settledAggregatedEnvelopes.Contains(i))
                                                                .ToList();

                                                        int retriedCount = 0;
                                                        int removedCount = 0;

                                                        // BackupBodyEnvelope decides for each envelope
                                                        // whether another attempt is allowed. Refused
                                                        // envelopes are counted as removed and are not
                                                        // requeued.
                                                        foreach (ICustomerServiceEnvelope toRetryEnvelope in toRetryEnvelopes)
                                                        {
                                                            bool canRetryEnvelope =
                                                                BackupBodyEnvelope(toRetryEnvelope, pToRetryEnvelopes);

                                                            if (canRetryEnvelope)
                                                            {
                                                                retriedCount++;
                                                            }
                                                            else
                                                            {
                                                                removedCount++;
                                                            }
                                                        }

                                                        // The batch limit is lowered only when the failure
                                                        // came before the send returned, which leaves
                                                        // unsettled envelopes. A failure after the send
                                                        // leaves toRetryEnvelopes empty and the limit
                                                        // unchanged.
                                                        if (toRetryEnvelopes.Count > 0)
                                                        {
                                                            AdjustmentOnHttpException(owner, executionOptions, toSendLoggingMessages.Count, e);
                                                        }

                                                        DraritixTrace
                                                            .WriteLine(owner, executionOptions,
                                                                $"Could not send a batch of {toSendLoggingMessages.Count:N0} aggregated logging messages ({toSendPayloadSizeBytes:N0} bytes) due to {e}. {retriedCount:N0} envelopes are sent again after {60:N0} s, {removedCount:N0} envelopes are removed. Context '{context}'.",
                                                                "itgencsy316",
                                                                LoggingLevel.Warning,
                                                                null, null, null,
                                                                toRetryEnvelopes.Count,
                                                                LoggingTags.CustomerServiceLoggerTags);

                                                        if (removedCount > 0)
                                                        {
                                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                                $"Removed {removedCount:N0} envelopes with aggregated logging messages for failing to be sent successfully within the maximum number of {3:N0} attempts. Context '{context}'.",
                                                                "itgencsy115",
                                                                LoggingLevel.Error, null, null, null, removedCount,
                                                                LoggingTags.CustomerServiceLoggerTags);
                                                        }

                                                        // Messages still waiting in toSend go back unchanged
                                                        // and without using an attempt, because they were
                                                        // never tried. Add returns false for an envelope
                                                        // that is already settled, which keeps it from being
                                                        // put on pToRetryEnvelopes a second time.
                                                        foreach ((
                                                                     ICustomerServiceEnvelope Envelope,
                                                                     CustomerServiceLoggingMessage Message) loggingMessage
                                                                 in toSend)
                                                        {
                                                            if (settledAggregatedEnvelopes.Add(loggingMessage.Envelope))
                                                            {
                                                                pToRetryEnvelopes.Add(loggingMessage.Envelope);
                                                            }
                                                        }

                                                        // Emptying toSend together with breakExternal stops
                                                        // any further batch in this run.
                                                        toSend.Clear();

                                                        /*
                                                         * Skip waiting order at the end, send first.
                                                         */
                                                        breakExternal = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception eOuter)
                            {
                                // This catch is reached when something outside a single batch
                                // fails, such as building the event address. Every logging
                                // envelope not yet settled gets an attempt through
                                // BackupBodyEnvelope, including messages that never reached a
                                // batch.
                                DraritixTrace
                                    .WriteLine(owner, executionOptions,
                                        $"Severe error. Could not process {pLoggingMessages.Count:N0} aggregated customer service logging envelopes due to {eOuter}. Context '{context}'.",
                                        "itgencsy114",
                                        LoggingLevel.Error, null, null, null, pLoggingMessages.Count,
                                        LoggingTags.CustomerServiceLoggerTags);

                                int removeCount = 0;

                                IEnumerable<ICustomerServiceEnvelope> toRetryEnvelopes =
                                    pLoggingMessages.Select(i => i.Item1)
                                        .Where(i => !settledAggregatedEnvelopes.Contains(i));

                                foreach (ICustomerServiceEnvelope toRetryEnvelope in toRetryEnvelopes.ToList())
                                {
                                    bool canRetryEnvelope = BackupBodyEnvelope(toRetryEnvelope, pToRetryEnvelopes);

                                    if (!canRetryEnvelope)
                                    {
                                        removeCount++;
                                    }
                                }

                                if (removeCount > 0)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Removed {removeCount:N0} envelopes with aggregated logging messages for failing to be sent successfully within the maximum number of {3:N0} attempts. Context '{context}'.",
                                        "itgencsy317",
                                        LoggingLevel.Error,
                                        null, null, null,
                                        removeCount, LoggingTags.CustomerServiceLoggerTags);
                                }
                            }

                            /*
                             * Sending took too long.
                             */
                            TimeSpan info = (DateTime.UtcNow - now);
                            // This is only logged. Unlike the check in the dequeue loop, nothing
                            // is stopped here, because the requeue below must run in any case.
                            var ms = info.TotalMilliseconds;

                            if (ms > 30000d)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"Breaking execution (2). Effort took deliver messages took {ms:N0} ms, which exceeds threshold of {30000:N0} ms. Context '{context}'.", "itgencsy116",
                                    LoggingLevel.Warning, null, null, ms, null,
                                    LoggingTags.CustomerServiceLoggerTags);
                            }

                            /*
                             * Add back to normal queue.
                             */
                            foreach (var item in pToRetryEnvelopes)
                            {
                                // Requeued envelopes go to the tail of the shared queue, behind
                                // anything other code enqueued during the run, and their estimated
                                // size is added back to the counter.
                                Interlocked.Add(ref queueApproximateSizeBytes, item.GetEstimateSizeBytes(owner, executionOptions));
                                queue.Enqueue(item);
                            }

                            // Zero sent and zero failed means every dequeued envelope was either a
                            // logging message or not yet due, or that nothing was dequeued at all.
                            if (pSendCount == 0 && pSendErrorCount == 0)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                        $"There are {queue.Count:N0} envelopes left in the outbound queue. Context '{context}'.",
                                        "itgencsy117", LoggingLevel.Debug,
                                        null, null, null,
                                        queue.Count,
                                        LoggingTags.CustomerServiceLoggerTags);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    $"There are {queue.Count:N0} envelopes left in the outbound queue after processing {pSendCount:N0} envelopes, {pSendErrorCount:N0} envelopes ended with error. Context '{context}'.", "itgencsy118",
                                    LoggingLevel.Debug, null, null, null, queue.Count,
                                    LoggingTags.CustomerServiceLoggerTags);
                            }
                        }
                        else
                        {
                            // An unforced run with an empty queue skips the envelope pass entirely
                            // but still goes on to the session I/O check.
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"Message queue is empty. Context '{context}'.", "itgencsy119",
                                LoggingLevel.Debug, null, null, null, null,
                                LoggingTags.CustomerServiceLoggerTags);
                        }

                        /*
                         * Send session statistics at the same pace as customer service message and in the same execution thread.
                         */
                        IEnumerable<LoggedSessionIO>? toSendSessionGalvodor =
                            CustomerServiceClientUtility.GetDeliverableSessionIO(owner, executionOptions, DateTime.UtcNow);

                        // Session I/O is considered when new statistics exist or when entries wait
                        // for the debug log. ShouldMessagesBeSent then decides whether enough have
                        // piled up or enough time has passed.
                        int toSendSessionIoCount = toSendSessionGalvodor?.Count() ?? 0;

                        // Entries waiting in sessionIOForLocalFile can open this block on their
                        // own, so the file can be written even when no statistics are deliverable,
                        // provided the send decision says yes.
                        if (toSendSessionIoCount > 0 || (sessionIOForLocalFile?.Any() ?? false))
                        {
                            bool sendSessionGalvodor;
                            int? sessionIoMaximumWaitS;
                            int? sessionIoCountNeeded;
                            string sessionIoSendReason;

                            // A forced run skips ShouldMessagesBeSent. The wait and count outputs
                            // stay null, so the registration trace carries no thresholds.
                            if (forceSend)
                            {
                                sendSessionGalvodor = true;
                                sessionIoMaximumWaitS = null;
                                sessionIoCountNeeded = null;
                                sessionIoSendReason = "itgencsy265";
                            }
                            else
                            {
                                // Besides its yes or no answer, ShouldMessagesBeSent reports the
                                // wait in seconds, the extra count it applied and a reason code,
                                // and the registration trace carries all three.
                                sendSessionGalvodor = ShouldMessagesBeSent(owner, executionOptions, toSendSessionIoCount,
                                    DateTime.UtcNow, out int maximumWaitS, out int countNeeded, out sessionIoSendReason);

                                sessionIoMaximumWaitS = maximumWaitS;
                                sessionIoCountNeeded = countNeeded;

                                if (!sendSessionGalvodor)
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Not sending {toSendSessionIoCount:N0} session I/O statistics: {countNeeded:N0} more than the {countUnresolvedAtLastProcess:N0} left by the previous send are needed to send on volume and the maximum of {maximumWaitS:N0} s since the previous send at {lastSendStartedForSessionIo:u} has not passed.",
                                        "itgencsy310", LoggingLevel.Debug, null, null, null, toSendSessionIoCount,
                                        LoggingTags.CustomerServiceLoggerTags);
                                }
                            }

                            if (sendSessionGalvodor)
                            {
                                // This is a fresh timestamp for the statistics pass, separate from
                                // the one used for the envelope queue.
                                DateTime now = DateTime.UtcNow;

                                ConcurrentBag<LoggedSessionIO> toSendIps;

                                // The is { } pattern tests for null. A null result gives an empty
                                // bag, and the new bag is the set this run works on.
                                if (CustomerServiceClientUtility.GetDeliverableSessionIO(
                                        owner, executionOptions,
                                        now
                                    ) is
                                    { } get1)
                                {
                                    toSendIps = new ConcurrentBag<LoggedSessionIO>(get1);
                                }
                                else
                                {
                                    toSendIps = new ConcurrentBag<LoggedSessionIO>();
                                }

                                // The shared sessionIOToDeliver field is replaced with a new bag
                                // holding the entries that are not deliverable yet. Recent entries
                                // still unresolved after the second pass are added to it, so they
                                // survive into a later run.
                                if (GetNotYetDeliverableSessionIO(owner, executionOptions, now) is { } get)
                                {
                                    /*
                                     * Rebuild what will not be sent again.
                                     */
                                    sessionIOToDeliver = new ConcurrentBag<LoggedSessionIO>(get);
                                }
                                else
                                {
                                    sessionIOToDeliver = new ConcurrentBag<LoggedSessionIO>();
                                }

                                // First pass: every entry with a real data container ID adds it to
                                // the map under its ProviderObjectId, so the second pass can
                                // resolve other entries with the same key in this same run. The
                                // first ID seen for a key is kept.
                                foreach (LoggedSessionIO toTransferSessionIo in toSendIps)
                                {
                                    // Remember data container ID.

                                    if (
                                        !String.IsNullOrEmpty(toTransferSessionIo.DataContainerId) &&
                                        toTransferSessionIo.DataContainerId !=
                                        DraretroBasicUtility.DataContainerIdBeforeSet &&
                                        toTransferSessionIo.DataContainerId !=
                                        DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions)
                                       )
                                    {
                                        Guid? ipV6Address = toTransferSessionIo.ProviderObjectId;

                                        if (
                                            ipV6Address.HasValue &&
                                            !ipV6AddressToIuidToDataContainerIds.ContainsKey(ipV6Address.Value)
                                        )
                                        {
                                            ipV6AddressToIuidToDataContainerIds.AddSafe(owner, executionOptions,
                                                ipV6Address.Value, toTransferSessionIo.DataContainerId);
                                        }
                                    }
                                }

                                /*
                                 * Step 2: see if reusable for next session.
                                 */
                                DateTime nowUtc = DateTime.UtcNow;
                                // Unresolved entries younger than 60 s are kept for another try.
                                // With now at T, an entry executed at T−45 s is kept and one
                                // executed at T−90 s is counted as dropped.
                                DateTime alsoReuseFromPastUtc =
                                    nowUtc.AddSeconds(-60);

                                // License data is read once and copied into every request; a null
                                // result leaves both license fields null.
                                LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                                /*
                                 * Filter out session I/Os which can be collected at a later moment in time.
                                 */
                                foreach (LoggedSessionIO toTransferSessionIo in toSendIps)
                                {
                                    var ipV6Address = toTransferSessionIo.ProviderObjectId;

                                    if (
                                        ipV6Address.HasValue &&
                                        (
                                            toTransferSessionIo.DataContainerId ==
                                            DraretroBasicUtility.DataContainerIdBeforeSet ||
                                            toTransferSessionIo.DataContainerId ==
                                            DraretroBasicUtility.GetDefaultDataContainerId(owner, executionOptions)
                                        )
                                    )
                                    {
                                        if (
                                            toTransferSessionIo.ProviderObjectId.HasValue &&
                                            ipV6AddressToIuidToDataContainerIds.TryGetValue(
                                                toTransferSessionIo.ProviderObjectId.Value, out var dataContainerId)
                                        )
                                        {
                                            toTransferSessionIo.ValidateAndSetDataContainerId(owner, executionOptions,
                                                dataContainerId);

                                            pSessionIoProcessedCount1++;
                                        }
                                        else if (toTransferSessionIo.ExecutionDateUtc >= alsoReuseFromPastUtc)
                                        {
                                            // A kept entry also stays in toSendIps. Whether it
                                            // goes out now as well depends on the send filter,
                                            // which lets the default ID through but not the
                                            // DataContainerIdBeforeSet marker.
                                            sessionIOToDeliver.Add(toTransferSessionIo);
                                            pCountUnresolvedAtProcessCount2++;
                                        }
                                        else
                                        {
                                            // An entry counted as dropped is only counted here. It
                                            // is not added to sessionIOToDeliver, so it is not
                                            // kept for a later run.
                                            pCountUnresolvedAtProcessCount3++;
                                        }
                                    }
                                }

                                /*
                                 * Step 3: determine process timestamp.
                                 */
                                if (toSendIps.Any())
                                {
                                    // Only a pass that has entries moves this timestamp, so after
                                    // an empty pass the wait check keeps counting from the last
                                    // real send.
                                    lastSendStartedForSessionIo = now;
                                    // Drives the wait check on later runs. ShouldMessagesBeSent
                                    // needs countNeeded more statistics than this number before it
                                    // sends on volume.
                                    countUnresolvedAtLastProcess = pCountUnresolvedAtProcessCount2;
                                }

                                // Batched file output applies when file logging is on and not
                                // realtime. The shared bag is swapped for an empty one before
                                // writing, so entries added after the swap land in the new bag and
                                // are written on a later pass.
                                if (CustomerServiceClientUtility.IsLogIOToFile(owner, executionOptions) &&
                                    !CustomerServiceClientUtility.IsLogIOToFileRealtime(owner, executionOptions))
                                {
                                    ConcurrentBag<LoggedSessionIO> write = sessionIOForLocalFile;
                                    sessionIOForLocalFile = new ConcurrentBag<LoggedSessionIO>();

                                    // The capacity assumes 512 characters per entry; for example,
                                    // 100 entries reserve 51,200.
                                    StringBuilder toSendLine =
                                        new StringBuilder((write?.Count ?? 0) * 512);

                                    if (write != null)
                                    {
                                        foreach (LoggedSessionIO ip in write)
                                        {
                                            string toSendLoop = ip.ToJson(owner, executionOptions);

                                            // The line break comes before each entry, so the text
                                            // starts with a newline and has none at the end:
                                            // entries A and B give a newline, A, a newline, then
                                            // B.
                                            toSendLine.AppendLine();
                                            toSendLine.Append(toSendLoop);
                                        }
                                    }

                                    string toSendAllLine = toSendLine.ToString();

                                    CustomerServiceClientUtility.AppendToLocalSessionIOFile(owner, executionOptions, toSendAllLine);
                                }

                                // The header fields of every request come from one entry.
                                // ConcurrentBag guarantees no order, so this is whichever entry
                                // the bag yields first, and its Draretro and Iuid apply to all
                                // groups.
                                LoggedSessionIO? firstSessionIo = toSendIps.FirstOrDefault();

                                if (firstSessionIo != null)
                                {
                                    string? applicationName = Draritix.Basics.Application.GetApplicationName(owner, executionOptions);
                                    string? applicationVersion = Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions);
                                    string? applicationNameWithVersion = Draritix.Basics.Application.GetApplicationNameWithVersion(owner, executionOptions);
                                    // The entry's own Draretro is preferred;
                                    // DraretroUtility.GetDraretro is used only when the entry has
                                    // none.
                                    string? sourceDraretro = firstSessionIo.Draretro ?? DraretroUtility.GetDraretro(owner, executionOptions);
                                    string? sourceIuid = firstSessionIo.Iuid;

                                    IPAddress? ipV6AddressExternalSender =
                                        BaseSystemHelper.GetIpV6AddressUserExternal(owner, executionOptions, manager, sourceDraretro, sourceIuid);

                                    string? licenseContractCode = licenseInfo?.LicenseContractCode;
                                    string? licenseIdentifier = licenseInfo?.Id;

                                    string guiOsUser = DeviceInfoUtility.UserLogonCodeWithDomain;
                                    string guiMachine = DeviceInfoUtility.MachineNameFull;
                                    string? poolIdentity = manager?.GetPoolIdentity(owner, executionOptions);
                                    string? locale = executionOptions.GuiLanguage;

                                    string? dataContainerId = firstSessionIo.DataContainerId;

                                    // A null or empty ID on that first entry falls back to the
                                    // default data container ID for the envelope header.
                                    if (String.IsNullOrEmpty(dataContainerId))
                                        dataContainerId =
                                            DraretroBasicUtility.GetDefaultDataContainerId(
                                                owner,
                                                executionOptions
                                            );

                                    try
                                    {
                                        // The two traces differ only in their message code, which
                                        // separates a forced registration from a scheduled one.
                                        if (forceSend)
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                $"Register {toSendIps.Count():N0} session I/O statistics in batches of {500}.", "itgencsy262",
                                                LoggingLevel.Debug, null, sessionIoSendReason, null, toSendIps.Count(),
                                                LoggingTags.CustomerServiceLoggerTags,
                                                null, null, null, null, null,
                                                sessionIoMaximumWaitS, sessionIoCountNeeded);
                                        }
                                        else
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                $"Register {toSendIps.Count():N0} session I/O statistics in batches of {500}.", "itgencsy120",
                                                LoggingLevel.Debug, null, sessionIoSendReason, null, toSendIps.Count(),
                                                LoggingTags.CustomerServiceLoggerTags,
                                                null, null, null, null, null,
                                                sessionIoMaximumWaitS, sessionIoCountNeeded);
                                        }

                                        // Only entries with a non-empty ID other than
                                        // DataContainerIdBeforeSet are sent; the default ID
                                        // passes. GroupPer with 500 splits these entries into
                                        // groups, and each group becomes one request.
                                        foreach (IEnumerable<LoggedSessionIO> t in toSendIps
                                                     .Where(
                                                         i =>
                                                             !String.IsNullOrEmpty(i.DataContainerId)
                                                             && i.DataContainerId !=
                                                             DraretroBasicUtility.DataContainerIdBeforeSet
                                                     )
                                                     .GroupPer(owner, executionOptions,
                                                         500))
                                        {
                                            // During shutdown, the loop stops once
                                            // RemainingExitBudgetMs reaches zero. Groups not yet
                                            // handed over are not kept, because sessionIOToDeliver
                                            // was rebuilt above without them.
                                            if (BaseSystemHelper.IsShuttingDown
                                                && BaseSystemHelper.RemainingExitBudgetMs() <= 0)
                                            {
                                                DraritixTrace.WriteLine(owner, executionOptions,
                                                    "Stopped registering session I/O statistics: the budget of the exit is spent. The statistics left are not sent.",
                                                    "itgencsy297", LoggingLevel.Warning, null, null, null, null,
                                                    LoggingTags.CustomerServiceLoggerTags);
                                                break;
                                            }
                                            // Cancellation throws OperationCanceledException here,
                                            // and the catch below wraps it in a
                                            // ValidationException like any other failure.
                                            cancellationToken.ThrowIfCancellationRequested();
                                            // Each entry of the group is turned into one
                                            // SessionStatistic, and each is given the same
                                            // external sender address.
                                            List<SessionStatistic> toSendRecords =
                                                t.Select(
                                                        keyValuePair =>
                                                            CreateSessionStatistics(owner, executionOptions, keyValuePair, ipV6AddressExternalSender)
                                                        ).ToList();

                                            // Every group gets the same header values gathered
                                            // above. Only Statistics differs between groups, and
                                            // TimeOccurredUtc is read again for each group from
                                            // GetUtcNowCorrected.
                                            SessionStatisticsRequest message = new SessionStatisticsRequest
                                            {
                                                IpV6AddressExternalSender = ipV6AddressExternalSender?.ToString(),
                                                Statistics = toSendRecords,
                                                ApplicationName = applicationName,
                                                ApplicationVersion = applicationVersion,
                                                LicenseContractCode = licenseContractCode,
                                                LicenseKeyIdentifier = licenseIdentifier,
                                                GuiOsUser = guiOsUser,
                                                GuiMachine = guiMachine,
                                                GuiModule = applicationNameWithVersion,
                                                GuiModuleName = applicationName,
                                                GuiModuleVersion = applicationVersion,
                                                TimeOccurredUtc = CustomerServiceClientUtility.GetUtcNowCorrected(
                                                    owner,
                                                    executionOptions
                                                ),
                                                PoolIdentity = poolIdentity,
                                                GuiLanguageCode = locale,
                                                Draretro = DraretroUtility.GetDraretro(
                                                    owner,
                                                    executionOptions
                                                ),
                                                SessionId = owner.SessionId
                                            };

                                            // The address uses the first entry's Draretro, while
                                            // the request's Draretro field comes from
                                            // DraretroUtility.GetDraretro, so the two can differ.
                                            string addressMessage = ConstructPath(owner, executionOptions,
                                                "/api/logging/statistics/v4", sourceDraretro);

                                            CustomerServiceEnvelope<SessionStatisticsRequest> envelopeBasics =
                                                new CustomerServiceEnvelope<SessionStatisticsRequest>(message,
                                                    addressMessage,
                                                    true,
                                                    true,
                                                    sourceIuid,
                                                    dataContainerId,
                                                    true, false);

                                            // Each group is handed over as one envelope. An
                                            // exception stops the remaining groups and goes to the
                                            // catch below.
                                            SendPackagedMessageToCustomerService(owner, executionOptions, manager,
                                                envelopeBasics);
                                        }
                                    }
                                    catch (Exception ioTask)
                                    {
                                        // The context keys are attached to the original
                                        // exception's Data before it is wrapped, so they travel
                                        // with it as the inner exception.
                                        ioTask.Data.AddOrKeepUntyped(owner, executionOptions,
                                            "draritix-customer-service-utility-send-session-stats-force-send",
                                            forceSend);
                                        ioTask.Data.AddOrKeepUntyped(owner, executionOptions,
                                            "draritix-customer-service-utility-send-session-stats-draretro",
                                            firstSessionIo?.Draretro);
                                        ioTask.Data.AddOrKeepUntyped(owner, executionOptions,
                                            "draritix-customer-service-utility-send-session-stats-iuid",
                                            firstSessionIo?.Iuid);
                                        ioTask.Data.AddOrKeepUntyped(owner, executionOptions,
                                            "draritix-customer-service-utility-send-session-stats-session-id",
                                            firstSessionIo?.SessionId);

                                        // The ValidationException leaves this block, the finally
                                        // releases the semaphore, and the method's outer catch
                                        // then only logs it.
                                        throw new ValidationException(
                                            owner, executionOptions,
                                            ValidationException.GetMessageCodeDefaulted(
                                                ioTask,
                                                "itgencsy021"
                                            ),
                                            TranslationsManual.GetTranslationOfKey(
                                                owner,
                                                executionOptions,
                                                "fenladex_basics_csy021_user_message"
                                            ),
                                            null, null, null,
                                            ioTask
                                        );
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Releasing in finally lets the next run take the lock even when this run
                        // threw.
                        sendSemaphore.Release(owner, executionOptions, "itgencsy270");

                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Lock released on processing queued Customer Service message.", "itgencsy121",
                            LoggingLevel.Debug, null, null, null, null,
                            LoggingTags.CustomerServiceLoggerTags);
                    }
                }
                catch (Exception e)
                {
                    // Any failure of the run ends up here and is only logged, so callers awaiting
                    // this method do not see it; the restart decision below still runs.
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Ignoring exception when posting envelopes to CS: {e}. Context '{context}'.", "itgencsy122",
                        LoggingLevel.Warning, null, null, null, null, LoggingTags.CustomerServiceLoggerTags);
                }
            }
            finally
            {
                // This summary reports the session I/O resolving counters whether or not the run
                // got that far.
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Done processing CS messages. Completed {pSessionIoProcessedCount1:N0} session GalvoDor by data container ID, kept {pCountUnresolvedAtProcessCount2:N0} to complete and dropped {pCountUnresolvedAtProcessCount3:N0}. Releasing task.",
                    "itgencsy123",
                    LoggingLevel.Debug, null, null, null, pSessionIoProcessedCount1, LoggingTags.CustomerServiceLoggerTags);

                // On shutdown or cancellation, the worker slot is only cleared. Whatever remains
                // stays in the queue and in sessionIOToDeliver, and no new run is scheduled.
                if (BaseSystemHelper.IsShuttingDown || cancellationToken.IsCancellationRequested)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Not restarting the Customer Service sender: the process is shutting down with {queue.Count:N0} envelopes and {sessionIOToDeliver?.Count ?? 0:N0} session I/O statistics left.",
                        "itgencsy296", LoggingLevel.Debug, null, null, null, queue.Count,
                        LoggingTags.CustomerServiceLoggerTags);
                    queueProcessingTask = null;
                }
                else if (queue.Count > 0 || (sessionIOToDeliver?.Count ?? 0) > 0)
                {
                    // A forced run schedules no follow-up, whatever is left.
                    if (!forceSend)
                    {
                        int pCountMessageQueue = queue.Count;

                        // The deliverable set is counted again here, after the run, so the restart
                        // decision uses the current state.
                        var toSendSessionGalvodorInternal = CustomerServiceClientUtility.GetDeliverableSessionIO(owner, executionOptions, DateTime.UtcNow);
                        int pCountSessionIoState = toSendSessionGalvodorInternal?.Count() ?? 0;

                        // Only the yes or no answer matters here; the wait, count and reason
                        // outputs are discarded.
                        bool chances = ShouldMessagesBeSent(
                            owner, executionOptions, pCountSessionIoState,
                            DateTime.UtcNow, out _, out _, out _
                        );

                        // More than 100 envelopes, or a positive session I/O answer, gives a short
                        // 500 ms pause to gather more; otherwise the run waits 10,000 ms. Exactly
                        // 100 envelopes with a negative answer take the long wait.
                        if (pCountMessageQueue > 100 || chances)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"There are {pCountMessageQueue:N0} unsent envelopes and {pCountSessionIoState:N0} session I/Os left. Start sending in {500:N0} ms when not yet running.", "itgencsy124",
                                LoggingLevel.Debug,
                                null, null, 500, null,
                                LoggingTags.CustomerServiceLoggerTags);

                            /*
                             * Scenario: makes sense to wait a bit to collect& aggregate more messages.
                             */
                            long restartDelay = 500;

                            // This is taken before the sleep. A lastSendStartedUtc later than this
                            // moment shows that another run got the lock while this one slept.
                            DateTime lastCheckRestart = DateTime.UtcNow;

                            // checkRestartsSinceCount grows by one for each scheduled restart and
                            // returns to zero only when a run finds nothing left.
                            await ThreadBasicUtility.DelayInterruptible(
                                owner,
                                executionOptions,
                                restartDelay,
                                cancellationToken,
                                "itgencsy259", "send queued messages",
                                null, null,
                                ++checkRestartsSinceCount,
                                LoggingTags.CustomerServiceLoggerTags
                            ).ConfigureAwait(false);

                            // Cleared before the trigger, so that
                            // EnsureCustomerServiceThreadStarted can start a new worker.
                            CustomerServiceClientUtility.queueProcessingTask = null;

                            // A null lastSendStartedUtc becomes the minimum DateTime and never
                            // wins, so a restart follows. If the sleep began at T and another run
                            // started at T+300 ms, that start is newer and no second start is
                            // made.
                            if (
                                (
                                    lastSendStartedUtc ??
                                    new DateTime(0)
                                ) >
                                lastCheckRestart
                            )
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    "Not restarting CS thread since it was already started while sleeping.", "itgencsy126", LoggingLevel.Debug,
                                    null, null, null, null,
                                    LoggingTags.CustomerServiceLoggerTags);
                            }
                            else
                            {
                                // maxWaitMs is narrowed to int here. Under C#'s default unchecked
                                // conversion, a value above int.MaxValue does not keep its value.
                                EnsureCustomerServiceThreadStarted(
                                    owner,
                                    executionOptions,
                                    manager,
                                    forceSend, waitTillDone, (int)maxWaitMs
                                );
                            }
                        }
                        else
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                $"There are {pCountMessageQueue:N0} unsent envelopes left. Try again in {10000:N0} ms.",
                                "itgencsy125", LoggingLevel.Debug,
                                null, null, null, null,
                                LoggingTags.CustomerServiceLoggerTags,
                                null, null, null, null, null,
                                null, null, null, null, null, null, null, null, null, null,
                                null, null, null, null, null,
                                false, 10000);

                            /*
                             * Single message scenario: wait a long time.
                             */
                            long restartDelay = 10000;
                            // The takeover check for the long wait is measured from this moment,
                            // in the same way as for the short wait.
                            DateTime lastCheckRestart = DateTime.UtcNow;

                            await ThreadBasicUtility.DelayInterruptible(
                                owner,
                                executionOptions,
                                restartDelay,
                                cancellationToken,
                                "itgencsy260", "send queued messages",
                                null, null,
                                ++checkRestartsSinceCount,
                                LoggingTags.CustomerServiceLoggerTags
                            ).ConfigureAwait(false);

                            CustomerServiceClientUtility.queueProcessingTask = null;

                            if (
                                (
                                    lastSendStartedUtc ??
                                    new DateTime(0)
                                ) >
                                lastCheckRestart
                            )
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    "Not restarting CS thread since it was already started while sleeping.", "itgencsy304", LoggingLevel.Debug,
                                    null, null, null, null,
                                    LoggingTags.CustomerServiceLoggerTags);
                            }
                            else
                            {
                                EnsureCustomerServiceThreadStarted(
                                    owner,
                                    executionOptions,
                                    manager,
                                    forceSend, waitTillDone, (int)maxWaitMs
                                );
                            }
                        }
                    }
                }
                else
                {
                    // With nothing left anywhere, the worker slot is freed and the restart counter
                    // is reset, so the next scheduled restart counts from one again.
                    CustomerServiceClientUtility.queueProcessingTask = null;

                    CustomerServiceClientUtility.checkRestartsSinceCount = 0;
                }
            }
        }
    }
}
