/*
 * Turns an OLEDB-style connection string into a dictionary of upper-case parameter names such as
 * URI, UID and PWD. The optional MapBeforeLoad and MapPassword hooks can rewrite the whole string
 * before parsing and the password after it. The Map lambda parses the string with
 * DraritixConnectionStringBuilder and copies each recognised property that is set. It then
 * forwards the remaining builder keys under their upper-cased names.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Parse the connection string which has the same form as OLEDB text.
    /// </summary>
    public static class ConnectionStringParser
    {
        /// <summary>
        /// Property to event for handling alternative password decryptions.
        /// </summary>
        public static Func<
            // Name of the connection in which this password appeared.
            string,
            // String possibly containing encrypted passwords.
            string, 
            string> 
            MapBeforeLoad;

        /// <summary>
        /// Property to event for handling alternative password decryptions.
        /// </summary>
        public static Func<
            // Name of the connection in which this password appeared.
            string,
            // Password possibly encrypted.
            string,
            string> 
            MapPassword;

        /// <summary>
        /// Parses a connection string:
        /// 
        /// data source=api.csdemo.example.com; user id=Draritix; password=***; Timing=Y; Debug=Y;Language=EN_US
        /// </summary>
        public static Func<string, Dictionary<string, string>> Map
        {
            // Each read of Map builds a new lambda, so hooks assigned later are still seen by the
            // next call.
            get
            {
                return (n) =>
                {
                    // The raw string is passed to MapBeforeLoad as both the connection name and
                    // the text to map.
                    var mappedConnectionString = MapBeforeLoad == null
                        ? n
                        : MapBeforeLoad.Invoke(n, n);

                    var dbParams = new Dictionary<string, string>();
             
                    var builder = new DraritixConnectionStringBuilder();

                    // Any parse failure is rethrown with a fixed message, and the original
                    // exception is kept as the inner exception.
                    try
                    {
                        builder.ConnectionString = mappedConnectionString;
                    }
                    catch (Exception ex)
                    {
                        // The message does not include the mapped text.
                        throw new DraritixConnectionStringParseException(
                            "Cannot parse the connection string.",
                            ex);
                    }

                    // Each value below is copied only when it is set. For example, a DataSource of
                    // "host" and a User of "u" give URI=host and UID=u.
                    if (builder.DataSource != null)
                    {
                        dbParams.Add("URI", builder.DataSource);
                    }

                    if (builder.User != null)
                    {
                        dbParams.Add("UID", builder.User);
                    }

                    if (builder.Password != null)
                    {
                        var password = builder.Password;

                        // MapPassword receives the unmapped connection string as its name
                        // argument, not the output of MapBeforeLoad.
                        var mappedPassword = MapPassword == null
                            ? password
                            : MapPassword.Invoke(n, password);

                        dbParams.Add("PWD", mappedPassword);
                    }

                    if (builder.Role != null)
                    {
                        dbParams.Add("ROLE", builder.Role);
                    }

                    if (builder.Hosting != null)
                    {
                        dbParams.Add("HOSTING", builder.Hosting);
                    }

                    var timing = builder.Timing;
                    // Only Yes emits TIMING; every other Timing value leaves the key absent.
                    if (timing == ConnectionStringBuilderTiming.Yes) 
                    {
                        dbParams.Add("TIMING", "Y");
                    }

                    var debug = builder.Debug;
                    // Both Yes and WithProgress produce the same three entries, so the result does
                    // not distinguish between them.
                    if (debug == ConnectionStringBuilderDebug.Yes || debug == ConnectionStringBuilderDebug.WithProgress)
                    {
                        dbParams.Add("DEBUG", "Y");
                        dbParams.Add("DEBUG_FILTER", "*");
                        dbParams.Add("DEBUG_PROGRESS", "Y");
                    }

                    var language = builder.Language;
                    if (language != null)
                    {
                        dbParams.Add("LANGUAGE", language);
                    }

                    var decimalSeparator = builder.DecimalSeparator;
                    if (decimalSeparator != null)
                    {
                        dbParams.Add("DECIMALSEPARATOR", decimalSeparator);
                    }

                    var namingConvention = builder.NamingConvention;
                    // Unlike the checks above, this one also skips empty and whitespace-only
                    // values.
                    if (!String.IsNullOrWhiteSpace(namingConvention))
                    {
                        dbParams.Add("NAMINGCONVENTION", namingConvention);
                    }

                    // Nu map.

                    var nonForwardedParameters = new[] { "Timing", "Debug", "Language" };

                    // The exclusions compare keys case-insensitively and drop credentials, the
                    // data source, Library, ExtendedCheck and the three options already handled.
                    foreach (var additionalProperty in builder.GetKeys().Cast<string>().Except(
                        new[] { "User ID", "Password", "Data Source", "Library", "ExtendedCheck" }, StringComparer.OrdinalIgnoreCase).Except(nonForwardedParameters, StringComparer.OrdinalIgnoreCase))
                    {
                        var add = builder[additionalProperty].ToString();

                        // A key is forwarded only when its upper-cased name differs from what
                        // GetKeyWord returns for its value. Dictionary.Add throws if that name was
                        // already added above.
                        if (additionalProperty.ToUpperInvariant() != builder.GetKeyWord(add))
                        {
                            dbParams.Add(additionalProperty.ToUpperInvariant(), add);
                        }
                    }

                    return dbParams;
                };
            }
        }
    }
}
