/*
 * Maps the status and error code of a 1ExactIdentity API response, both held as strings, to an
 * internal message code string. A status of "400" picks a code from a fixed table keyed by the
 * Azure AD B2C error code. If the error code isn't in that table, it logs a warning and returns a
 * fallback code. A status of "200", or any other status, skips the table, logs a warning and
 * returns one of two fixed fallback codes. Status and ErrorCode are instance members read here, so
 * they must hold the parsed response before the call. The owner state and execution options are
 * only passed on to the trace calls.
 */
namespace Draritix.Data.Providers.ExactOnline.OneExactIdentity;

using Draritix.Basics;

/// <summary>
/// 1ExactIdentity API response errors.
/// </summary>
public partial class OeiApiResponse
{
    /// <summary>
    /// Retrieves the error code for the status and results information.
    /// </summary>
    /// <param name="owner">The Global State</param>
    /// <param name="executionOptions">Execution Options passed on function call.</param>
    public string GetMessageCode(GlobalState owner, ExecutionOptions executionOptions)
    {

        // Status is compared as text, so only the exact string "400" enters the table. A variant
        // such as " 400", or a null Status, fails both checks and falls through to the last block.
        if (Status == "400")
        {

            // The string switch matches ErrorCode exactly and case-sensitively, so "aadb2c90053"
            // reaches the default branch, and a null ErrorCode matches no case and also lands in
            // default. Case order has no effect on the result, and a repeated label would not
            // compile, so each listed error code maps to exactly one message code.
            switch (ErrorCode)
            {
                // This is an exact match on the bare prefix, not a prefix test. "AADB2C90053"
                // still goes to its own case below, and only the text "AADB2C" alone yields this
                // first message code.
                case "AADB2C":
                    return "itgenoey001";

                // Example: Status "400" with ErrorCode "AADB2C90053" takes this case and returns
                // itgenoey005 without logging anything; only codes not listed in the table are
                // traced.
                case "AADB2C90053":
                    return "itgenoey005";

                case "AADB2C90075":
                    return "itgenoey006";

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

                case "AADB2C99059":
                    return "itgenoey044";

                case "AADB2C90067":
                    return "itgenoey045";

                case "AADB2C90068":
                    return "itgenoey046";

                case "AADB2C90073":
                    return "itgenoey047";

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

                case "AADB2C90111":
                    return "itgenoey064";

                case "AADB2C90114":
                    return "itgenoey065";

                case "AADB2C90115":
                    return "itgenoey066";

                case "AADB2C90117":
                    return "itgenoey067";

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

                // Message codes aren't numbered in the order of the error codes: this entry
                // returns 048 while its neighbours return 111 and 112. When you add a mapping,
                // check its message code against the existing ones instead of deriving it from its
                // position.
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

                case "AADB2C90288":
                    return "itgenoey126";

                // These two cases are listed out of numeric order, 90288 before 90287. The switch
                // matches by value, so this doesn't change any result.
                case "AADB2C90287":
                    return "itgenoey127";

                case "AADB2C90289":
                    return "itgenoey128";

                case "AADB2C90296":
                    return "itgenoey130";

                // Section 4.8 in https://learn.microsoft.com/en-us/azure/active-directory-b2c/user-flow-custom-error-pages:

                case "AADB2C99005":
                    // The cases from here on are matched exactly like those above. The list also
                    // includes AADB2C90229 at its end, so look through the whole switch before you
                    // add a code.
                    return "itgenoey131";

                case "AADB2C99006":
                    return "itgenoey132";

                case "AADB2C99011":
                    return "itgenoey133";

                case "AADB2C99013":
                    return "itgenoey135";

                case "AADB2C99015":
                    return "itgenoey136";

                case "AADB2C99002":
                    return "itgenoey137";

                case "AADB2C99027":
                    return "itgenoey138";

                case "AADB2C90229":
                    return "itgenoey139";

                // Every 400 response whose code has no case ends up here, including a null or
                // differently cased code. The warning carries the raw code both in the message
                // text and as parameter1, so unlisted codes can be collected from the logs.
                default:
                    // The trace identifier given here differs from the ones used by the other two
                    // warnings in this method, so a log entry shows which branch produced it.
                    DraritixTrace.WriteLine(
                        owner
                        , executionOptions
                        , $"Unknown Azure B2C error code '{ErrorCode}'."
                        , "itgenoey140"
                        , LoggingLevel.Warning
                        , parameter1: ErrorCode
                        , tags: LoggingTags.OneExactIdentityTags
                    );
                    // The caller still gets a message code, the general one for an unlisted 400
                    // error, rather than a failure. Error codes the table doesn't know yet fall
                    // back to this code until a case is added for them.
                    return "itgenoey002";
            }
        }

        // This check is reached only when Status isn't "400", because every path inside that block
        // returns. A "200" status is handled as unexpected here, and the error code isn't looked
        // up at all, whatever it holds.
        if (Status == "200")
        {
            {
                // The warning text says the error code is unknown even though no lookup was made.
                // If ErrorCode is null, the interpolation shows it as an empty string inside the
                // quotes.
                DraritixTrace.WriteLine(
                    owner
                    , executionOptions
                    , $"Unknown Azure B2C error code '{ErrorCode}'."
                    , "itgenoey141"
                    , LoggingLevel.Warning
                    , parameter1: ErrorCode
                    , tags: LoggingTags.OneExactIdentityTags
                );
                // Example: Status "200" with ErrorCode "AADB2C90053" returns this code, not the
                // itgenoey005 that the table would give for the same code under status "400".
                return "itgenoey004";
            }
        }

        {
            // This is the catch-all for every other status, including null, empty and other values
            // such as "401" or "500". Unlike the other two warnings, its text also includes the
            // status, so the value that wasn't handled can be read from the log.
            DraritixTrace.WriteLine(
                owner
                , executionOptions
                , $"Unknown Azure B2C error code '{ErrorCode}' on status {Status}."
                , "itgenoey142"
                , LoggingLevel.Warning
                , parameter1: ErrorCode
                , tags: LoggingTags.OneExactIdentityTags
            );
            // Together with the two branches above, this return means every status, listed or not,
            // yields a message code and at most one logged warning.
            return "itgenoey003";
        }
    }
}
