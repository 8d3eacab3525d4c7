/*
 * Exposes a fixed set of read-only string properties on TranslationKeys, which implements
 * ITranslationKeys. Every getter passes a hard-coded integer to the static
 * EmbeddedStringReader.ReadString and returns the result unchanged. The class therefore holds no
 * fields, caches nothing and needs no setup or call order. In this listing the integers rise
 * strictly from the first property to the last, each property uses its own value, and the step
 * between neighbours varies. The only link between a property and its text is that literal:
 * editing a number changes which text the property returns, while renaming the property leaves the
 * argument as it is.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Accessors;

using Draritix.Data;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Container of retrieved translations.
   /// </summary>
   public partial class TranslationKeys : ITranslationKeys
   {
      /// <summary>
      /// Gets fenladex_ug_printpreview_zoomlistitem_pagewidth.
      /// </summary>
      public string fenladex_ug_printpreview_zoomlistitem_pagewidth
      {
         // Nothing is stored between reads, so each access makes a fresh ReadString call with
         // 447667. Code that reads the property repeatedly, for example in a loop, repeats that
         // call each time, and can keep the string in a local instead.
         get { return EmbeddedStringReader.ReadString(447667); }
      }

      /// <summary>
      /// Gets fenladex_ug_printpreview_zoomlistitem_wholepage.
      /// </summary>
      public string fenladex_ug_printpreview_zoomlistitem_wholepage
      {
         // The literal 447768 is 101 above the previous 447667, and the next property's 447869 is
         // 101 higher again. Later steps differ, so a new literal cannot be worked out from its
         // neighbour by a fixed stride.
         get { return EmbeddedStringReader.ReadString(447768); }
      }

      /// <summary>
      /// Gets fenladex_ug_project_defaultname.
      /// </summary>
      public string fenladex_ug_project_defaultname
      {
         // From 447869 the next literal, 447938, is only 69 higher, so the gap between consecutive
         // arguments is not constant in this class.
         get { return EmbeddedStringReader.ReadString(447869); }
      }

      /// <summary>
      /// Gets fenladex_ug_projectscollection_exception_cannotaddunassignedproject.
      /// </summary>
      public string fenladex_ug_projectscollection_exception_cannotaddunassignedproject
      {
         // The call has no try/catch around it, so anything ReadString throws for 447938 goes
         // straight to the code that read the property.
         get { return EmbeddedStringReader.ReadString(447938); }
      }

      /// <summary>
      /// Gets fenladex_ug_properties.
      /// </summary>
      public string fenladex_ug_properties
      {
         // The property has only a getter, so assigning to it does not compile. Its value depends
         // on nothing but ReadString and the literal 448080.
         get { return EmbeddedStringReader.ReadString(448080); }
      }

      /// <summary>
      /// Gets fenladex_ug_propertychangedescription.
      /// </summary>
      public string fenladex_ug_propertychangedescription
      {
         // The argument is a compile-time constant written inside the getter. Renaming this
         // property therefore leaves 448131 untouched, and so does moving the property elsewhere
         // in the class.
         get { return EmbeddedStringReader.ReadString(448131); }
      }

      /// <summary>
      /// Gets fenladex_ug_propertychangedescriptiondetailed.
      /// </summary>
      public string fenladex_ug_propertychangedescriptiondetailed
      {
         // The getter is not virtual, so a derived class cannot override it to supply another
         // string. Changing the result means editing the literal 448212 here.
         get { return EmbeddedStringReader.ReadString(448212); }
      }

      /// <summary>
      /// Gets fenladex_ug_propertypagecaptiongroupsandcolumns.
      /// </summary>
      public string fenladex_ug_propertypagecaptiongroupsandcolumns
      {
         // The class implements ITranslationKeys through public members. If the interface declares
         // a property with this name, renaming it here stops the class from implementing that
         // member.
         get { return EmbeddedStringReader.ReadString(448309); }
      }

      /// <summary>
      /// Gets fenladex_ug_provides_a_hint_to_the_ultragrid_that_the_column_chooser_user_interface_is_enabled.
      /// </summary>
      public string fenladex_ug_provides_a_hint_to_the_ultragrid_that_the_column_chooser_user_interface_is_enabled
      {
         // Despite its long name, this getter makes the same single call as its neighbours. The
         // length of a property name has no bearing on the argument 448410.
         get { return EmbeddedStringReader.ReadString(448410); }
      }

      /// <summary>
      /// Gets fenladex_ug_push.
      /// </summary>
      public string fenladex_ug_push
      {
         // 448606 lies above 448410 and below the next property's 448645. A property inserted here
         // keeps the rising order only if its literal falls strictly between those two.
         get { return EmbeddedStringReader.ReadString(448606); }
      }

      /// <summary>
      /// Gets fenladex_ug_quarter_1.
      /// </summary>
      public string fenladex_ug_quarter_1
      {
         // The four quarter properties use evenly spaced literals: 448645, then +49 gives 448694,
         // +49 gives 448743, and +49 gives 448792.
         get { return EmbeddedStringReader.ReadString(448645); }
      }

      /// <summary>
      /// Gets fenladex_ug_quarter_2.
      /// </summary>
      public string fenladex_ug_quarter_2
      {
         // Every argument is a plain int, so swapping this literal with a sibling's swaps the
         // strings the two properties return, and no compile error flags it.
         get { return EmbeddedStringReader.ReadString(448694); }
      }

      /// <summary>
      /// Gets fenladex_ug_quarter_3.
      /// </summary>
      public string fenladex_ug_quarter_3
      {
         // The call does not use the instance, so every TranslationKeys object passes the same
         // 448743 here and differs from no other instance in what it sends.
         get { return EmbeddedStringReader.ReadString(448743); }
      }

      /// <summary>
      /// Gets fenladex_ug_quarter_4.
      /// </summary>
      public string fenladex_ug_quarter_4
      {
         // This is the last of the 49-step run. The next property's 448841 is again 49 higher, so
         // the even spacing carries one step past the quarter names.
         get { return EmbeddedStringReader.ReadString(448792); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_daily.
      /// </summary>
      public string fenladex_ug_recurrence_daily
      {
         // From 448841 to the next property's 448904 is a step of 63, which ends the 49 spacing of
         // the five properties before.
         get { return EmbeddedStringReader.ReadString(448841); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_daily_withtime.
      /// </summary>
      public string fenladex_ug_recurrence_daily_withtime
      {
         // The getter keeps no state of its own. Reading it from several threads at once therefore
         // involves only whatever ReadString itself does.
         get { return EmbeddedStringReader.ReadString(448904); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_day.
      /// </summary>
      public string fenladex_ug_recurrence_day
      {
         // No two getters in this listing hand ReadString the same argument, because each property
         // passes a literal that no other property uses.
         get { return EmbeddedStringReader.ReadString(448985); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_daynumber.
      /// </summary>
      public string fenladex_ug_recurrence_daynumber
      {
         get { return EmbeddedStringReader.ReadString(449044); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_dayofweek2.
      /// </summary>
      public string fenladex_ug_recurrence_dayofweek2
      {
         // The properties dayofweek2 to dayofweek7 are spaced by 73: 449115, 449188, 449261,
         // 449334, 449407, 449480.
         get { return EmbeddedStringReader.ReadString(449115); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_dayofweek3.
      /// </summary>
      public string fenladex_ug_recurrence_dayofweek3
      {
         get { return EmbeddedStringReader.ReadString(449188); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_dayofweek4.
      /// </summary>
      public string fenladex_ug_recurrence_dayofweek4
      {
         get { return EmbeddedStringReader.ReadString(449261); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_dayofweek5.
      /// </summary>
      public string fenladex_ug_recurrence_dayofweek5
      {
         // This entry sits in the middle of the 73-step run. A transposed digit here would not
         // fail to compile; the property would simply pass a different number.
         get { return EmbeddedStringReader.ReadString(449334); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_dayofweek6.
      /// </summary>
      public string fenladex_ug_recurrence_dayofweek6
      {
         get { return EmbeddedStringReader.ReadString(449407); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_dayofweek7.
      /// </summary>
      public string fenladex_ug_recurrence_dayofweek7
      {
         // This is the last of the 73-step run. The next literal, 449553, is again 73 higher, so
         // the spacing continues into the following property.
         get { return EmbeddedStringReader.ReadString(449480); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrence_description.
      /// </summary>
      public string fenladex_ug_recurrence_description
      {
         // The spacing breaks here: from 449553 to the next property's 449628 is 75, not 73.
         get { return EmbeddedStringReader.ReadString(449553); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialogadjustmentpercent.
      /// </summary>
      public string fenladex_ug_recurrencedialogadjustmentpercent
      {
         // Adding a property means choosing a new int for ReadString. Nothing in this class, such
         // as an enum or a lookup table, checks that choice.
         get { return EmbeddedStringReader.ReadString(449628); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_appointment_duration_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_appointment_duration_accessibledescription
      {
         // The three appointment accessibledescription properties use 449725, 449875 and 450015,
         // steps of 150 and then 140.
         get { return EmbeddedStringReader.ReadString(449725); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_appointment_end_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_appointment_end_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(449875); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_appointment_start_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_appointment_start_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(450015); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_cmdcancel_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_cmdcancel_text
      {
         // The cmdcancel, cmdok and cmdremoverecurrence properties read 450159, 450252 and 450337.
         // Their order in the class matches the ascending order of those literals.
         get { return EmbeddedStringReader.ReadString(450159); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_cmdok_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_cmdok_text
      {
         get { return EmbeddedStringReader.ReadString(450252); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_cmdremoverecurrence_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_cmdremoverecurrence_text
      {
         get { return EmbeddedStringReader.ReadString(450337); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_daily_alldays_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_daily_alldays_accessibledescription
      {
         // The alldays pair reads through 450450 and 450586. The accessiblename variant is a
         // separate property with its own literal, so changing one leaves the other as it was.
         get { return EmbeddedStringReader.ReadString(450450); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_daily_alldays_accessiblename.
      /// </summary>
      public string fenladex_ug_recurrencedialog_daily_alldays_accessiblename
      {
         get { return EmbeddedStringReader.ReadString(450586); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_daily_weekdays_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_daily_weekdays_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(450707); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_error_durationcannotexceedfrequency.
      /// </summary>
      public string fenladex_ug_recurrencedialog_error_durationcannotexceedfrequency
      {
         // The result is returned exactly as ReadString gives it. This getter does not trim,
         // format or check it, so any such step falls to the caller.
         get { return EmbeddedStringReader.ReadString(450845); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_error_messagebox_caption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_error_messagebox_caption
      {
         get { return EmbeddedStringReader.ReadString(450981); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_error_recurrencepatterisinvalid.
      /// </summary>
      public string fenladex_ug_recurrencedialog_error_recurrencepatterisinvalid
      {
         get { return EmbeddedStringReader.ReadString(451094); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_fraappointmenttime_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_fraappointmenttime_text
      {
         // The three properties whose names begin with recurrencedialog_fra use 451221, 451332 and
         // 451447, steps of 111 and 115.
         get { return EmbeddedStringReader.ReadString(451221); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_frarecurrencepattern_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_frarecurrencepattern_text
      {
         get { return EmbeddedStringReader.ReadString(451332); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_frarecurrencerange_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_frarecurrencerange_text
      {
         get { return EmbeddedStringReader.ReadString(451447); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblcalculatedyearly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblcalculatedyearly_text
      {
         get { return EmbeddedStringReader.ReadString(451558); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblendtime_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblendtime_text
      {
         // The class has no constructor or initialisation, so this getter works on any instance as
         // soon as it exists.
         get { return EmbeddedStringReader.ReadString(451671); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lbloccurrenceduration_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lbloccurrenceduration_text
      {
         get { return EmbeddedStringReader.ReadString(451766); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lbloccurrencestarttime_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lbloccurrencestarttime_text
      {
         get { return EmbeddedStringReader.ReadString(451883); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatternintervaldaily_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatternintervaldaily_text
      {
         // The getter does no null check. Whether the returned string can be null rests entirely
         // on ReadString.
         get { return EmbeddedStringReader.ReadString(452002); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatterninterval1monthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatterninterval1monthly_text
      {
         // The pattern-interval properties mostly step by 127: 452123, 452250, 452377 and 452504.
         // The step then drops to 125 for 452629 and returns to 127 for 452756.
         get { return EmbeddedStringReader.ReadString(452123); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatterninterval1_weekly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatterninterval1_weekly_text
      {
         get { return EmbeddedStringReader.ReadString(452250); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatterninterval2monthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatterninterval2monthly_text
      {
         get { return EmbeddedStringReader.ReadString(452377); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatterninterval2weekly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatterninterval2weekly_text
      {
         get { return EmbeddedStringReader.ReadString(452504); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatterninterval3monthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatterninterval3monthly_text
      {
         get { return EmbeddedStringReader.ReadString(452629); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblpatterninterval4monthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblpatterninterval4monthly_text
      {
         get { return EmbeddedStringReader.ReadString(452756); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblrangeenddate_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblrangeenddate_text
      {
         // The range properties read 452883, 452988 and 453107, declared in the order
         // lblrangeenddate, lblrangemaxoccurrences, lblrangestartdate, with steps of 105 and 119.
         get { return EmbeddedStringReader.ReadString(452883); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblrangemaxoccurrences_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblrangemaxoccurrences_text
      {
         get { return EmbeddedStringReader.ReadString(452988); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblrangestartdate_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblrangestartdate_text
      {
         get { return EmbeddedStringReader.ReadString(453107); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_lblyearlyexplicitlabel_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_lblyearlyexplicitlabel_text
      {
         get { return EmbeddedStringReader.ReadString(453216); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_duration.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_duration
      {
         // Most loc_ properties come in pairs of a base name and a label variant. Here
         // loc_duration reads 453335 and loc_durationlabel 453424, 89 apart.
         get { return EmbeddedStringReader.ReadString(453335); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_durationlabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_durationlabel
      {
         get { return EmbeddedStringReader.ReadString(453424); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_endafter.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_endafter
      {
         // loc_endafter at 453523 and loc_endafterlabel at 453612 are also 89 apart, matching the
         // loc_duration pair above.
         get { return EmbeddedStringReader.ReadString(453523); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_endafterlabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_endafterlabel
      {
         get { return EmbeddedStringReader.ReadString(453612); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_endby.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_endby
      {
         // loc_endby is followed by loc_endby_daterecurrence at 453794, which is 83 higher. The
         // two are separate getters with separate literals.
         get { return EmbeddedStringReader.ReadString(453711); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_endby_daterecurrence.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_endby_daterecurrence
      {
         get { return EmbeddedStringReader.ReadString(453794); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_endtime.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_endtime
      {
         // loc_endtime at 453907 and loc_endtimelabel at 453994 are 87 apart, so the pairs do not
         // share one fixed spacing.
         get { return EmbeddedStringReader.ReadString(453907); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_endtimelabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_endtimelabel
      {
         get { return EmbeddedStringReader.ReadString(453994); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthcalcdayofweek.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthcalcdayofweek
      {
         // The loc_monthcalc properties run 454091, 454200, 454307, 454420, 454535 and 454638,
         // with steps of 109, 107, 113, 115 and 103.
         get { return EmbeddedStringReader.ReadString(454091); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthcalcinterval.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthcalcinterval
      {
         get { return EmbeddedStringReader.ReadString(454200); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthcalcmonthslabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthcalcmonthslabel
      {
         get { return EmbeddedStringReader.ReadString(454307); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthcalcofeverylabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthcalcofeverylabel
      {
         get { return EmbeddedStringReader.ReadString(454420); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthcalcoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthcalcoption
      {
         get { return EmbeddedStringReader.ReadString(454535); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthcalcqualifier.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthcalcqualifier
      {
         get { return EmbeddedStringReader.ReadString(454638); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthexpday.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthexpday
      {
         // The loc_monthexp properties follow with 454747, 454842, 454947, 455058 and 455171, with
         // steps of 95, 105, 111 and 113.
         get { return EmbeddedStringReader.ReadString(454747); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthexpinterval.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthexpinterval
      {
         get { return EmbeddedStringReader.ReadString(454842); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthexpmonthslabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthexpmonthslabel
      {
         get { return EmbeddedStringReader.ReadString(454947); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthexpofeverylabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthexpofeverylabel
      {
         get { return EmbeddedStringReader.ReadString(455058); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_monthexpoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_monthexpoption
      {
         get { return EmbeddedStringReader.ReadString(455171); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_optendafter.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_optendafter
      {
         // loc_optendafter, loc_optendby and loc_optnoend read 455272, 455367 and 455456. The
         // size_ getters with the same endings further down pass 461486, 461583 and 461674
         // instead.
         get { return EmbeddedStringReader.ReadString(455272); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_optendby.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_optendby
      {
         get { return EmbeddedStringReader.ReadString(455367); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_optnoend.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_optnoend
      {
         get { return EmbeddedStringReader.ReadString(455456); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_rangestart.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_rangestart
      {
         // loc_rangestart at 455545 and loc_rangestartlabel at 455638 are 93 apart. They are two
         // independent reads.
         get { return EmbeddedStringReader.ReadString(455545); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_rangestartlabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_rangestartlabel
      {
         get { return EmbeddedStringReader.ReadString(455638); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_starttime.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_starttime
      {
         // loc_starttime uses 455741, and its label variant below uses 455832, 91 higher. The
         // size_starttime property near the end passes 461860, so changing one of these never
         // affects the others.
         get { return EmbeddedStringReader.ReadString(455741); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_starttimelabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_starttimelabel
      {
         get { return EmbeddedStringReader.ReadString(455832); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearcalcdayofweek.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearcalcdayofweek
      {
         // The loc_yearcalc properties read 455933, 456040, 456151, 456254 and 456355, with steps
         // of 107, 111, 103 and 101.
         get { return EmbeddedStringReader.ReadString(455933); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearcalcmonthofyear.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearcalcmonthofyear
      {
         get { return EmbeddedStringReader.ReadString(456040); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearcalcoflabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearcalcoflabel
      {
         get { return EmbeddedStringReader.ReadString(456151); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearcalcoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearcalcoption
      {
         get { return EmbeddedStringReader.ReadString(456254); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearcalcqualifier.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearcalcqualifier
      {
         get { return EmbeddedStringReader.ReadString(456355); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearexpdayofmonth.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearexpdayofmonth
      {
         // The loc_yearexp properties read 456462, 456569, 456666 and 456765, with steps of 107,
         // 97 and 99.
         get { return EmbeddedStringReader.ReadString(456462); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearexpmonth.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearexpmonth
      {
         get { return EmbeddedStringReader.ReadString(456569); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearexpoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearexpoption
      {
         get { return EmbeddedStringReader.ReadString(456666); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_loc_yearexpyearslabel.
      /// </summary>
      public string fenladex_ug_recurrencedialog_loc_yearexpyearslabel
      {
         get { return EmbeddedStringReader.ReadString(456765); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_messagebox_caption_daterecurrence.
      /// </summary>
      public string fenladex_ug_recurrencedialog_messagebox_caption_daterecurrence
      {
         // Each read goes through the static reader, not through anything this object holds, so
         // two instances cannot diverge by their own state.
         get { return EmbeddedStringReader.ReadString(456872); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_monthly_dayofweek_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_monthly_dayofweek_accessibledescription
      {
         // The monthly accessible properties come in pairs. The dayofweek description reads 457004
         // and its name 457148, 144 apart; the interval description reads 457278 and its name
         // 457420, 142 apart.
         get { return EmbeddedStringReader.ReadString(457004); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_monthly_dayofweek_accessiblename.
      /// </summary>
      public string fenladex_ug_recurrencedialog_monthly_dayofweek_accessiblename
      {
         get { return EmbeddedStringReader.ReadString(457148); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_monthly_interval_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_monthly_interval_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(457278); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_monthly_interval_accessiblename.
      /// </summary>
      public string fenladex_ug_recurrencedialog_monthly_interval_accessiblename
      {
         get { return EmbeddedStringReader.ReadString(457420); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optalldays_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optalldays_text
      {
         // The opt…_text properties from here down to optyearly rise from 457547 to 458804 in the
         // order they are declared.
         get { return EmbeddedStringReader.ReadString(457547); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optallweekdays_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optallweekdays_text
      {
         get { return EmbeddedStringReader.ReadString(457642); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optcalculatedmonthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optcalculatedmonthly_text
      {
         get { return EmbeddedStringReader.ReadString(457745); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optcalculatedyearly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optcalculatedyearly_text
      {
         get { return EmbeddedStringReader.ReadString(457860); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optdaily_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optdaily_text
      {
         // Like every getter here, this one takes no parameters. The argument cannot vary per
         // call; only editing 457973 changes what is requested.
         get { return EmbeddedStringReader.ReadString(457973); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optexplicitmonthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optexplicitmonthly_text
      {
         get { return EmbeddedStringReader.ReadString(458064); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optexplicityearly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optexplicityearly_text
      {
         get { return EmbeddedStringReader.ReadString(458175); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optlimitbydate_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optlimitbydate_text
      {
         get { return EmbeddedStringReader.ReadString(458284); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optlimitbynumberofoccurrences_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optlimitbynumberofoccurrences_text
      {
         get { return EmbeddedStringReader.ReadString(458387); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optmonthly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optmonthly_text
      {
         // Showing this text and a neighbour's together costs two separate ReadString calls,
         // because the class batches nothing.
         get { return EmbeddedStringReader.ReadString(458521); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optnolimit_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optnolimit_text
      {
         get { return EmbeddedStringReader.ReadString(458616); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optweekly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optweekly_text
      {
         get { return EmbeddedStringReader.ReadString(458711); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_optyearly_text.
      /// </summary>
      public string fenladex_ug_recurrencedialog_optyearly_text
      {
         get { return EmbeddedStringReader.ReadString(458804); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_pattern_daily_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_pattern_daily_accessibledescription
      {
         // The pattern accessibledescription properties read 458897, 459033, 459173 and 459311,
         // with steps of 136, 140 and 138.
         get { return EmbeddedStringReader.ReadString(458897); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_pattern_monthly_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_pattern_monthly_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(459033); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_pattern_weekly_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_pattern_weekly_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(459173); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_pattern_yearly_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_pattern_yearly_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(459311); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_prompt_messagebox_caption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_prompt_messagebox_caption
      {
         // The prompt caption at 459449 and prompt_oktoremovevariances at 459564 are separate
         // reads, 115 apart. Using both means two calls to the reader.
         get { return EmbeddedStringReader.ReadString(459449); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_prompt_oktoremovevariances.
      /// </summary>
      public string fenladex_ug_recurrencedialog_prompt_oktoremovevariances
      {
         get { return EmbeddedStringReader.ReadString(459564); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_range_endafteroccurrences_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_range_endafteroccurrences_accessibledescription
      {
         // The range accessibledescription properties read 459681, 459841, 459981 and 460113, with
         // steps of 160, 140 and 132.
         get { return EmbeddedStringReader.ReadString(459681); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_range_endbydate_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_range_endbydate_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(459841); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_range_noend_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_range_noend_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(459981); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_range_start_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_range_start_accessibledescription
      {
         get { return EmbeddedStringReader.ReadString(460113); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_removerecurrence_accessibledescription.
      /// </summary>
      public string fenladex_ug_recurrencedialog_removerecurrence_accessibledescription
      {
         // An exception from ReadString here is not caught or replaced with a fallback string, so
         // the property has no default value of its own.
         get { return EmbeddedStringReader.ReadString(460245); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_duration.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_duration
      {
         // The size_ properties start here at 460387 and run to the end of the class. Each name
         // after size_ also appears after loc_ above, yet every one passes its own literal.
         get { return EmbeddedStringReader.ReadString(460387); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_endafter.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_endafter
      {
         // size_endafter at 460478 is 91 above size_duration's 460387, and size_endby at 460569 is
         // 91 above that.
         get { return EmbeddedStringReader.ReadString(460478); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_endby.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_endby
      {
         get { return EmbeddedStringReader.ReadString(460569); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_endtime.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_endtime
      {
         // size_endtime at 460654 is 85 above size_endby. The steps in the size_ group vary just
         // as they do elsewhere.
         get { return EmbeddedStringReader.ReadString(460654); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthcalcdayofweek.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthcalcdayofweek
      {
         // The size_monthcalc properties read 460743, 460854, 460963 and 461068, with steps of
         // 111, 109 and 105.
         get { return EmbeddedStringReader.ReadString(460743); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthcalcinterval.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthcalcinterval
      {
         get { return EmbeddedStringReader.ReadString(460854); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthcalcoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthcalcoption
      {
         get { return EmbeddedStringReader.ReadString(460963); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthcalcqualifier.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthcalcqualifier
      {
         get { return EmbeddedStringReader.ReadString(461068); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthexpday.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthexpday
      {
         // The size_monthexp properties read 461179, 461276 and 461383, with steps of 97 and 107.
         get { return EmbeddedStringReader.ReadString(461179); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthexpinterval.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthexpinterval
      {
         get { return EmbeddedStringReader.ReadString(461276); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_monthexpoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_monthexpoption
      {
         get { return EmbeddedStringReader.ReadString(461383); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_optendafter.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_optendafter
      {
         // The size_opt properties read 461486, 461583 and 461674, with steps of 97 and 91.
         get { return EmbeddedStringReader.ReadString(461486); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_optendby.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_optendby
      {
         get { return EmbeddedStringReader.ReadString(461583); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_optnoend.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_optnoend
      {
         get { return EmbeddedStringReader.ReadString(461674); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_rangestart.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_rangestart
      {
         // size_rangestart at 461765 and size_starttime at 461860 are 95 apart. There is no size_
         // label variant between them as there is in the loc_ group.
         get { return EmbeddedStringReader.ReadString(461765); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_starttime.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_starttime
      {
         get { return EmbeddedStringReader.ReadString(461860); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_yearcalcdayofweek.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_yearcalcdayofweek
      {
         // The size_yearcalc properties read 461953, 462062 and 462175, with steps of 109 and 113.
         get { return EmbeddedStringReader.ReadString(461953); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_yearcalcmonthofyear.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_yearcalcmonthofyear
      {
         get { return EmbeddedStringReader.ReadString(462062); }
      }

      /// <summary>
      /// Gets fenladex_ug_recurrencedialog_size_yearcalcoption.
      /// </summary>
      public string fenladex_ug_recurrencedialog_size_yearcalcoption
      {
         // This is the last property and the highest literal, 462175. A property added after it
         // keeps the ascending order only if its literal is larger.
         get { return EmbeddedStringReader.ReadString(462175); }
      }
   }
}
