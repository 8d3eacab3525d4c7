/*
 * Picks a translated message describing the current license state for display. A single static
 * method walks a decision tree. It checks whether a license code came from context, whether
 * acceptance was recorded, whether the license manager reports an evaluation license, and what the
 * earliest expiry date is. Each branch returns one string from the current translations, some
 * formatted with a date or a day count. Exceptions go to the shared error handler and become a
 * fallback message, so callers receive text instead of an exception.
 */
using System;
using System.Data.Common;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;

using Draritix.Producer.Data;

namespace Draritix.Producer.Data;

/// <summary>
/// About license and processing hours.
/// </summary>
public static class LicenseUtility
{
    /// <summary>
    /// Textual explanation of the applicable license.
    /// </summary>
    /// 
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Options for statement execution.</param>
    /// <param name="licenseContractCodeContext">License code from context.</param>
    /// 
    /// <returns>Textual explanation of the applicable license.</returns>
    public static string GetLicenseStatusText(GlobalState owner, ExecutionOptions executionOptions, string licenseContractCodeContext, DateTime? dateTimeLicenseAcceptedUtc)
    {
        // Every branch assigns and returns at once; only the catch block reaches the final return.
        string result;

        try
        {
            // A non-empty code means a license is configured; otherwise the branches at the bottom
            // explain what is still missing.
            if (!string.IsNullOrEmpty(licenseContractCodeContext))
            {
                // A code is present but acceptance has no timestamp, so asking for acceptance
                // takes priority over any expiry information.
                if (!dateTimeLicenseAcceptedUtc.HasValue)
                {
                    result = DataContext.Current.Translations.fenladex_accept_license_dot;
                    
                    return result;
                }

                // A null expiry means no end date; both the evaluation and regular branches treat
                // it as perpetual.
                DateTime? dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc = DraritixLicenseManager.CurrentEarliestExpiryDateTimeUtc;

                if (DraritixLicenseManager.GetCurrentIsEvaluationLicense(owner, executionOptions))
                {
                    if (dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc.HasValue)
                    {
                        // Expiry before today's midnight means it expired on an earlier day, so
                        // the message shows that date as day-month-year.
                        if (dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc < DateTime.Today)
                        {
                            result = StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_trial_license_code_expired_date_par1
                                , dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc.Value
                                                                                         .ToString(
                                                                                              "dd'-'MM'-'yyyy"))
                                ;

                            return result;
                        }

                        // Reaching here means expiry is today or later. If it is already past the
                        // current UTC time, the license lapsed earlier today.
                        if (dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc < DateTime.UtcNow)
                        {
                            result = DataContext.Current.Translations.fenladex_trial_license_code_has_expired_today;

                            return result;
                        }

                        // TimeSpan.Days truncates. For example, an expiry 3 days and 5 hours after
                        // today's midnight yields 3, and an expiry later today yields 0.
                        long remainingDays = (dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc.Value - DateTime.Today).Days;

                        // Zero and one get dedicated wordings; any other count uses the formatted
                        // text below.
                        if (remainingDays == 0)
                        {
                            result = DataContext.Current.Translations.fenladex_trial_license_code_expires_today;

                            return result;
                        }

                        if (remainingDays == 1)
                        {
                            result = DataContext.Current.Translations.fenladex_trial_license_code_expires_tomorrow;

                            return result;
                        }

                        {
                            result = StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_trial_license_code_expires_days_par1
                                , remainingDays);

                            return result;
                        }
                    }
                    else
                    {
                        // An evaluation license with no expiry date is reported as valid without
                        // end.
                        result = DataContext.Current.Translations.fenladex_trial_license_code_is_perpetual_valid;

                        return result;
                    }
                }


                // Regular (non-evaluation) licenses use the same day arithmetic but different
                // wordings. There is no separate expired check here.
                if (dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc.HasValue)
                {
                    long remainingDays = (dateTimeEarliestGlobalLicenseCodeForVersionValidTillUtc.Value - DateTime.Today).Days;

                    // The manager's expiring-soon flag decides between a countdown-style warning
                    // and a neutral "valid until" style message.
                    if (DraritixLicenseManager.IsCurrentLicenseExpiringSoon)
                    {
                        if (remainingDays == 0)
                        {
                            result = DataContext.Current.Translations.fenladex_agreement_expires_today;

                            return result;
                        }

                        if (remainingDays == 1)
                        {
                            result = DataContext.Current.Translations.fenladex_agreement_expires_tomorrow;

                            return result;
                        }

                        {
                            result = StringifyFormat.FormatSafe(
                                DataContext.Current.Translations.fenladex_agreement_expires_days_par1
                                , remainingDays);

                            return result;
                        }
                    }

                    {
                        // Not expiring soon but still dated: the day count is passed to a
                        // not-perpetual message.
                        result = StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_agreement_is_not_perpetual_valid_par1
                            , remainingDays);

                        return result;
                    }
                }

                {
                    // Regular license with no expiry date.
                    result = DataContext.Current.Translations.fenladex_agreement_is_perpetual_valid;

                    return result;
                }
            }


            // No license code in context. The wording depends on whether acceptance has been
            // recorded, which tells the user which steps remain.
            if (!dateTimeLicenseAcceptedUtc.HasValue)
            {
                result = DataContext.Current.Translations.fenladex_license_code_not_configured_and_accepted_yet;

                return result;
            }

            {
                // Acceptance recorded but no code configured.
                result = DataContext.Current.Translations.fenladex_license_code_not_configured_yet;

                return result;
            }
            
        }
        catch (Exception e)
        {
            // The exception is logged at Error level with the caller's state and options, and is
            // not rethrown, so status display never fails.
            DataContext.Current.Error.HandleUnexpectedException(
                  owner
                , executionOptions
                , null
                , e
                , false
                , null
                , true
                , null
                , LoggingLevel.Error
                , null
                , null
                , null
                , null
                , null
                , null
                );

            // The fallback text is assigned and then returned by the shared return after the
            // try/catch.
            result = DataContext.Current.Translations.fenladex_license_code_cannot_be_determined;
        }

        return result;
    }
}
