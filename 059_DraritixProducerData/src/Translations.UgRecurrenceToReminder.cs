/*
 * Exposes read-only string properties on Translations, each returning translated text for a fixed
 * entry. Every getter here follows the same path: it passes its own constant integer to
 * EmbeddedStringReader.ReadString, hands that result to the inherited GetTranslation, and returns
 * GetTranslation's result unchanged. None of these getters holds state, caches a result or checks
 * what it returns, so each read repeats both calls. Any null, empty or failing result comes
 * straight from those two methods. No property depends on another, so they can be read in any
 * order and from any Translations instance.
 */
namespace Draritix.Producer.Data
{
    using Accessors;
    using Draritix.Data;

    /// <summary>
    /// Translated texts.
    /// </summary>
    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// Get-only and instance-level: reading it needs a Translations object because
        /// GetTranslation is called through this, while EmbeddedStringReader.ReadString is called
        /// statically with a constant argument.
        /// </summary>
        public string fenladex_ug_recurrencedialog_optnolimit_text
        {
            get
            {
                // Worked trace: reading fenladex_ug_recurrencedialog_optnolimit_text calls
                // ReadString(458616), passes that value to GetTranslation, and returns its answer.
                // Nothing is stored, so a second read makes both calls again.
                return this.GetTranslation(EmbeddedStringReader.ReadString(458616));
            }
        }

