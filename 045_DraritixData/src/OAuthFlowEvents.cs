/*
 * Keeps a process's OAuth flow events in a list capped at the newest 100, and renders the most
 * recent ones as text. Both registration methods build an OAuthFlowEvent, stamped with the current
 * UTC time, whose client secret, tokens and authorization code have been passed through HttpHelper
 * anonymization. Each then appends the event and trims the list under a lock on the list itself,
 * and finally traces the event's one-line text. GetTableText takes the same lock to read the count
 * and copy the newest entries, then formats them after releasing it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.Json.Serialization;

using Draritix.Basics;

using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// All OAuth flow events of a process, oldest first, one per step of an OAuth authorization flow. An application reads the newest ones to see what the OAuth flow just did.
/// </summary>
public class OAuthFlowEvents : List<OAuthFlowEvent>
{
    /// <summary>
    /// Maximum number of the most recent OAuth flow events kept per data process; older ones are dropped so that a long running process that authorises repeatedly cannot exhaust memory.
    /// </summary>
    private const int MaxEventCount = 100;


    /// <summary>
    /// Events are only appended, so the front holds the oldest ones; e.g. at 101 entries
    /// RemoveRange(0, 1) drops the first and leaves 100.
    /// </summary>
    private void TrimToCapacity()
    {
        if (Count > MaxEventCount)
        {
            RemoveRange(0, Count - MaxEventCount);
        }
    }

    /// <summary>
    /// The header repeats maxEntries as passed, while the lines written are limited by both
    /// maxEntries and the number of stored events.
    /// </summary>
    public string GetTableText(GlobalState owner, ExecutionOptions executionOptions, int maxEntries = 25)
    {
        int             lcRemainingCount;
        StringBuilder   lcTextBuilder;

        // Snapshot under the collection lock; formatting happens outside it.
        lock (this)
        {
            lcRemainingCount = Count;
        }

        // The builder is sized at about 128 characters per event plus one header line; e.g. 10
        // events gives 1,408.
        lcTextBuilder   = new StringBuilder(lcRemainingCount * 128 + 128);

        // This count comes from the first snapshot, so events registered after it appear in the
        // copied lines but not in the header count.
        if (lcRemainingCount == 0)
        {
            lcTextBuilder.Append("> ");
            lcTextBuilder.AppendLine("There are no registered OAuth flow events.");
        }
        else
        {
            lcTextBuilder.Append("> ");
            lcTextBuilder.AppendLine($"Previous {maxEntries:N0} events out of {lcRemainingCount:N0} in OAuth flow:");

            OAuthFlowEvent[] lcEvents;

            lock (this)
            {
                // Sorting newest first and taking maxEntries keeps the latest events; the second
                // sort restores oldest-first order for reading. E.g. with 30 events and maxEntries
                // 25, the 5 oldest are skipped. The lock prevents a concurrent Add from
                // invalidating the enumeration.
                lcEvents = this
                    .OrderByDescending(a => a.OccurrenceUtc)
                    .Take(maxEntries)
                    .OrderBy(a => a.OccurrenceUtc)
                    .ToArray();
            }

            foreach (var lcMessage in lcEvents)
            {
                lcTextBuilder.Append("> ");
                lcTextBuilder.AppendLine(lcMessage.GetTableText(owner, executionOptions));
            }

            // Copying fewer than maxEntries means every stored event was printed.
            if (lcEvents.Length < maxEntries)
            {
                lcTextBuilder.Append("> ");
                lcTextBuilder.AppendLine("There are no more events.");
            }
        }

        return lcTextBuilder.ToString();
    }


    public void RegisterEvent(
        GlobalState     owner,
        ExecutionOptions          executionOptions,
        IDataProvider    originatingProvider,
        string           messageCode,
        string           description,
        string           eventUrl,
        string           clientId,
        string           clientSecret,
        string           accessToken = null,
        string           refreshToken = null,
        string           authorizationCode = null,
        DateTime?        tokenExpiryDateUtc = null)
    {
        // A null originatingProvider leaves provider name, alias, container ID and instance
        // identifier null. The client ID is stored as given, unlike the secret and tokens.
        var lcEvent = new OAuthFlowEvent
        (
            originatingProvider?.Name,
            originatingProvider?.DataContainerAlias,
            originatingProvider?.DataContainerId,
            originatingProvider?.ObjectId,
            DateTime.UtcNow,
            messageCode,
            description,
            eventUrl,
            clientId,
            HttpHelper.AnonymizeSecret(owner, executionOptions, clientSecret),
            HttpHelper.AnonymizeToken (owner, executionOptions, accessToken),
            HttpHelper.AnonymizeToken (owner, executionOptions, refreshToken),
            HttpHelper.AnonymizeToken (owner, executionOptions, authorizationCode),
            tokenExpiryDateUtc
        );

        // Adding and trimming inside one lock means other code that takes this lock sees at most
        // 100 events.
        lock (this)
        {
            Add(lcEvent);
            TrimToCapacity();
        }

        // Tracing runs after the lock is released, so formatting does not hold up other threads.
        DraritixTrace.WriteLine(owner, executionOptions, "OAuth event: " + lcEvent.GetTableText(owner, executionOptions), messageCode);
    }

    /// <summary>
    /// Same flow as RegisterEvent, but provider details arrive as separate values instead of from
    /// an IDataProvider, and the token arguments have no defaults.
    /// </summary>
    public void RegisterEventDraritixCloud(
        GlobalState        owner,
        ExecutionOptions             executionOptions,
        string              providerName,
        string              dataContainerAlias,
        string              dataContainerId,
        Guid?               providerInstanceUid,
        string              messageCode,
        string              description,
        string              eventUrl,
        string              clientId,
        string              clientSecret,
        string              accessToken,
        string              refreshToken,
        string              authorizationCode,
        DateTime?           tokenExpiryDateUtc)
    {
        var lcEvent = new OAuthFlowEvent
        (
            providerName,
            dataContainerAlias,
            dataContainerId,
            providerInstanceUid,
            DateTime.UtcNow,
            messageCode,
            description,
            eventUrl,
            clientId,
            HttpHelper.AnonymizeSecret(owner, executionOptions, clientSecret),
            HttpHelper.AnonymizeToken(owner, executionOptions, accessToken),
            HttpHelper.AnonymizeToken(owner, executionOptions, refreshToken),
            HttpHelper.AnonymizeToken(owner, executionOptions, authorizationCode),
            tokenExpiryDateUtc
        );

        lock (this)
        {
            Add(lcEvent);
            TrimToCapacity();
        }

        DraritixTrace.WriteLine(owner, executionOptions, "OAuth event: " + lcEvent.GetTableText(owner, executionOptions), messageCode);
    }
}
