/*
 * Holds a status, error code and message read from an API response by Newtonsoft.Json or
 * System.Text.Json, and turns them into an internal message code. GetMessageCode is the single
 * point of translation: a status of "400" selects a fixed table of Azure AD B2C error codes, while
 * any other status gets a fallback code. Codes that the table does not know are written to the
 * trace as warnings through TraceUnexpectedErrorCode before the fallback is returned. GetLabel and
 * ResolveEmailForErrorCode both call GetMessageCode, so each call to them can emit that warning
 * again.
 */
using System.Text;

using Draritix.Basics;

#pragma warning disable

namespace Draritix.Data.Providers.ExactOnline.OneExactIdentity
{
    /// <summary>
    /// OEI Api Response 
    /// </summary>
    public class OeiApiResponse
    {
        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [Newtonsoft.Json.JsonProperty("status")]
        [System.Text.Json.Serialization.JsonPropertyName("status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or Sets ErrorCode
        /// </summary>
        [Newtonsoft.Json.JsonProperty("errorCode")]
        [System.Text.Json.Serialization.JsonPropertyName("errorCode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets or Sets MessageText
        /// </summary>
        [Newtonsoft.Json.JsonProperty("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string MessageText { get; set; }

        /// <summary>
        /// Get code of message.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <returns>Code of message.</returns>
        public string GetMessageCode(
            GlobalState          owner,
            ExecutionOptions     executionOptions
        )
        {
            // Status is compared as an exact string, so "400" matches but a null, padded or
            // otherwise formatted status falls through to the later branches.
            if (Status == "400")
            {
                // A C# string switch matches exact, case-sensitive text; a null ErrorCode matches
                // no case and goes to default. The internal codes do not follow the order of the
                // B2C numbers, so each code must be read from its own case and never inferred from
                // its position.
                switch (ErrorCode)
                {
                    // Only the bare text "AADB2C" matches here; it does not act as a prefix for
                    // the longer codes below.
                    case "AADB2C":
                        return "itgenoey001";

                    // AADB2C90053 maps to itgenoey005, which ResolveEmailForErrorCode treats as an
                    // error that may be ignored for the given email address.
                    case "AADB2C90053":
                        return "itgenoey005";

                    case "AADB2C90075":
                        return "itgenoey006";

                    // AADB2C90001 maps to itgenoey007, another code that ResolveEmailForErrorCode
                    // lets through with the email address.
                    case "AADB2C90001":
                        return "itgenoey007";

                    case "AADB2C90002":
                        return "itgenoey008";

                    case "AADB2C90006":
                        return "itgenoey009";

                    case "AADB2C90007":
                        return "itgenoey010";

                    case "AADB2C90008":
                        return "itgenoey011";

                    case "AADB2C90010":
                        return "itgenoey012";

                    case "AADB2C90011":
                        return "itgenoey013";

                    case "AADB2C90012":
                        return "itgenoey014";

                    case "AADB2C90013":
                        return "itgenoey015";

                    case "AADB2C90014":
                        return "itgenoey016";

                    case "AADB2C90016":
                        return "itgenoey017";

                    case "AADB2C90017":
                        return "itgenoey018";

                    case "AADB2C90018":
                        return "itgenoey019";

                    case "AADB2C90019":
                        return "itgenoey020";

                    case "AADB2C90021":
                        return "itgenoey021";

                    case "AADB2C90022":
                        return "itgenoey022";

                    case "AADB2C90023":
                        return "itgenoey023";

                    case "AADB2C90025":
                        return "itgenoey024";

                    case "AADB2C90027":
                        return "itgenoey025";

                    case "AADB2C90028":
                        return "itgenoey026";

                    case "AADB2C90031":
                        return "itgenoey027";

                    case "AADB2C90035":
                        return "itgenoey028";

                    case "AADB2C90036":
                        return "itgenoey029";

                    case "AADB2C90037":
                        return "itgenoey030";

                    case "AADB2C90039":
                        return "itgenoey031";

                    case "AADB2C90040":
                        return "itgenoey032";

                    case "AADB2C90043":
                        return "itgenoey033";

                    case "AADB2C90044":
                        return "itgenoey034";

                    case "AADB2C90046":
                        return "itgenoey035";

                    case "AADB2C90047":
                        return "itgenoey036";

                    case "AADB2C90048":
                        return "itgenoey037";

                    case "AADB2C90051":
                        return "itgenoey038";

                    // AADB2C90052 and AADB2C90054 map to itgenoey039 and itgenoey040, both on the
                    // ignorable list in ResolveEmailForErrorCode.
                    case "AADB2C90052":
                        return "itgenoey039";

                    case "AADB2C90054":
                        return "itgenoey040";

                    case "AADB2C90055":
                        return "itgenoey041";

                    case "AADB2C90057":
                        return "itgenoey042";

                    case "AADB2C90058":
                        return "itgenoey043";

                    // This code starts with 99 but sits among the 900xx entries and returns
                    // itgenoey044, the next number in that run.
                    case "AADB2C99059":
                        return "itgenoey044";

                    case "AADB2C90067":
                        return "itgenoey045";

                    case "AADB2C90068":
                        return "itgenoey046";

                    case "AADB2C90073":
                        return "itgenoey047";

                    // AADB2C90077 returns itgenoey049; itgenoey048 is not used here but is given
                    // to AADB2C90242 further down.
                    case "AADB2C90077":
                        return "itgenoey049";

                    case "AADB2C90079":
                        return "itgenoey050";

                    case "AADB2C90080":
                        return "itgenoey051";

                    case "AADB2C90081":
                        return "itgenoey052";

                    case "AADB2C90083":
                        return "itgenoey053";

                    case "AADB2C90084":
                        return "itgenoey054";

                    case "AADB2C90085":
                        return "itgenoey055";

                    case "AADB2C90086":
                        return "itgenoey056";

                    case "AADB2C90087":
                        return "itgenoey057";

                    case "AADB2C90088":
                        return "itgenoey058";

                    case "AADB2C90091":
                        return "itgenoey059";

                    case "AADB2C90092":
                        return "itgenoey060";

                    case "AADB2C90107":
                        return "itgenoey061";

                    case "AADB2C90108":
                        return "itgenoey062";

                    case "AADB2C90110":
                        return "itgenoey063";

                    // AADB2C90111 and AADB2C90114 map to itgenoey064 and itgenoey065, both of
                    // which ResolveEmailForErrorCode accepts.
                    case "AADB2C90111":
                        return "itgenoey064";

                    case "AADB2C90114":
                        return "itgenoey065";

                    case "AADB2C90115":
                        return "itgenoey066";

                    case "AADB2C90117":
                        return "itgenoey067";

                    // AADB2C90118 maps to itgenoey068, and AADB2C90128 below maps to itgenoey071;
                    // both are on the ignorable list.
                    case "AADB2C90118":
                        return "itgenoey068";

                    case "AADB2C90120":
                        return "itgenoey069";

                    case "AADB2C90122":
                        return "itgenoey070";

                    case "AADB2C90128":
                        return "itgenoey071";

                    case "AADB2C90129":
                        return "itgenoey072";

                    case "AADB2C90145":
                        return "itgenoey073";

                    case "AADB2C90146":
                        return "itgenoey074";

                    case "AADB2C90149":
                        return "itgenoey075";

                    // AADB2C90151 maps to itgenoey076, and AADB2C90157 below maps to itgenoey081;
                    // ResolveEmailForErrorCode returns the email address for both.
                    case "AADB2C90151":
                        return "itgenoey076";

                    case "AADB2C90152":
                        return "itgenoey077";

                    case "AADB2C90154":
                        return "itgenoey078";

                    case "AADB2C90155":
                        return "itgenoey079";

                    case "AADB2C90156":
                        return "itgenoey080";

                    case "AADB2C90157":
                        return "itgenoey081";

                    case "AADB2C90158":
                        return "itgenoey082";

                    case "AADB2C90159":
                        return "itgenoey083";

                    case "AADB2C90161":
                        return "itgenoey084";

                    case "AADB2C90165":
                        return "itgenoey085";

                    case "AADB2C90168":
                        return "itgenoey086";

                    case "AADB2C90178":
                        return "itgenoey087";

                    case "AADB2C90182":
                        return "itgenoey088";

                    case "AADB2C90183":
                        return "itgenoey089";

                    case "AADB2C90184":
                        return "itgenoey090";

                    case "AADB2C90188":
                        return "itgenoey091";

                    case "AADB2C90194":
                        return "itgenoey092";

                    case "AADB2C90205":
                        return "itgenoey093";

                    case "AADB2C90206":
                        return "itgenoey094";

                    case "AADB2C90208":
                        return "itgenoey095";

                    case "AADB2C90209":
                        return "itgenoey096";

                    case "AADB2C90210":
                        return "itgenoey097";

                    case "AADB2C90211":
                        return "itgenoey098";

                    case "AADB2C90212":
                        return "itgenoey099";

                    case "AADB2C90220":
                        return "itgenoey100";

                    case "AADB2C90223":
                        return "itgenoey101";

                    case "AADB2C90224":
                        return "itgenoey102";

                    case "AADB2C90225":
                        return "itgenoey103";

                    case "AADB2C90226":
                        return "itgenoey104";

                    case "AADB2C90232":
                        return "itgenoey105";

                    case "AADB2C90233":
                        return "itgenoey106";

                    case "AADB2C90235":
                        return "itgenoey107";

                    case "AADB2C90237":
                        return "itgenoey108";

                    case "AADB2C90238":
                        return "itgenoey109";

                    case "AADB2C90239":
                        return "itgenoey110";

                    case "AADB2C90240":
                        return "itgenoey111";

                    // AADB2C90242 returns itgenoey048 even though its neighbours return
                    // itgenoey111 and itgenoey112, so its code lies outside the run around it.
                    case "AADB2C90242":
                        return "itgenoey048";

                    case "AADB2C90243":
                        return "itgenoey112";

                    case "AADB2C90244":
                        return "itgenoey113";

                    case "AADB2C90248":
                        return "itgenoey114";

                    case "AADB2C90250":
                        return "itgenoey115";

                    case "AADB2C90255":
                        return "itgenoey116";

                    case "AADB2C90261":
                        return "itgenoey117";

                    case "AADB2C90272":
                        return "itgenoey118";

                    case "AADB2C90273":
                        return "itgenoey119";

                    case "AADB2C90274":
                        return "itgenoey120";

                    case "AADB2C90276":
                        return "itgenoey121";

                    case "AADB2C90277":
                        return "itgenoey122";

                    case "AADB2C90279":
                        return "itgenoey123";

                    case "AADB2C90284":
                        return "itgenoey124";

                    case "AADB2C90285":
                        return "itgenoey125";

                    // The two entries are listed in reverse order: AADB2C90288 maps to itgenoey126
                    // and AADB2C90287 maps to itgenoey127. Order does not matter in a switch, so
                    // each pairing stands on its own.
                    case "AADB2C90288":
                        return "itgenoey126";

                    case "AADB2C90287":
                        return "itgenoey127";

                    case "AADB2C90289":
                        return "itgenoey128";

                    // AADB2C90296 maps to itgenoey130; itgenoey129 is returned by no case in this
                    // switch.
                    case "AADB2C90296":
                        return "itgenoey130";

                    // From here on, most entries are 99xxx codes with their own internal codes.
                    // itgenoey134 is returned by no case.
                    case "AADB2C99005":
                        return "itgenoey131";

                    case "AADB2C99006":
                        return "itgenoey132";

                    case "AADB2C99011":
                        return "itgenoey133";

                    case "AADB2C99013":
                        return "itgenoey135";

                    case "AADB2C99015":
                        return "itgenoey136";

                    // AADB2C99002 maps to itgenoey137, which ResolveEmailForErrorCode treats as
                    // ignorable.
                    case "AADB2C99002":
                        return "itgenoey137";

                    case "AADB2C99027":
                        return "itgenoey138";

                    // AADB2C90229 is placed after the 99xxx entries and maps to itgenoey139.
                    case "AADB2C90229":
                        return "itgenoey139";

                    // This branch handles a 400 status whose error code is absent from the table,
                    // including a null code.
                    default:
                        // The warning carries its own code, itgenoey140, and is separate from the
                        // code that is returned. The interpolated text shows ErrorCode as empty
                        // quotes when it is null.
                        TraceUnexpectedErrorCode(
                            owner, 
                            executionOptions,
                            $"Unknown Azure B2C error code '{ErrorCode}'.",
                            "itgenoey140"
                        );

                        // itgenoey002 is the general result for an unrecognised B2C error under
                        // status 400.
                        return "itgenoey002";
                }
            }
            else if (Status == "200")
            {
                // A "200" status still reaches this method when it is called on a response, so it
                // is traced as a warning with the distinct code itgenoey141.
                TraceUnexpectedErrorCode(
                    owner, 
                    executionOptions,
                    $"Unknown Azure B2C error code '{ErrorCode}'.",
                    "itgenoey141"
                );            

                // itgenoey004 is the result for any "200" response, whatever ErrorCode holds.
                return "itgenoey004";
            }

            // This handles every status other than "400" or "200", including null. The message
            // also shows the status so the trace records which one arrived.
            TraceUnexpectedErrorCode(
                owner, 
                executionOptions,
                $"Unknown Azure B2C error code '{ErrorCode}' on status {Status}.",
                "itgenoey142"
            );            

            // itgenoey003 is the fallback for an unexpected status; together with itgenoey002 and
            // itgenoey004 it means GetMessageCode never returns null.
            return "itgenoey003";        
        }

        /// <summary>
        /// Trace an error code that could not be mapped.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="message">Message to trace.</param>
        /// <param name="messageCode">Code of the message to trace.</param>
        private void TraceUnexpectedErrorCode(
            GlobalState          owner,
            ExecutionOptions     executionOptions,
            string               message,
            string               messageCode
            )
        {
            // The trace is written at Warning level under LoggingTags.OneExactIdentityTags, and
            // the raw ErrorCode is passed as a separate argument next to the message code. Every
            // other optional argument is left null or false.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                message,
                messageCode,
                LoggingLevel.Warning,
                null,
                ErrorCode,
                null,
                null,
                LoggingTags.OneExactIdentityTags,
                null, null, null, null, null,
                null, null, null, null, null, null, null, null, null, null,
                null, null, null,
                null,
                null,
                false,
                null,
                null
            );
        }

        /// <summary>
        /// OEI API response to text.
        /// </summary>
        public string GetLabel(
            GlobalState          owner,
            ExecutionOptions     executionOptions
            )
        {
           // The initial capacity of 128 is only a sizing hint; the builder grows when the error
           // text is longer.
           var apiResponseErrorLabelBuilder = new StringBuilder(128);

           // Appending a null string adds nothing, so a missing ErrorCode, MessageText or Status
           // leaves a gap instead of throwing. For ErrorCode "AADB2C90053", message "x" and status
           // "400", the label is "AADB2C90053: x (400, itgenoey005)".
           apiResponseErrorLabelBuilder.Append(ErrorCode);
           apiResponseErrorLabelBuilder.Append(": ");
           apiResponseErrorLabelBuilder.Append(MessageText);
           apiResponseErrorLabelBuilder.Append(" (");
           apiResponseErrorLabelBuilder.Append(Status);
           apiResponseErrorLabelBuilder.Append(", ");

           // Building a label goes through GetMessageCode, so labelling an unmapped or unexpected
           // response also writes a trace warning.
           apiResponseErrorLabelBuilder.Append(GetMessageCode(owner, executionOptions));

           apiResponseErrorLabelBuilder.Append(")");

           // The label is built fresh on each call and is not cached on the instance.
           return apiResponseErrorLabelBuilder.ToString();
        }
        
        /// <summary>
        /// Determine whether the error may be ignored for the email address used.
        /// </summary>
        /// <param name="owner">Global state.</param>
        /// <param name="executionOptions">Execution environment.</param>
        /// <param name="emailAddress">Email address used.</param>
        /// <returns>Email address if the error should be ignored, otherwise null.</returns>
        internal string ResolveEmailForErrorCode(
            GlobalState          owner,
            ExecutionOptions     executionOptions,
            string               emailAddress
            )
        {
            // The decision rests on the internal message code, not on the raw B2C code. For
            // example, status "400" with AADB2C90114 gives itgenoey065, which matches below.
            // Because this calls GetMessageCode, an unmapped code is traced once more here.
            switch (GetMessageCode(owner, executionOptions))
            {
                // Each listed code belongs to a 400 response; the fallback codes itgenoey002,
                // itgenoey003 and itgenoey004 never match.
                case "itgenoey005":
                case "itgenoey065":
                case "itgenoey007":
                case "itgenoey137":
                case "itgenoey039":
                case "itgenoey040":
                case "itgenoey064":
                case "itgenoey068":
                case "itgenoey071":
                case "itgenoey081":
                case "itgenoey076":
                    // The caller receives its own email address back, which marks the error as one
                    // that may be ignored for that address.
                    return emailAddress;

                default:
                    // null means the error may not be ignored. This also covers any "200" response
                    // and any unexpected status.
                    return null;
            }
        }
    }
}
