/*
 * Holds shared static state for judging e-mail addresses. That state is a concurrent cache of
 * validation outcomes, pattern sets loaded from global-state properties, and labelled hash sets.
 * IsAcceptableEmailAddress turns away blank input and otherwise delegates to
 * IsBusinessEmailAddressCached with fixed flags, keeping only IsValid from the outcome. A
 * semaphore with counts 1 and 1 and an _isInitialized flag that starts false are also kept here.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Basics
   {
   /// <summary>
   /// Utility functions for emails.
   /// </summary>
   public static partial class EmailUtility
      {
      /// <summary>
      /// Concurrent so that parallel callers can read and add outcomes without taking emlLock.
      /// </summary>
      private static readonly ConcurrentDictionary<string, EmailValidationOutcome> caches = new ConcurrentDictionary<string, EmailValidationOutcome>();
      private static readonly ConcurrentDictionary<string, bool> institutions = new ConcurrentDictionary<string, bool>();

      private static object emlLock = new object();
      /// <summary>
      /// Each pattern set reads its own global-state property and carries a label. The labels match
      /// the first five names used in validationLists.
      /// </summary>
      private static readonly EmailAddressPatterns nonBusinessEmailAddressPatterns = new EmailAddressPatterns(GlobalState.ForProperty("nonBusinessEmailAddressPatterns"), null, "non-business");
      private static readonly EmailAddressPatterns anonymousEmailAddressPatterns = new EmailAddressPatterns(GlobalState.ForProperty("anonymousEmailAddressPatterns"), null, "anonymous");
      private static readonly EmailAddressPatterns temporaryEmailAddressPatterns = new EmailAddressPatterns(GlobalState.ForProperty("temporaryEmailAddressPatterns"), null, "temporary");
      private static readonly EmailAddressPatterns explicitlyAllowedEmailAddressPatterns = new EmailAddressPatterns(GlobalState.ForProperty("explicitlyAllowedEmailAddressPatterns"), null, "allowed");
      private static readonly EmailAddressPatterns explicitlyDisallowedEmailAddressPatterns = new EmailAddressPatterns(GlobalState.ForProperty("explicitlyDisallowedEmailAddressPatterns"), null, "disallowed");
      private static readonly EmailAddressPatterns explicitlyDisallowedCountryEmailAddressPatterns = new EmailAddressPatterns(GlobalState.ForProperty("explicitlyDisallowedCountryEmailAddressPatterns"), null, "disallowed-countries");

      /// <summary>
      /// Holds four of the six pattern sets, so code that walks this list never touches the
      /// disallowed or disallowed-country patterns.
      /// </summary>
      private static readonly List<EmailAddressPatterns> patterns = new List<EmailAddressPatterns>
                                                                       {
                                                                          nonBusinessEmailAddressPatterns,
                                                                          anonymousEmailAddressPatterns,
                                                                          temporaryEmailAddressPatterns,
                                                                          explicitlyAllowedEmailAddressPatterns
                                                                       };

      /// <summary>
      /// These sets start empty; the labels in validationLists are the only link between them and
      /// their pattern categories.
      /// </summary>
      private static readonly HashSet<string> nonBusinessList = new HashSet<string>();
      private static readonly HashSet<string> anonymousList = new HashSet<string>();
      private static readonly HashSet<string> temporaryList = new HashSet<string>();
      private static readonly HashSet<string> allowedList = new HashSet<string>();
      private static readonly HashSet<string> disallowedList = new HashSet<string>();

      /// <summary>
      /// Pairs each label with its set so they can be handled by name in a loop. No entry exists
      /// for disallowed-countries.
      /// </summary>
      private static readonly List<Tuple<string, HashSet<string>>> validationLists = new List<Tuple<string, HashSet<string>>>
                                                                                        {
                                                                                           new Tuple<string, HashSet<string>>("non-business", nonBusinessList),
                                                                                           new Tuple<string, HashSet<string>>("anonymous", anonymousList),
                                                                                           new Tuple<string, HashSet<string>>("temporary", temporaryList),
                                                                                           new Tuple<string, HashSet<string>>("allowed", allowedList),
                                                                                           new Tuple<string, HashSet<string>>("disallowed", disallowedList),
                                                                                        };



      /// <summary>
      /// Static field initializers run in textual order, so this must stay above eo and
      /// SyncInitialized, which both read it; moved below them, it would still be null there.
      /// </summary>
      private static readonly GlobalState globalState = GlobalState.ForAuto("EmailUtility", "_owner");

      private static readonly ExecutionOptions eo = ExecutionOptions.GetDefaultExecutionOptions(globalState);

      private static bool _isInitialized = false;

      /// <summary>
      /// Initial and maximum counts of 1 let one holder in at a time.
      /// </summary>
      private static SemaphoreSlimInstrumented SyncInitialized = new SemaphoreSlimInstrumented(
         globalState,
         eo,
         null,
         "Static",
         1,
         1,
         "Email.IsInitialized",
         "itgeneun001",
         null,
         null,
         null,
         null,
         null,
         null);

      /// <summary>
      /// Whether an e-mail address is acceptable to identify a user by: an address of a valid format that is not of
      /// a temporary or anonymous mail service. Non-business addresses are acceptable; no DNS lookups are made.
      /// </summary>
      public static bool IsAcceptableEmailAddress(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IBasicProviderManager basicManager, string emailAddress)
      {
         // Null, empty or whitespace-only input returns false before any cache or pattern work, so
         // no outcome is built for it.
         if (string.IsNullOrWhiteSpace(emailAddress))
         {
            return false;
         }

         // The eight boolean literals are positional. Their meaning follows
         // IsBusinessEmailAddressCached's parameter order, so change them only against that
         // signature.
         return IsBusinessEmailAddressCached(owner, executionOptions, sqlExecutionStep, basicManager, emailAddress, true, false, false, true, true, false, false, true).IsValid;
      }
      }
   }
