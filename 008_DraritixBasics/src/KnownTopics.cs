/*
 * Defines five fixed question topics and finds them by forum tag or by code, ignoring case in both
 * lookups. Both lookups scan All, so a topic missing from All can never be found. All must stay
 * declared after the five topics, because static field initializers run in textual order and a
 * topic declared later would still be null when All is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics
{
    /// <summary>
    /// All known topics.
    /// </summary>
    public static class KnownTopics
    {
        /// <summary>
        /// Find the topics having the forum tag, ignoring case.
        /// </summary>
        /// <param name="forumTag">Forum tag to find.</param>
        public static IEnumerable<KnownTopic> FindByForumTag(String forumTag)
        {
            // A null or empty tag returns an empty sequence rather than null, so callers can
            // enumerate the result without checking it.
            if (!String.IsNullOrEmpty(forumTag))
            {
                // The filter is deferred and runs each time the result is enumerated. Every topic
                // that lists the tag is yielded, in All's order. For example, "OAUTH" matches
                // LogOn's "oauth" tag.
                return All.Where(b => b.ForumTags.Contains(forumTag, StringComparer.OrdinalIgnoreCase));
            }

            // An empty sequence, not null, for a missing tag.
            return Enumerable.Empty<KnownTopic>();
        }

        /// <summary>
        /// Find the topic by its code, ignoring case.
        /// </summary>
        /// <param name="code">Code to find.</param>
        public static KnownTopic Find(String code)
        {
            // Returns the first topic in All whose Code matches ignoring case, so "LICENCE" yields
            // Licence. A null or unknown code matches no topic and yields null.
            return All.FirstOrDefault(b => String.Equals(b.Code, code, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Installation.
        /// </summary>
        public static readonly KnownTopic Install = new KnownTopic
            ( "install"
            , "fenladex_topic_install"
            , new String[] { "installatie", "installation", "instellingen" }
            , new String[] { "install", "installation", "installing", "installer", "installeren", "installatie", "setup", "upgrade", "uninstall", "deinstalleren" }
            );

        /// <summary>
        /// Logging on.
        /// </summary>
        public static readonly KnownTopic LogOn = new KnownTopic
            ( "login"
            , "fenladex_topic_login"
            , new String[] { "beveiliging", "oauth", "één-unieke-identiteit", "google-authenticator", "microsoft-authenticator", "authy", "draritix-authenticator", "draritix-credentials-server" }
            , new String[] { "login", "log in", "log on", "logon", "sign in", "aanmelden", "inloggen", "authentication", "authenticatie", "oauth", "token", "password", "wachtwoord", "two-factor", "2fa", "mfa", "credentials", "single sign-on", "sso", "security", "beveiliging" }
            );

        /// <summary>
        /// Performance.
        /// </summary>
        public static readonly KnownTopic Performance = new KnownTopic
            ( "performance"
            , "fenladex_topic_performance"
            , new String[] { "prestatie", "lichtsnelheid", "performance" }
            , new String[] { "performance", "prestatie", "prestaties", "slow", "traag", "langzaam", "timeout", "time-out", "time out", "speed", "snelheid", "faster", "sneller", "cache", "caching" }
            );

        /// <summary>
        /// Licence.
        /// </summary>
        public static readonly KnownTopic Licence = new KnownTopic
            ( "licence"
            , "fenladex_topic_licence"
            , new String[] { "licentie", "abonnement", "billijk-gebruik", "facturering", "oem" }
            , new String[] { "licence", "license", "licensing", "licentie", "subscription", "abonnement", "fair use", "billijk gebruik", "pricing", "prijs", "prijzen", "invoice of draritix", "trial", "proefperiode", "edition", "editie" }
            );

        /// <summary>
        /// Error.
        /// </summary>
        public static readonly KnownTopic Error = new KnownTopic
            ( "error"
            , "fenladex_topic_error"
            , new String[] { "fout", "probleem-openen", "kb-probleemoplossingsartikel" }
            , new String[] { "error", "fout", "foutmelding", "exception", "failed", "fails", "mislukt", "werkt niet", "not working", "crash" }
            );

        /// <summary>
        /// All known topics.
        /// </summary>
        public static readonly IReadOnlyList<KnownTopic> All = new KnownTopic[] { Install, LogOn, Performance, Licence, Error };
    }
}