        /// <summary>
        /// The only difference between this getter and the one above is the integer handed to
        /// ReadString. The call shape is the same for every property in this file.
        /// </summary>
        public string fenladex_ug_recurrencedialog_optweekly_text
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(458711));
            }
        }

        /// <summary>
        /// No try/catch surrounds either call, so an exception from ReadString or GetTranslation
        /// reaches whoever reads this property.
        /// </summary>
        public string fenladex_ug_recurrencedialog_optyearly_text
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(458804));
            }
        }

        /// <summary>
        /// The four pattern_*_accessibledescription properties each pass a distinct integer.
        /// Swapping one for another compiles cleanly, because all return string, but yields the
        /// text tied to the other integer.
        /// </summary>
        public string fenladex_ug_recurrencedialog_pattern_daily_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(458897));
            }
        }

        public string fenladex_ug_recurrencedialog_pattern_monthly_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459033));
            }
        }

        public string fenladex_ug_recurrencedialog_pattern_weekly_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459173));
            }
        }

        public string fenladex_ug_recurrencedialog_pattern_yearly_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459311));
            }
        }

        /// <summary>
        /// Returns only text. The getter shows no message box and has no side effect beyond the two
        /// calls it makes.
        /// </summary>
        public string fenladex_ug_recurrencedialog_prompt_messagebox_caption
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459449));
            }
        }

        /// <summary>
        /// Any decision about removing anything rests with the caller. This getter only fetches the
        /// string through ReadString(459564) and GetTranslation.
        /// </summary>
        public string fenladex_ug_recurrencedialog_prompt_oktoremovevariances
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459564));
            }
        }

        /// <summary>
        /// The range_* accessibledescription properties form a set of four with ascending integers
        /// 459681, 459841, 459981 and 460113. Each resolves independently of the others.
        /// </summary>
        public string fenladex_ug_recurrencedialog_range_endafteroccurrences_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459681));
            }
        }

        public string fenladex_ug_recurrencedialog_range_endbydate_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459841));
            }
        }

        public string fenladex_ug_recurrencedialog_range_noend_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(459981));
            }
        }

        public string fenladex_ug_recurrencedialog_range_start_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460113));
            }
        }

        /// <summary>
        /// Like every getter here, the result is not validated. If GetTranslation returns null or
        /// an empty string, that value is what the caller receives.
        /// </summary>
        public string fenladex_ug_recurrencedialog_removerecurrence_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460245));
            }
        }

        /// <summary>
        /// The size_* properties return string like the rest. Any parsing or interpretation of the
        /// returned text happens in the caller, since this getter performs none.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_duration
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460387));
            }
        }

        /// <summary>
        /// size_endafter and size_endby are separate properties with separate integers (460478 and
        /// 460569). Reading one never triggers a read of the other.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_endafter
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460478));
            }
        }

        public string fenladex_ug_recurrencedialog_size_endby
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460569));
            }
        }

        public string fenladex_ug_recurrencedialog_size_endtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460654));
            }
        }

        /// <summary>
        /// The monthcalc* and monthexp* properties are seven independent getters. None caches, so
        /// reading all seven makes fourteen calls, one ReadString and one GetTranslation each.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_monthcalcdayofweek
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460743));
            }
        }

        public string fenladex_ug_recurrencedialog_size_monthcalcinterval
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460854));
            }
        }

        public string fenladex_ug_recurrencedialog_size_monthcalcoption
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(460963));
            }
        }

        public string fenladex_ug_recurrencedialog_size_monthcalcqualifier
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461068));
            }
        }

        public string fenladex_ug_recurrencedialog_size_monthexpday
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461179));
            }
        }

        public string fenladex_ug_recurrencedialog_size_monthexpinterval
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461276));
            }
        }

        public string fenladex_ug_recurrencedialog_size_monthexpoption
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461383));
            }
        }

        /// <summary>
        /// The three size_opt* properties pair with the size_endafter, size_endby and similar
        /// properties only by name. The code links none of them.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_optendafter
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461486));
            }
        }

        public string fenladex_ug_recurrencedialog_size_optendby
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461583));
            }
        }

        public string fenladex_ug_recurrencedialog_size_optnoend
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461674));
            }
        }

        public string fenladex_ug_recurrencedialog_size_rangestart
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461765));
            }
        }

        public string fenladex_ug_recurrencedialog_size_starttime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461860));
            }
        }

        /// <summary>
        /// The yearcalc* and yearexp* size properties follow the same pattern: constant integer,
        /// ReadString, GetTranslation, return.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_yearcalcdayofweek
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(461953));
            }
        }

        public string fenladex_ug_recurrencedialog_size_yearcalcmonthofyear
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462062));
            }
        }

        public string fenladex_ug_recurrencedialog_size_yearcalcoption
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462175));
            }
        }

        public string fenladex_ug_recurrencedialog_size_yearcalcqualifier
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462278));
            }
        }

        public string fenladex_ug_recurrencedialog_size_yearexpdayofmonth
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462387));
            }
        }

        public string fenladex_ug_recurrencedialog_size_yearexpmonth
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462496));
            }
        }

        public string fenladex_ug_recurrencedialog_size_yearexpoption
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462595));
            }
        }

        /// <summary>
        /// Trace: ReadString(462696) is read and passed to GetTranslation, and the translated value
        /// is returned as the title text.
        /// </summary>
        public string fenladex_ug_recurrencedialog_title
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462696));
            }
        }

        /// <summary>
        /// Separate from fenladex_ug_recurrencedialog_title above: it passes 462771 instead of
        /// 462696, so the two can resolve to different text.
        /// </summary>
        public string fenladex_ug_recurrencedialog_title_daterecurrence
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462771));
            }
        }

        /// <summary>
        /// Supplies text only. The getter inspects no appointment or time value; the three
        /// validateappointmentrecurrence_message_* properties and the _title property each just
        /// resolve their own integer.
        /// </summary>
        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_message_invalidtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(462876));
            }
        }

        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_message_logicaldayduration
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463040));
            }
        }

        /// <summary>
        /// Named like the logicaldayduration entry above but passes 463218 rather than 463040, so
        /// the two are never interchangeable through this class.
        /// </summary>
        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_message_logicaldayoffset
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463218));
            }
        }

        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_title
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463392));
            }
        }

        /// <summary>
        /// Distinct from prompt_messagebox_caption (459449). Each caption property has its own
        /// integer and is resolved on its own.
        /// </summary>
        public string fenladex_ug_recurrencedialog_warning_messagebox_caption
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463528));
            }
        }

        /// <summary>
        /// The weekly_interval property pair splits into accessibledescription (463645) and
        /// accessiblename (463785). Each is fetched independently when read.
        /// </summary>
        public string fenladex_ug_recurrencedialog_weekly_interval_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463645));
            }
        }

        public string fenladex_ug_recurrencedialog_weekly_interval_accessiblename
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463785));
            }
        }

        /// <summary>
        /// The yearly dayofmonth and explicit properties come as
        /// accessibledescription/accessiblename pairs. All four use distinct integers between
        /// 463910 and 464324.
        /// </summary>
        public string fenladex_ug_recurrencedialog_yearly_dayofmonth_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(463910));
            }
        }

        public string fenladex_ug_recurrencedialog_yearly_dayofmonth_accessiblename
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464054));
            }
        }

        public string fenladex_ug_recurrencedialog_yearly_explicit_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464184));
            }
        }

        public string fenladex_ug_recurrencedialog_yearly_explicit_accessiblename
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464324));
            }
        }

        /// <summary>
        /// The recurrenceedittypedialog_* properties start here. They use the same two-call pattern
        /// with integers continuing upward from the recurrencedialog group.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_cmdcancel_text
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464449));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_cmdok_text
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464558));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_deletedescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464659));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_deletetitle
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464774));
            }
        }

        /// <summary>
        /// Although the name mentions an exception, this getter throws nothing itself. It returns
        /// text, and only ReadString or GetTranslation can raise an error.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_exception_invalidappointment
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(464877));
            }
        }

        /// <summary>
        /// opendescription and deletedescription (464659) are parallel properties. Picking the
        /// right one for the situation is up to the caller, since nothing here selects between
        /// them.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_opendescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465015));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_opentitle
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465126));
            }
        }

        /// <summary>
        /// The four opt* variants are separate getters, split by occurrence/series and
        /// opentext/deletetext. Each passes its own integer, so all four can return different text.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_optoccurrence_deletetext
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465225));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_optoccurrence_opentext
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465355));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_optseries_deletetext
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465480));
            }
        }

        public string fenladex_ug_recurrenceedittypedialog_optseries_opentext
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465601));
            }
        }

        /// <summary>
        /// Texts in the fenladex_ug_recurrence_ group are likely fragments or patterns assembled by
        /// the caller into a recurrence summary. Anything the caller fills in depends on the
        /// translated string, which this class returns unchanged.
        /// </summary>
        public string fenladex_ug_recurrence_every_day
        {
            // Trace: ReadString(465718) feeds GetTranslation, and its result comes back as-is. The
            // getter neither fills in nor formats anything in the string.
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465718));
            }
        }

        /// <summary>
        /// Like its neighbours, the result is returned without checks for placeholders or length.
        /// Any composition with other properties happens outside this getter.
        /// </summary>
        public string fenladex_ug_recurrence_every_quantifier
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465789));
            }
        }

        public string fenladex_ug_recurrence_every_weekday
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465874));
            }
        }

        /// <summary>
        /// Each base property and its _withtime counterpart are separate getters (465953 and 466042
        /// here). No property in this file calls another or combines their results.
        /// </summary>
        public string fenladex_ug_recurrence_monthly_calculated
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(465953));
            }
        }

        public string fenladex_ug_recurrence_monthly_calculated_withtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466042));
            }
        }

        /// <summary>
        /// Resolved independently of the monthly_calculated properties above. A caller that needs
        /// both reads each property, which runs its own pair of calls.
        /// </summary>
        public string fenladex_ug_recurrence_monthly_explicit
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466149));
            }
        }

        public string fenladex_ug_recurrence_monthly_explicit_withtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466234));
            }
        }

        /// <summary>
        /// The time_at, time_from_for and time_from_to properties resolve separately through
        /// integers 466337, 466404 and 466483.
        /// </summary>
        public string fenladex_ug_recurrence_time_at
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466337));
            }
        }

        public string fenladex_ug_recurrence_time_from_for
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466404));
            }
        }

        public string fenladex_ug_recurrence_time_from_to
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466483));
            }
        }

        /// <summary>
        /// weekday and weekend_day are two independent getters. Nothing here decides which applies
        /// to a given day; the caller chooses which property to read.
        /// </summary>
        public string fenladex_ug_recurrence_weekday
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466560));
            }
        }

        public string fenladex_ug_recurrence_weekend_day
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466627));
            }
        }

        /// <summary>
        /// The weekly_* properties come in n_weeks, one_week and daylist/withtime variants. None
        /// takes a number of weeks as input, so picking the variant is the caller's job.
        /// </summary>
        public string fenladex_ug_recurrence_weekly_n_weeks
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466702));
            }
        }

        public string fenladex_ug_recurrence_weekly_n_weeks_withtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466783));
            }
        }

        public string fenladex_ug_recurrence_weekly_one_week
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466882));
            }
        }

        /// <summary>
        /// The _daylist suffix marks a separate property with its own integer (466965). It shares
        /// no result with fenladex_ug_recurrence_weekly_one_week.
        /// </summary>
        public string fenladex_ug_recurrence_weekly_one_week_daylist
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(466965));
            }
        }

        public string fenladex_ug_recurrence_weekly_one_week_withtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467064));
            }
        }

        /// <summary>
        /// The yearly calculated/explicit properties mirror the monthly set: four independent
        /// getters, each with and without the _withtime suffix.
        /// </summary>
        public string fenladex_ug_recurrence_yearly_calculated
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467165));
            }
        }

        public string fenladex_ug_recurrence_yearly_calculated_withtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467252));
            }
        }

        public string fenladex_ug_recurrence_yearly_explicit
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467357));
            }
        }

        public string fenladex_ug_recurrence_yearly_explicit_withtime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467440));
            }
        }

        /// <summary>
        /// Uses the same pattern as everything else: ReadString(467541), then GetTranslation, then
        /// return. It reports nothing and undoes nothing.
        /// </summary>
        public string fenladex_ug_redo_error
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467541));
            }
        }

        public string fenladex_ug_reinitializecollectiondescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467592));
            }
        }

        /// <summary>
        /// The detailed variant passes 467689 instead of 467592, so reading
        /// fenladex_ug_reinitializecollectiondescription never returns this text unless
        /// GetTranslation maps both the same way.
        /// </summary>
        public string fenladex_ug_reinitializecollectiondescriptiondetailed
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467689));
            }
        }

        /// <summary>
        /// Supplies text only. No snooze behaviour lives in this getter.
        /// </summary>
        public string fenladex_ug_reminderclicksnooze
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467802));
            }
        }

        /// <summary>
        /// Returned as string like all others. Converting it to any size value is left to the
        /// caller and is not checked here.
        /// </summary>
        public string fenladex_ug_reminderdialogdismissallbuttonsize
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467871));
            }
        }

        public string fenladex_ug_reminderdialogdismissbuttonsize
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(467970));
            }
        }

        /// <summary>
        /// The reminderdialogitem* properties cover zero, one and multiple forms, each with before
        /// and overdue variants. No property here accepts a count or a time span, so the caller
        /// must pick the form that matches its value.
        /// </summary>
        public string fenladex_ug_reminderdialogitemmultipledaysbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468063));
            }
        }

        public string fenladex_ug_reminderdialogitemmultipledaysoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468166));
            }
        }

        public string fenladex_ug_reminderdialogitemmultiplehoursbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468271));
            }
        }

        public string fenladex_ug_reminderdialogitemmultiplehoursoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468376));
            }
        }

        public string fenladex_ug_reminderdialogitemmultipleminutesbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468483));
            }
        }

        public string fenladex_ug_reminderdialogitemmultipleminutesoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468592));
            }
        }

        public string fenladex_ug_reminderdialogitemmultiplemonthsbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468703));
            }
        }

        public string fenladex_ug_reminderdialogitemmultiplemonthsoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468810));
            }
        }

        public string fenladex_ug_reminderdialogitemmultipleweeksbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(468919));
            }
        }

        public string fenladex_ug_reminderdialogitemmultipleweeksoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469024));
            }
        }

        /// <summary>
        /// The one* forms exist for hours, minutes, months and weeks. The mirrored before/overdue
        /// pair uses 469131 and 469224 here.
        /// </summary>
        public string fenladex_ug_reminderdialogitemonehourbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469131));
            }
        }

        public string fenladex_ug_reminderdialogitemonehouroverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469224));
            }
        }

        public string fenladex_ug_reminderdialogitemoneminutebefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469319));
            }
        }

        public string fenladex_ug_reminderdialogitemoneminuteoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469416));
            }
        }

        public string fenladex_ug_reminderdialogitemonemonthbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469515));
            }
        }

        public string fenladex_ug_reminderdialogitemonemonthoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469610));
            }
        }

        public string fenladex_ug_reminderdialogitemoneweekbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469707));
            }
        }

        public string fenladex_ug_reminderdialogitemoneweekoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469800));
            }
        }

        /// <summary>
        /// The zero* forms are their own properties rather than a special case of the multiple*
        /// ones. A caller with a count of 0 must read these explicitly if it wants this text.
        /// </summary>
        public string fenladex_ug_reminderdialogitemzerodaysbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469895));
            }
        }

        public string fenladex_ug_reminderdialogitemzerodaysoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(469990));
            }
        }

        public string fenladex_ug_reminderdialogitemzerohoursbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470087));
            }
        }

        public string fenladex_ug_reminderdialogitemzerohoursoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470184));
            }
        }

        public string fenladex_ug_reminderdialogitemzerominutesbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470283));
            }
        }

        public string fenladex_ug_reminderdialogitemzerominutesoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470384));
            }
        }

        public string fenladex_ug_reminderdialogitemzeromonthsbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470487));
            }
        }

        public string fenladex_ug_reminderdialogitemzeromonthsoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470586));
            }
        }

        public string fenladex_ug_reminderdialogitemzeroweeksbefore
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470687));
            }
        }

        public string fenladex_ug_reminderdialogitemzeroweeksoverdue
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470784));
            }
        }

        /// <summary>
        /// Independent of the reminder dialog title properties further down. Each resolves only
        /// through its own integer.
        /// </summary>
        public string fenladex_ug_reminderdialogmessagetitle
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470883));
            }
        }

        /// <summary>
        /// The multipleitemsselected* and singleitemselected* sets (location, starttime, subject)
        /// give six independent getters. Choosing single or multiple is up to the caller.
        /// </summary>
        public string fenladex_ug_reminderdialogmultipleitemsselectedlocation
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(470966));
            }
        }

        public string fenladex_ug_reminderdialogmultipleitemsselectedstarttime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471083));
            }
        }

        public string fenladex_ug_reminderdialogmultipleitemsselectedsubject
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471202));
            }
        }

        public string fenladex_ug_reminderdialogopenitembuttonsize
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471317));
            }
        }

        public string fenladex_ug_reminderdialogsingleitemselectedlocation
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471412));
            }
        }

        public string fenladex_ug_reminderdialogsingleitemselectedstarttime
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471523));
            }
        }

        public string fenladex_ug_reminderdialogsingleitemselectedsubject
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471636));
            }
        }

        /// <summary>
        /// Returns text only and validates no snooze time itself. It reaches its result through
        /// ReadString(471745) and GetTranslation.
        /// </summary>
        public string fenladex_ug_reminderdialogsnoozetimeinvalid
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471745));
            }
        }

        /// <summary>
        /// Distinct from reminderdialogtitlesinglereminder (471941). No property here picks a title
        /// based on how many reminders there are.
        /// </summary>
        public string fenladex_ug_reminderdialogtitlemultiplereminders
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471838));
            }
        }

        public string fenladex_ug_reminderdialogtitlesinglereminder
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(471941));
            }
        }

        /// <summary>
        /// Plain text and accessible description are separate properties (472038 and 472099). Each
        /// one reads and translates on every access.
        /// </summary>
        public string fenladex_ug_reminderdismiss
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(472038));
            }
        }

        public string fenladex_ug_reminderdismiss_accessibledescription
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(472099));
            }
        }

        /// <summary>
        /// The last getter in the class, using the same steps: ReadString(472204), pass the result
        /// to GetTranslation, return it unchanged, with no caching and no exception handling.
        /// </summary>
        public string fenladex_ug_reminderdismissall
        {
            get
            {
                return this.GetTranslation(EmbeddedStringReader.ReadString(472204));
            }
        }
    }
}
