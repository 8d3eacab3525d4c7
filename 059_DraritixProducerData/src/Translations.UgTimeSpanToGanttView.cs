/*
 * Supplies read-only string properties on Translations. Each one takes a fixed integer key,
 * fetches a raw string for it from Accessors.EmbeddedStringReader, and returns what GetTranslation
 * makes of that string. Data moves one way through every getter: the key goes to ReadString,
 * ReadString's string goes to GetTranslation, and GetTranslation's result goes out to the caller.
 * The properties keep no state of their own and never call one another, so the key literal is the
 * only thing that sets one apart from the next. Nothing here asks for setup or a call order; any
 * property can be read on any instance at any time.
 */
namespace Draritix.Producer.Data
{
	using System.Resources;
	using Draritix.Data;
	public partial class Translations:TranslationsBase
	{
		/// <summary>
		/// Like each property below, this one has only a getter and no backing field. Callers can
		/// read the text but never assign it, and the body produces the value again on every
		/// access.
		/// </summary>
		public string fenladex_ug_timespaneditor_cmdok_text
		{
			get
			{
				// ReadString(512887) runs first, and its string becomes the argument to
				// GetTranslation. The getter returns that result unchanged, with no trimming,
				// formatting or null check between the call and the return.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512887));
			}
		}
		/// <summary>
		/// The plural and singular forms are two properties with their own keys, 512968 and 513075.
		/// Nothing here chooses between them by a count, so picking the right form for a number is
		/// left to the caller.
		/// </summary>
		public string fenladex_ug_timespaneditor_daydisplaystring_plural
		{
			get
			{
				// If ReadString or GetTranslation throws, the exception leaves this getter
				// untouched, since no property in this class catches anything.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512968));
			}
		}
		public string fenladex_ug_timespaneditor_daydisplaystring_singular
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513075));
			}
		}
		/// <summary>
		/// The hour, minute and week pairs below repeat the singular/plural split with keys
		/// 513186/513295, 513671/513784 and 514002/514111. The week pair comes after
		/// novaluedisplaystring (513901) because of name order, not topic.
		/// </summary>
		public string fenladex_ug_timespaneditor_hourdisplaystring_plural
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513186));
			}
		}
		public string fenladex_ug_timespaneditor_hourdisplaystring_singular
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513295));
			}
		}
		public string fenladex_ug_timespaneditor_lbldays_text
		{
			get
			{
				// Two reads of this property make two ReadString calls and two GetTranslation
				// calls, because the first result is not stored anywhere. A caller reading it
				// inside a loop can keep the returned string in a local instead.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513408));
			}
		}
		public string fenladex_ug_timespaneditor_lblhours_text
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513493));
			}
		}
		public string fenladex_ug_timespaneditor_lblminutes_text
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513580));
			}
		}
		public string fenladex_ug_timespaneditor_minutedisplaystring_plural
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513671));
			}
		}
		public string fenladex_ug_timespaneditor_minutedisplaystring_singular
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513784));
			}
		}
		public string fenladex_ug_timespaneditor_novaluedisplaystring
		{
			get
			{
				// No fallback text is substituted here. Whatever GetTranslation returns for the
				// string read at key 513901, including null if it returns null, goes straight to
				// the caller.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(513901));
			}
		}
		public string fenladex_ug_timespaneditor_weekdisplaystring_plural
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514002));
			}
		}
		public string fenladex_ug_timespaneditor_weekdisplaystring_singular
		{
			get
			{
				// No field is written by any getter, so concurrent reads share no state in this
				// class. Whether they can run in parallel depends only on ReadString and
				// GetTranslation.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514111));
			}
		}
		/// <summary>
		/// The timespan_literal run starts at key 514224 and climbs to 515149 at weeks. The
		/// one-unit names (oneday, onehour, oneminute, oneweek) read keys distinct from their
		/// plural counterparts and are not derived from them.
		/// </summary>
		public string fenladex_ug_timespan_literal_days
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514224));
			}
		}
		public string fenladex_ug_timespan_literal_daysandhours
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514297));
			}
		}
		public string fenladex_ug_timespan_literal_hours
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514386));
			}
		}
		public string fenladex_ug_timespan_literal_hoursbeforestart
		{
			get
			{
				// Keys step by uneven amounts: 514386 to 514461 is 75, and 514461 to 514558 is 97.
				// A key therefore cannot be worked out from a property's position, and each getter
				// spells its own literal in full.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514461));
			}
		}
		public string fenladex_ug_timespan_literal_minutes
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514558));
			}
		}
		public string fenladex_ug_timespan_literal_minutesbeforestart
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514637));
			}
		}
		public string fenladex_ug_timespan_literal_oneday
		{
			get
			{
				// oneday and onedayandhours read distinct keys, 514738 and 514815. The combined
				// form is its own text; these getters do not build it by joining oneday with an
				// hours string.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514738));
			}
		}
		public string fenladex_ug_timespan_literal_onedayandhours
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514815));
			}
		}
		public string fenladex_ug_timespan_literal_onehour
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514908));
			}
		}
		public string fenladex_ug_timespan_literal_oneminute
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(514987));
			}
		}
		public string fenladex_ug_timespan_literal_oneweek
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515070));
			}
		}
		public string fenladex_ug_timespan_literal_weeks
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515149));
			}
		}
		/// <summary>
		/// These typeconverter properties read keys of their own, 515224 to 515570, rather than
		/// reusing the keys of the like-named timespan_literal and timespaneditor properties above.
		/// Each set is therefore looked up separately.
		/// </summary>
		public string fenladex_ug_timespantypeconverter_days
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515224));
			}
		}
		public string fenladex_ug_timespantypeconverter_hours
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515307));
			}
		}
		public string fenladex_ug_timespantypeconverter_minutes
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515392));
			}
		}
		public string fenladex_ug_timespantypeconverter_novalue
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515481));
			}
		}
		public string fenladex_ug_timespantypeconverter_weeks
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515570));
			}
		}
		public string fenladex_ug_timespanuitypeconverter_valuestring
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515655));
			}
		}
		/// <summary>
		/// Properties are ordered by name with underscores ignored, not by topic. That is why today
		/// and tomorrow sit among time-span and standard-time entries. The keys rise in that same
		/// order, though no getter relies on it.
		/// </summary>
		public string fenladex_ug_today
		{
			get
			{
				// Traced for this property: ReadString(515756) produces a string, GetTranslation
				// receives it, and its return value is what a reader of fenladex_ug_today gets
				// back. No other member takes part.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515756));
			}
		}
		public string fenladex_ug_tokyo_standard_time
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515797));
			}
		}
		public string fenladex_ug_tomorrow
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515866));
			}
		}
		public string fenladex_ug_tonga_standard_time
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515913));
			}
		}
		public string fenladex_ug_tooltip_collapse
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(515982));
			}
		}
		/// <summary>
		/// The caption variant uses its own key, 516045, apart from fenladex_ug_tooltip_collapse at
		/// 515982. The two texts are resolved independently, and neither is built from the other.
		/// </summary>
		public string fenladex_ug_tooltip_collapse_caption
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516045));
			}
		}
		public string fenladex_ug_tooltiperrorlabel
		{
			get
			{
				// tooltiperrorlabel sits between collapse_caption and tooltip_expand because
				// underscores are ignored in the name order. With them removed, tooltiperror sorts
				// before tooltipexpand, since r comes before x.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516124));
			}
		}
		public string fenladex_ug_tooltip_expand
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516189));
			}
		}
		public string fenladex_ug_tooltip_expand_caption
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516248));
			}
		}
		public string fenladex_ug_tooltip_filter
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516323));
			}
		}
		public string fenladex_ug_tooltip_remove
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516382));
			}
		}
		/// <summary>
		/// The defaulttitle group holds five keys, 516441 to 516859. The plain title and its
		/// deadline, milestone, percentcomplete and summary variants are separate lookups, and no
		/// variant falls back to the plain title in this code.
		/// </summary>
		public string fenladex_ug_tooltipsettings_defaulttitle
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516441));
			}
		}
		public string fenladex_ug_tooltipsettings_defaulttitle_deadline
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516528));
			}
		}
		public string fenladex_ug_tooltipsettings_defaulttitle_milestone
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516633));
			}
		}
		public string fenladex_ug_tooltipsettings_defaulttitle_percentcomplete
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516740));
			}
		}
		public string fenladex_ug_tooltipsettings_defaulttitle_summary
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516859));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_completethrough
		{
			get
			{
				// The prefix properties take no arguments, so they return the prefix text alone.
				// Joining it to whatever value follows it happens outside these getters.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(516962));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_deadline
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517069));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_duration
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517162));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_finish
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517255));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_name
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517344));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_percentcomplete
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517429));
			}
		}
		public string fenladex_ug_tooltipsettings_prefix_start
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517536));
			}
		}
		public string fenladex_ug_tooltipsettingstaskdependency_prefix_dependent
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517623));
			}
		}
		public string fenladex_ug_tooltipsettingstaskdependency_prefix_predecessor
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517746));
			}
		}
		public string fenladex_ug_tooltipsettingstaskdependency_prefix_taskdependencytype
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(517873));
			}
		}
		public string fenladex_ug_tooltip_sort
		{
			get
			{
				// tooltip_sort, key 518015, follows the tooltipsettings entries for the same
				// name-order reason: with underscores removed, tooltipse sorts before tooltipso.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518015));
			}
		}
		public string fenladex_ug_two_weeks_ago
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518070));
			}
		}
		public string fenladex_ug_two_weeks_away
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518127));
			}
		}
		public string fenladex_ug_ulaanbaatar_standard_time
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518186));
			}
		}
		public string fenladex_ug_ultrabuttonactionlist_appearance_header
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518267));
			}
		}
		public string fenladex_ug_ultrabuttonactionlist_p_buttonstyle_desc
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518376));
			}
		}
		public string fenladex_ug_ultrabuttonactionlist_p_name_desc
		{
			get
			{
				// p_name_desc and p_name_text share a name stem but read different keys, 518487
				// and 518584. A caller wanting both texts must read both properties.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518487));
			}
		}
		public string fenladex_ug_ultrabuttonactionlist_p_name_text
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518584));
			}
		}
		public string fenladex_ug_ultrabuttonactionlist_p_supportthemes_desc
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518681));
			}
		}
		public string fenladex_ug_ultrabuttonactionlist_p_text_desc
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518796));
			}
		}
		public string fenladex_ug_ultracalendarinfo
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518893));
			}
		}
		public string fenladex_ug_ultracalendarinfo_exception_invalidlogicaldayduration
		{
			get
			{
				// Exception-named properties only return message text. Nothing here throws or
				// builds an exception, and no formatting is applied, so any placeholders the text
				// may carry are left for the caller to fill.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(518958));
			}
		}
		public string fenladex_ug_ultracalendarinfo_exception_invalidlogicaldayoffset
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519096));
			}
		}
		public string fenladex_ug_ultracalendarinfo_p_databindingsfornotes
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519230));
			}
		}
		public string fenladex_ug_ultracalendarinfo_tasknonworkinghourthreshold_exception_argumentoutofrange
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519341));
			}
		}
		public string fenladex_ug_ultracombo_e_valuememberandcheckstatememberaresame
		{
			get
			{
				// This property and the next carry near-identical names but read distinct keys,
				// 519521 and 519653. They are two lookups, and a caller must reference the exact
				// one it needs.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519521));
			}
		}
		public string fenladex_ug_ultracombo_e_valuemembercannotequalcheckstatemember
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519653));
			}
		}
		public string fenladex_ug_ultracombo_p_autocompletemode
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519787));
			}
		}
		public string fenladex_ug_ultradesktopalert_class_description
		{
			get
			{
				// The ultradesktopalert properties form the longest run here, from 519876 for
				// class_description to 524834 for p_treattextaslink. They run in order:
				// class_description, the e_ entries, the exception_ entries, then the p_ entries.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519876));
			}
		}
		public string fenladex_ug_ultradesktopalert_e_alertbuttonclicked
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(519977));
			}
		}
		public string fenladex_ug_ultradesktopalert_e_desktopalertclosed
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520084));
			}
		}
		public string fenladex_ug_ultradesktopalert_e_desktopalertclosing
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520191));
			}
		}
		public string fenladex_ug_ultradesktopalert_e_desktopalertlinkclicked
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520300));
			}
		}
		public string fenladex_ug_ultradesktopalert_e_dropdownbuttonclicked
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520417));
			}
		}
		public string fenladex_ug_ultradesktopalert_exception_autoclosedelay
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520530));
			}
		}
		public string fenladex_ug_ultradesktopalert_exception_cannotshowwindowwheninitializing
		{
			get
			{
				// Keys are all distinct across this class. If two properties were given the same
				// literal, they would return the same text, and nothing here would flag it.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520645));
			}
		}
		public string fenladex_ug_ultradesktopalert_exception_negativesize
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520797));
			}
		}
		public string fenladex_ug_ultradesktopalert_exception_opacity
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(520908));
			}
		}
		public string fenladex_ug_ultradesktopalert_exception_windownotopen
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521009));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_alertbuttons
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521122));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_allowmove
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521217));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_animationscrolldirectionautoclose
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521306));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_animationscrolldirectionshow
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521444));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_animationspeed
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521571));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_animationstyleautoclose
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521670));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_animationstyleshow
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521787));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_appearance
		{
			get
			{
				// p_appearance and p_appearances differ by one letter but read different keys,
				// 521894 and 521985. They are an easy pair to confuse when referencing a property
				// by name.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521894));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_appearances
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(521985));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_autoclose
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522078));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_autoclosedelay
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522167));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_buttonappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522266));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_buttonhottrackappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522369));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_buttonimagesize
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522488));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_buttonpressedappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522589));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_buttonstyle
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522706));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_captionappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522799));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_captionareaappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(522904));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_captionareaimagesize
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523017));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_captionhottrackappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523128));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_closebuttonvisible
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523249));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_dropdownbuttonvisible
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523356));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_fixedsize
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523469));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_footertextappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523558));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_footertexthottrackappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523669));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_gripareaappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523796));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_imagesize
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523903));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_mainimageareabordercolor
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(523992));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_multiplewindowdisplaystyle
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524111));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_opacity
		{
			get
			{
				// The p_opacity text (524234) and the exception_opacity text (520908) are separate
				// lookups, so the property description and the error message can be worded apart.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524234));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_style
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524319));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_textappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524400));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_texthottrackappearance
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524499));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_treatcaptionaslink
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524614));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_treatfootertextaslink
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524721));
			}
		}
		public string fenladex_ug_ultradesktopalert_p_treattextaslink
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524834));
			}
		}
		public string fenladex_ug_ultradesktopalertshowwindowinfo_exception_soundpropertyinvalidtype
		{
			get
			{
				// The showwindowinfo and windowinfo properties follow the p_ entries because name
				// order with underscores ignored puts ultradesktopalertshow and
				// ultradesktopalertwindow after ultradesktopalertp.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(524935));
			}
		}
		public string fenladex_ug_ultradesktopalertwindowinfo_exception_duplicatekey
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525099));
			}
		}
		public string fenladex_ug_ultradesktopalertwindowinfo_exception_nodesktopalert
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525231));
			}
		}
		public string fenladex_ug_ultraexpandablegroupbox_defaultaction_collapse
		{
			get
			{
				// Collapse and expand for the expandable group box read keys 525367 and 525490.
				// These are distinct from the tooltip collapse and expand keys at 515982 and
				// 516189.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525367));
			}
		}
		public string fenladex_ug_ultraexpandablegroupbox_defaultaction_expand
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525490));
			}
		}
		public string fenladex_ug_ultraganttview_activetaskchanged
		{
			get
			{
				// Changed and changing read separate keys, 525609 and 525704, as do activated and
				// activating below. Each reads its own text, so one wording can change without
				// affecting its pair.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525609));
			}
		}
		public string fenladex_ug_ultraganttview_activetaskchanging
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525704));
			}
		}
		public string fenladex_ug_ultraganttview_cellactivated
		{
			get
			{
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525801));
			}
		}
		public string fenladex_ug_ultraganttview_cellactivating
		{
			get
			{
				// Key 525888 is the highest in this class. A property added after it keeps the
				// name order only if its name sorts after cellactivating, and, like the others, it
				// needs no change to any existing getter.
				return GetTranslation(Accessors.EmbeddedStringReader.ReadString(525888));
			}
		}
	}
}
