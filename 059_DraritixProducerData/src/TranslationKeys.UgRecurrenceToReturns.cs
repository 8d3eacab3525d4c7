/*
 * Provides a long run of read-only string properties on TranslationKeys, which declares that it
 * implements ITranslationKeys. Every getter has the same one-line body: it passes a fixed integer
 * literal to EmbeddedStringReader.ReadString and returns that call's result unchanged. This class
 * keeps no field, cache or other state, so each property access makes its own ReadString call, and
 * whatever ReadString returns or throws reaches the caller directly. The properties take no
 * parameters and have no setters, so there is no required call order and any getter may be read at
 * any time. The literals rise strictly from the first getter (462278) to the last (476132), so no
 * two getters pass the same value.
 */
using Draritix.Data;
using Accessors;

namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Passes 462278, the smallest literal in this run, to ReadString. Changing a literal
        /// changes which text the property returns while its name stays the same, so a name and its
        /// literal must always be edited as a pair.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_yearcalcqualifier
        {
            get { return EmbeddedStringReader.ReadString(462278); }
        }

        /// <summary>
        /// Reads with 462387, which is 109 above the previous getter's literal. The gaps between
        /// neighbouring literals are not constant, so a new literal cannot be found by adding a
        /// fixed step to the one before it.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_yearexpdayofmonth
        {
            get { return EmbeddedStringReader.ReadString(462387); }
        }

        /// <summary>
        /// Another independent read. Nothing in this class builds one property's value from
        /// another's, so a change to this literal affects only this property.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_yearexpmonth
        {
            get { return EmbeddedStringReader.ReadString(462496); }
        }

        /// <summary>
        /// Same shape as its neighbours. The value is never stored, so reading the property twice
        /// calls ReadString twice; a caller that needs the text often can keep the returned string
        /// in its own variable.
        /// </summary>
        public string fenladex_ug_recurrencedialog_size_yearexpoption
        {
            get { return EmbeddedStringReader.ReadString(462595); }
        }

        /// <summary>
        /// This property and title_daterecurrence below share a name prefix but make separate
        /// calls, with 462696 and 462771 (75 apart). Neither value is derived from or falls back to
        /// the other.
        /// </summary>
        public string fenladex_ug_recurrencedialog_title
        {
            get { return EmbeddedStringReader.ReadString(462696); }
        }

        public string fenladex_ug_recurrencedialog_title_daterecurrence
        {
            get { return EmbeddedStringReader.ReadString(462771); }
        }

        /// <summary>
        /// The three validateappointmentrecurrence message properties that start here read with
        /// 462876, 463040 and 463218. These are gaps of 164 and 178, still in rising order with the
        /// rest of the run.
        /// </summary>
        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_message_invalidtime
        {
            get { return EmbeddedStringReader.ReadString(462876); }
        }

        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_message_logicaldayduration
        {
            get { return EmbeddedStringReader.ReadString(463040); }
        }

        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_message_logicaldayoffset
        {
            get { return EmbeddedStringReader.ReadString(463218); }
        }

        /// <summary>
        /// The title that goes with the three message properties above is a separate property with
        /// its own literal, 463392. A caller that shows a message and a title together must read
        /// both.
        /// </summary>
        public string fenladex_ug_recurrencedialog_validateappointmentrecurrence_title
        {
            get { return EmbeddedStringReader.ReadString(463392); }
        }

        public string fenladex_ug_recurrencedialog_warning_messagebox_caption
        {
            get { return EmbeddedStringReader.ReadString(463528); }
        }

        /// <summary>
        /// The weekly and yearly accessiblename and accessibledescription properties that start
        /// here come in pairs with neighbouring literals. Each member of a pair is read on its own
        /// and does not depend on the other.
        /// </summary>
        public string fenladex_ug_recurrencedialog_weekly_interval_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(463645); }
        }

        public string fenladex_ug_recurrencedialog_weekly_interval_accessiblename
        {
            get { return EmbeddedStringReader.ReadString(463785); }
        }

        public string fenladex_ug_recurrencedialog_yearly_dayofmonth_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(463910); }
        }

        public string fenladex_ug_recurrencedialog_yearly_dayofmonth_accessiblename
        {
            get { return EmbeddedStringReader.ReadString(464054); }
        }

        public string fenladex_ug_recurrencedialog_yearly_explicit_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(464184); }
        }

        public string fenladex_ug_recurrencedialog_yearly_explicit_accessiblename
        {
            get { return EmbeddedStringReader.ReadString(464324); }
        }

        /// <summary>
        /// The two button-text properties, cmdcancel_text and cmdok_text, are read independently
        /// with 464449 and 464558. Swapping their literals would swap the texts the two properties
        /// return.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_cmdcancel_text
        {
            get { return EmbeddedStringReader.ReadString(464449); }
        }

        public string fenladex_ug_recurrenceedittypedialog_cmdok_text
        {
            get { return EmbeddedStringReader.ReadString(464558); }
        }

        /// <summary>
        /// Delete and open variants of the description, title and option texts that follow are all
        /// separate getters. This class holds no mode flag, so a caller picks the delete or open
        /// form by reading the property it needs.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_deletedescription
        {
            get { return EmbeddedStringReader.ReadString(464659); }
        }

        public string fenladex_ug_recurrenceedittypedialog_deletetitle
        {
            get { return EmbeddedStringReader.ReadString(464774); }
        }

        /// <summary>
        /// Like every getter here, this only returns a string and raises nothing on its own. Any
        /// exception a caller builds with the text is created outside this property.
        /// </summary>
        public string fenladex_ug_recurrenceedittypedialog_exception_invalidappointment
        {
            get { return EmbeddedStringReader.ReadString(464877); }
        }

        public string fenladex_ug_recurrenceedittypedialog_opendescription
        {
            get { return EmbeddedStringReader.ReadString(465015); }
        }

        public string fenladex_ug_recurrenceedittypedialog_opentitle
        {
            get { return EmbeddedStringReader.ReadString(465126); }
        }

        public string fenladex_ug_recurrenceedittypedialog_optoccurrence_deletetext
        {
            get { return EmbeddedStringReader.ReadString(465225); }
        }

        public string fenladex_ug_recurrenceedittypedialog_optoccurrence_opentext
        {
            get { return EmbeddedStringReader.ReadString(465355); }
        }

        public string fenladex_ug_recurrenceedittypedialog_optseries_deletetext
        {
            get { return EmbeddedStringReader.ReadString(465480); }
        }

        public string fenladex_ug_recurrenceedittypedialog_optseries_opentext
        {
            get { return EmbeddedStringReader.ReadString(465601); }
        }

        /// <summary>
        /// Starts the recurrence_ group, whose literal 465718 continues the same rising run as the
        /// dialog properties above, beginning after 465601.
        /// </summary>
        public string fenladex_ug_recurrence_every_day
        {
            get { return EmbeddedStringReader.ReadString(465718); }
        }

        /// <summary>
        /// Read with 465789. The property takes no arguments, so it returns the text as stored; any
        /// values the caller wants in the text must be added after reading it.
        /// </summary>
        public string fenladex_ug_recurrence_every_quantifier
        {
            get { return EmbeddedStringReader.ReadString(465789); }
        }

        public string fenladex_ug_recurrence_every_weekday
        {
            get { return EmbeddedStringReader.ReadString(465874); }
        }

        /// <summary>
        /// The monthly, weekly and yearly groups each come as a plain form and a _withtime form,
        /// for example 465953 and 466042 here (89 apart). This class has no logic that chooses
        /// between the two, so the caller decides which one to read.
        /// </summary>
        public string fenladex_ug_recurrence_monthly_calculated
        {
            get { return EmbeddedStringReader.ReadString(465953); }
        }

        public string fenladex_ug_recurrence_monthly_calculated_withtime
        {
            get { return EmbeddedStringReader.ReadString(466042); }
        }

        public string fenladex_ug_recurrence_monthly_explicit
        {
            get { return EmbeddedStringReader.ReadString(466149); }
        }

        public string fenladex_ug_recurrence_monthly_explicit_withtime
        {
            get { return EmbeddedStringReader.ReadString(466234); }
        }

        /// <summary>
        /// The three time_ properties (466337, 466404, 466483) are separate reads with no shared
        /// state, so the order in which a caller reads them does not matter.
        /// </summary>
        public string fenladex_ug_recurrence_time_at
        {
            get { return EmbeddedStringReader.ReadString(466337); }
        }

        public string fenladex_ug_recurrence_time_from_for
        {
            get { return EmbeddedStringReader.ReadString(466404); }
        }

        public string fenladex_ug_recurrence_time_from_to
        {
            get { return EmbeddedStringReader.ReadString(466483); }
        }

        public string fenladex_ug_recurrence_weekday
        {
            get { return EmbeddedStringReader.ReadString(466560); }
        }

        public string fenladex_ug_recurrence_weekend_day
        {
            get { return EmbeddedStringReader.ReadString(466627); }
        }

        public string fenladex_ug_recurrence_weekly_n_weeks
        {
            get { return EmbeddedStringReader.ReadString(466702); }
        }

        public string fenladex_ug_recurrence_weekly_n_weeks_withtime
        {
            get { return EmbeddedStringReader.ReadString(466783); }
        }

        /// <summary>
        /// The one_week, one_week_daylist and one_week_withtime properties use 466882, 466965 and
        /// 467064. Each is a separate call, so changing one literal leaves the other two
        /// unaffected.
        /// </summary>
        public string fenladex_ug_recurrence_weekly_one_week
        {
            get { return EmbeddedStringReader.ReadString(466882); }
        }

        public string fenladex_ug_recurrence_weekly_one_week_daylist
        {
            get { return EmbeddedStringReader.ReadString(466965); }
        }

        public string fenladex_ug_recurrence_weekly_one_week_withtime
        {
            get { return EmbeddedStringReader.ReadString(467064); }
        }

        public string fenladex_ug_recurrence_yearly_calculated
        {
            get { return EmbeddedStringReader.ReadString(467165); }
        }

        public string fenladex_ug_recurrence_yearly_calculated_withtime
        {
            get { return EmbeddedStringReader.ReadString(467252); }
        }

        public string fenladex_ug_recurrence_yearly_explicit
        {
            get { return EmbeddedStringReader.ReadString(467357); }
        }

        public string fenladex_ug_recurrence_yearly_explicit_withtime
        {
            get { return EmbeddedStringReader.ReadString(467440); }
        }

        /// <summary>
        /// Read with 467541, which is 101 above the previous getter's 467440.
        /// </summary>
        public string fenladex_ug_redo_error
        {
            get { return EmbeddedStringReader.ReadString(467541); }
        }

        public string fenladex_ug_reinitializecollectiondescription
        {
            get { return EmbeddedStringReader.ReadString(467592); }
        }

        public string fenladex_ug_reinitializecollectiondescriptiondetailed
        {
            get { return EmbeddedStringReader.ReadString(467689); }
        }

        public string fenladex_ug_reminderclicksnooze
        {
            get { return EmbeddedStringReader.ReadString(467802); }
        }

        public string fenladex_ug_reminderdialogdismissallbuttonsize
        {
            get { return EmbeddedStringReader.ReadString(467871); }
        }

        public string fenladex_ug_reminderdialogdismissbuttonsize
        {
            get { return EmbeddedStringReader.ReadString(467970); }
        }

        /// <summary>
        /// The reminderdialogitem families that begin here (multiple, one and zero, each with
        /// before and overdue forms) are plain getters. None of them takes a count or a duration,
        /// so matching a value such as 0, 1 or 5 to the right form is left to the caller.
        /// </summary>
        public string fenladex_ug_reminderdialogitemmultipledaysbefore
        {
            get { return EmbeddedStringReader.ReadString(468063); }
        }

        public string fenladex_ug_reminderdialogitemmultipledaysoverdue
        {
            get { return EmbeddedStringReader.ReadString(468166); }
        }

        public string fenladex_ug_reminderdialogitemmultiplehoursbefore
        {
            get { return EmbeddedStringReader.ReadString(468271); }
        }

        public string fenladex_ug_reminderdialogitemmultiplehoursoverdue
        {
            get { return EmbeddedStringReader.ReadString(468376); }
        }

        public string fenladex_ug_reminderdialogitemmultipleminutesbefore
        {
            get { return EmbeddedStringReader.ReadString(468483); }
        }

        public string fenladex_ug_reminderdialogitemmultipleminutesoverdue
        {
            get { return EmbeddedStringReader.ReadString(468592); }
        }

        public string fenladex_ug_reminderdialogitemmultiplemonthsbefore
        {
            get { return EmbeddedStringReader.ReadString(468703); }
        }

        public string fenladex_ug_reminderdialogitemmultiplemonthsoverdue
        {
            get { return EmbeddedStringReader.ReadString(468810); }
        }

        public string fenladex_ug_reminderdialogitemmultipleweeksbefore
        {
            get { return EmbeddedStringReader.ReadString(468919); }
        }

        public string fenladex_ug_reminderdialogitemmultipleweeksoverdue
        {
            get { return EmbeddedStringReader.ReadString(469024); }
        }

        /// <summary>
        /// The one-unit forms read with their own literals (469131 here). They do not reuse the
        /// multiple-unit properties above.
        /// </summary>
        public string fenladex_ug_reminderdialogitemonehourbefore
        {
            get { return EmbeddedStringReader.ReadString(469131); }
        }

        public string fenladex_ug_reminderdialogitemonehouroverdue
        {
            get { return EmbeddedStringReader.ReadString(469224); }
        }

        public string fenladex_ug_reminderdialogitemoneminutebefore
        {
            get { return EmbeddedStringReader.ReadString(469319); }
        }

        public string fenladex_ug_reminderdialogitemoneminuteoverdue
        {
            get { return EmbeddedStringReader.ReadString(469416); }
        }

        public string fenladex_ug_reminderdialogitemonemonthbefore
        {
            get { return EmbeddedStringReader.ReadString(469515); }
        }

        public string fenladex_ug_reminderdialogitemonemonthoverdue
        {
            get { return EmbeddedStringReader.ReadString(469610); }
        }

        public string fenladex_ug_reminderdialogitemoneweekbefore
        {
            get { return EmbeddedStringReader.ReadString(469707); }
        }

        public string fenladex_ug_reminderdialogitemoneweekoverdue
        {
            get { return EmbeddedStringReader.ReadString(469800); }
        }

        /// <summary>
        /// The zero forms start at 469895. Each unit has a before and an overdue variant, read
        /// through separate calls with neighbouring literals.
        /// </summary>
        public string fenladex_ug_reminderdialogitemzerodaysbefore
        {
            get { return EmbeddedStringReader.ReadString(469895); }
        }

        public string fenladex_ug_reminderdialogitemzerodaysoverdue
        {
            get { return EmbeddedStringReader.ReadString(469990); }
        }

        public string fenladex_ug_reminderdialogitemzerohoursbefore
        {
            get { return EmbeddedStringReader.ReadString(470087); }
        }

        public string fenladex_ug_reminderdialogitemzerohoursoverdue
        {
            get { return EmbeddedStringReader.ReadString(470184); }
        }

        public string fenladex_ug_reminderdialogitemzerominutesbefore
        {
            get { return EmbeddedStringReader.ReadString(470283); }
        }

        public string fenladex_ug_reminderdialogitemzerominutesoverdue
        {
            get { return EmbeddedStringReader.ReadString(470384); }
        }

        public string fenladex_ug_reminderdialogitemzeromonthsbefore
        {
            get { return EmbeddedStringReader.ReadString(470487); }
        }

        public string fenladex_ug_reminderdialogitemzeromonthsoverdue
        {
            get { return EmbeddedStringReader.ReadString(470586); }
        }

        public string fenladex_ug_reminderdialogitemzeroweeksbefore
        {
            get { return EmbeddedStringReader.ReadString(470687); }
        }

        public string fenladex_ug_reminderdialogitemzeroweeksoverdue
        {
            get { return EmbeddedStringReader.ReadString(470784); }
        }

        /// <summary>
        /// Read with 470883. It returns only the title text; no formatting or caching happens on
        /// the way.
        /// </summary>
        public string fenladex_ug_reminderdialogmessagetitle
        {
            get { return EmbeddedStringReader.ReadString(470883); }
        }

        /// <summary>
        /// The multipleitemsselected and singleitemselected location, starttime and subject
        /// properties are six independent reads. A single and a multiple form never share a
        /// literal.
        /// </summary>
        public string fenladex_ug_reminderdialogmultipleitemsselectedlocation
        {
            get { return EmbeddedStringReader.ReadString(470966); }
        }

        public string fenladex_ug_reminderdialogmultipleitemsselectedstarttime
        {
            get { return EmbeddedStringReader.ReadString(471083); }
        }

        public string fenladex_ug_reminderdialogmultipleitemsselectedsubject
        {
            get { return EmbeddedStringReader.ReadString(471202); }
        }

        public string fenladex_ug_reminderdialogopenitembuttonsize
        {
            get { return EmbeddedStringReader.ReadString(471317); }
        }

        public string fenladex_ug_reminderdialogsingleitemselectedlocation
        {
            get { return EmbeddedStringReader.ReadString(471412); }
        }

        public string fenladex_ug_reminderdialogsingleitemselectedstarttime
        {
            get { return EmbeddedStringReader.ReadString(471523); }
        }

        public string fenladex_ug_reminderdialogsingleitemselectedsubject
        {
            get { return EmbeddedStringReader.ReadString(471636); }
        }

        /// <summary>
        /// Read with 471745. Like every property here, it returns the ReadString result and does
        /// not judge or validate any value itself.
        /// </summary>
        public string fenladex_ug_reminderdialogsnoozetimeinvalid
        {
            get { return EmbeddedStringReader.ReadString(471745); }
        }

        public string fenladex_ug_reminderdialogtitlemultiplereminders
        {
            get { return EmbeddedStringReader.ReadString(471838); }
        }

        public string fenladex_ug_reminderdialogtitlesinglereminder
        {
            get { return EmbeddedStringReader.ReadString(471941); }
        }

        /// <summary>
        /// Each reminder action here (dismiss, dismissall, openitem, snooze) has a separate
        /// _accessibledescription property with its own literal. Updating the action text leaves
        /// the description unchanged, and the reverse is also true.
        /// </summary>
        public string fenladex_ug_reminderdismiss
        {
            get { return EmbeddedStringReader.ReadString(472038); }
        }

        public string fenladex_ug_reminderdismiss_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(472099); }
        }

        public string fenladex_ug_reminderdismissall
        {
            get { return EmbeddedStringReader.ReadString(472204); }
        }

        public string fenladex_ug_reminderdismissall_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(472271); }
        }

        public string fenladex_ug_reminderduein
        {
            get { return EmbeddedStringReader.ReadString(472382); }
        }

        public string fenladex_ug_reminderopenitem
        {
            get { return EmbeddedStringReader.ReadString(472439); }
        }

        public string fenladex_ug_reminderopenitem_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(472502); }
        }

        public string fenladex_ug_remindersnooze
        {
            get { return EmbeddedStringReader.ReadString(472609); }
        }

        public string fenladex_ug_remindersnooze_accessibledescription
        {
            get { return EmbeddedStringReader.ReadString(472668); }
        }

        /// <summary>
        /// The remindersnoozetime properties that start here come in sets of before, after and unit
        /// forms for each of day, hour, minute, month and week. Each set is read through separate
        /// getters and none builds on another.
        /// </summary>
        public string fenladex_ug_remindersnoozetimebeforeappointmentindicator
        {
            get { return EmbeddedStringReader.ReadString(472771); }
        }

        public string fenladex_ug_remindersnoozetimedayafterstart
        {
            get { return EmbeddedStringReader.ReadString(472890); }
        }

        public string fenladex_ug_remindersnoozetimedaybeforestart
        {
            get { return EmbeddedStringReader.ReadString(472983); }
        }

        public string fenladex_ug_remindersnoozetimedaysafterstart
        {
            get { return EmbeddedStringReader.ReadString(473078); }
        }

        public string fenladex_ug_remindersnoozetimedaysbeforestart
        {
            get { return EmbeddedStringReader.ReadString(473173); }
        }

        /// <summary>
        /// The dayunit form is read with 473270, apart from the before and after forms around it.
        /// This lets a caller read the unit text without reading either of the other two.
        /// </summary>
        public string fenladex_ug_remindersnoozetimedayunit
        {
            get { return EmbeddedStringReader.ReadString(473270); }
        }

        public string fenladex_ug_remindersnoozetimehourafterstart
        {
            get { return EmbeddedStringReader.ReadString(473351); }
        }

        public string fenladex_ug_remindersnoozetimehourbeforestart
        {
            get { return EmbeddedStringReader.ReadString(473446); }
        }

        public string fenladex_ug_remindersnoozetimehoursafterstart
        {
            get { return EmbeddedStringReader.ReadString(473543); }
        }

        public string fenladex_ug_remindersnoozetimehoursbeforestart
        {
            get { return EmbeddedStringReader.ReadString(473640); }
        }

        public string fenladex_ug_remindersnoozetimehourunit
        {
            get { return EmbeddedStringReader.ReadString(473739); }
        }

        public string fenladex_ug_remindersnoozetimeminuteafterstart
        {
            get { return EmbeddedStringReader.ReadString(473822); }
        }

        public string fenladex_ug_remindersnoozetimeminutebeforestart
        {
            get { return EmbeddedStringReader.ReadString(473921); }
        }

        public string fenladex_ug_remindersnoozetimeminutesafterstart
        {
            get { return EmbeddedStringReader.ReadString(474022); }
        }

        public string fenladex_ug_remindersnoozetimeminutesbeforestart
        {
            get { return EmbeddedStringReader.ReadString(474123); }
        }

        public string fenladex_ug_remindersnoozetimeminuteunit
        {
            get { return EmbeddedStringReader.ReadString(474226); }
        }

        /// <summary>
        /// The month set starts at 474313 and rises in steps of about 100 through monthunit at
        /// 474709, matching the spacing of the sets before it.
        /// </summary>
        public string fenladex_ug_remindersnoozetimemonthafterstart
        {
            get { return EmbeddedStringReader.ReadString(474313); }
        }

        public string fenladex_ug_remindersnoozetimemonthbeforestart
        {
            get { return EmbeddedStringReader.ReadString(474410); }
        }

        public string fenladex_ug_remindersnoozetimemonthsafterstart
        {
            get { return EmbeddedStringReader.ReadString(474509); }
        }

        public string fenladex_ug_remindersnoozetimemonthsbeforestart
        {
            get { return EmbeddedStringReader.ReadString(474608); }
        }

        public string fenladex_ug_remindersnoozetimemonthunit
        {
            get { return EmbeddedStringReader.ReadString(474709); }
        }

        public string fenladex_ug_remindersnoozetimeweekafterstart
        {
            get { return EmbeddedStringReader.ReadString(474794); }
        }

        public string fenladex_ug_remindersnoozetimeweekbeforestart
        {
            get { return EmbeddedStringReader.ReadString(474889); }
        }

        public string fenladex_ug_remindersnoozetimeweeksafterstart
        {
            get { return EmbeddedStringReader.ReadString(474986); }
        }

        public string fenladex_ug_remindersnoozetimeweeksbeforestart
        {
            get { return EmbeddedStringReader.ReadString(475083); }
        }

        /// <summary>
        /// Read with 475182. This is the last of the snoozetime properties before
        /// reminder_tostring_prefix.
        /// </summary>
        public string fenladex_ug_remindersnoozetimeweekunit
        {
            get { return EmbeddedStringReader.ReadString(475182); }
        }

        /// <summary>
        /// Read with 475265, after the snoozetime run. The value is returned as is, and any text a
        /// caller adds after it is joined outside this getter.
        /// </summary>
        public string fenladex_ug_reminder_tostring_prefix
        {
            get { return EmbeddedStringReader.ReadString(475265); }
        }

        /// <summary>
        /// The remove, removeitem, removerange and replaceitem properties, with their detailed
        /// variants, are separate reads from 475344 up to 475790.
        /// </summary>
        public string fenladex_ug_remove
        {
            get { return EmbeddedStringReader.ReadString(475344); }
        }

        public string fenladex_ug_removeitemdescription
        {
            get { return EmbeddedStringReader.ReadString(475387); }
        }

        public string fenladex_ug_removeitemdescriptiondetailed
        {
            get { return EmbeddedStringReader.ReadString(475460); }
        }

        public string fenladex_ug_removerangedescription
        {
            get { return EmbeddedStringReader.ReadString(475549); }
        }

        public string fenladex_ug_removerangedescriptiondetailed
        {
            get { return EmbeddedStringReader.ReadString(475624); }
        }

        public string fenladex_ug_replaceitemdescription
        {
            get { return EmbeddedStringReader.ReadString(475715); }
        }

        public string fenladex_ug_replaceitemdescriptiondetailed
        {
            get { return EmbeddedStringReader.ReadString(475790); }
        }

        public string fenladex_ug_reset
        {
            get { return EmbeddedStringReader.ReadString(475881); }
        }

        /// <summary>
        /// The two parse-failure texts read with 475922 and 476019. Both are plain returns with no
        /// exception handling of their own.
        /// </summary>
        public string fenladex_ug_resourceparseerror_messageboxtext
        {
            get { return EmbeddedStringReader.ReadString(475922); }
        }

        public string fenladex_ug_resourcescollection_exception_parsefailed
        {
            get { return EmbeddedStringReader.ReadString(476019); }
        }

        /// <summary>
        /// Last and largest literal, 476132, which is 113 above the previous getter's 476019. A
        /// property added after this one with a rising literal would keep the run in order.
        /// </summary>
        public string fenladex_ug_returns_an_enum_indicating_whether_this_rowlayoutcolumninfo_is_associated_with_a_group_or_a_column
        {
            get { return EmbeddedStringReader.ReadString(476132); }
        }
    }
}
