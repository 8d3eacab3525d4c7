/*
 * Maps a fixed set of text keys to typed static accessors, one method per key, so callers get a
 * compile-time name instead of typing the key string themselves. Every method here takes the same
 * two arguments, a GlobalState and an ExecutionOptions, and forwards both unchanged to
 * GetTranslationOfKey together with a string literal identical to the method's own name. No method
 * keeps state, caches a result or transforms the returned string, so the text a caller gets
 * depends only on GetTranslationOfKey and the data behind it. The methods are ordered by ordinal
 * comparison of their keys, covering the keys from fenladex_cloud_drive_h2_par1 through
 * fenladex_cloud_email_reminder2_sent_date_utc.
 */
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
	public partial class DefaultCloudTranslations : DefaultTranslations
    {
/// <summary>
/// Shows the pattern every accessor below repeats: the owner and executionOptions arguments go
/// straight through, and the third argument is the key literal. Nothing here checks either argument
/// for null, so how a null owner or null options behaves is decided entirely inside
/// GetTranslationOfKey, not by these wrappers. The return value is handed back as-is.
/// </summary>
public static System.String fenladex_cloud_drive_h2_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			// The literal must stay spelled exactly like the method name, because callers see the
			// method name while the lookup sees only the string. For example, renaming this method
			// without changing the literal would leave callers using the new name but still
			// fetching "fenladex_cloud_drive_h2_par1".
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_h2_par1");
		}
		public static System.String fenladex_cloud_drive_how_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_how_par1");
		}
		public static System.String fenladex_cloud_drive_how_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_how_title");
		}
		public static System.String fenladex_cloud_drive_p1a_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_p1a_par1");
		}
		/// <summary>
		/// The p1b, p1c and p1d keys have no _par1 suffix while p1a does; each suffix is part of
		/// the literal itself and nothing is appended at run time, so each of these four methods
		/// asks for a distinct key.
		/// </summary>
		public static System.String fenladex_cloud_drive_p1b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_p1b");
		}
		public static System.String fenladex_cloud_drive_p1c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_p1c");
		}
		public static System.String fenladex_cloud_drive_p1d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_p1d");
		}
		public static System.String fenladex_cloud_drive_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_pd3_par2");
		}
		public static System.String fenladex_cloud_drive_stay_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_stay_par1");
		}
		public static System.String fenladex_cloud_drive_stay_title_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drive_stay_title_par1");
		}
		/// <summary>
		/// Sorts after every fenladex_cloud_drive_ key because in ordinal order the underscore
		/// (0x5F) comes before the letter c (0x63); a new key must follow the same rule to keep the
		/// listing in step with the order used throughout.
		/// </summary>
		public static System.String fenladex_cloud_drivectr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drivectr_par1");
		}
		/// <summary>
		/// The plain, _business and _personal keys are three independent lookups; none of them is
		/// built from the others, so changing the text for one has no effect on the other two.
		/// </summary>
		public static System.String fenladex_cloud_dropbox(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dropbox");
		}
		public static System.String fenladex_cloud_dropbox_business(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dropbox_business");
		}
		public static System.String fenladex_cloud_dropbox_personal(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dropbox_personal");
		}
		/// <summary>
		/// Opens a group of five keys whose suffixes are pd3_free_par1, pd3_par2, ctr_free_par1,
		/// ctr_par1 and ctr_regular_free_par1; the same five suffixes recur under the eai prefix
		/// further down, so adding a sixth variant under one prefix leaves the two groups no longer
		/// matching.
		/// </summary>
		public static System.String fenladex_cloud_drr_pd3_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drr_pd3_free_par1");
		}
		public static System.String fenladex_cloud_drr_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drr_pd3_par2");
		}
		public static System.String fenladex_cloud_drrctr_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drrctr_free_par1");
		}
		public static System.String fenladex_cloud_drrctr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drrctr_par1");
		}
		public static System.String fenladex_cloud_drrctr_regular_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_drrctr_regular_free_par1");
		}
		/// <summary>
		/// Starts the dt_ keys, which run in ordinal order: all, aria_sort_ascending,
		/// aria_sort_descending, download, filtered, first, last, length_menu, next, no_data,
		/// no_matching_data, paging_info, paging_no_data, previous, search. For example, dt_last
		/// precedes dt_length_menu because a sorts before e at the fifth character after the
		/// prefix.
		/// </summary>
		public static System.String fenladex_cloud_dt_all(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_all");
		}
		public static System.String fenladex_cloud_dt_aria_sort_ascending(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_aria_sort_ascending");
		}
		public static System.String fenladex_cloud_dt_aria_sort_descending(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_aria_sort_descending");
		}
		public static System.String fenladex_cloud_dt_download(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_download");
		}
		public static System.String fenladex_cloud_dt_filtered(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_filtered");
		}
		public static System.String fenladex_cloud_dt_first(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_first");
		}
		public static System.String fenladex_cloud_dt_last(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_last");
		}
		public static System.String fenladex_cloud_dt_length_menu(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_length_menu");
		}
		public static System.String fenladex_cloud_dt_next(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_next");
		}
		/// <summary>
		/// no_data and no_matching_data are separate keys with separate methods; picking between
		/// them is left to the caller, since neither method inspects any data to decide which text
		/// applies.
		/// </summary>
		public static System.String fenladex_cloud_dt_no_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_no_data");
		}
		public static System.String fenladex_cloud_dt_no_matching_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_no_matching_data");
		}
		public static System.String fenladex_cloud_dt_paging_info(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_paging_info");
		}
		public static System.String fenladex_cloud_dt_paging_no_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_paging_no_data");
		}
		public static System.String fenladex_cloud_dt_previous(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_previous");
		}
		public static System.String fenladex_cloud_dt_search(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dt_search");
		}
		/// <summary>
		/// The _utc variant is its own key, not a conversion of the first; neither method takes or
		/// formats a date value, so any date shown next to the returned text is joined to it by the
		/// caller.
		/// </summary>
		public static System.String fenladex_cloud_due_date(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_due_date");
		}
		public static System.String fenladex_cloud_due_date_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_due_date_utc");
		}
		/// <summary>
		/// The dummy keys are ordinary lookups like every other method here; they follow
		/// due_date_utc in ordinal order because m sorts after e at the third letter after the
		/// prefix.
		/// </summary>
		public static System.String fenladex_cloud_dummy(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dummy");
		}
		public static System.String fenladex_cloud_dummy_shuffle_results(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dummy_shuffle_results");
		}
		public static System.String fenladex_cloud_dummy_shuffle_results_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dummy_shuffle_results_tip");
		}
		public static System.String fenladex_cloud_dunning_level(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dunning_level");
		}
		/// <summary>
		/// The duration keys come in _ms and _sec pairs for clock, cpu, io, sleep and the
		/// unprefixed form, ten keys in all. No method takes a duration, chooses a unit or formats
		/// a number, so a caller holding 1500 milliseconds decides itself whether to call the _ms
		/// or the _sec accessor and combines the number with the returned text.
		/// </summary>
		public static System.String fenladex_cloud_duration_clock_ms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_clock_ms");
		}
		public static System.String fenladex_cloud_duration_clock_sec(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_clock_sec");
		}
		public static System.String fenladex_cloud_duration_cpu_ms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_cpu_ms");
		}
		public static System.String fenladex_cloud_duration_cpu_sec(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_cpu_sec");
		}
		public static System.String fenladex_cloud_duration_io_ms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_io_ms");
		}
		public static System.String fenladex_cloud_duration_io_sec(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_io_sec");
		}
		/// <summary>
		/// duration_ms and duration_sec sort after the io pair and before the sleep pair because
		/// ordinal comparison looks at the first differing character: m and s fall between i and
		/// the second s of sleep at that position.
		/// </summary>
		public static System.String fenladex_cloud_duration_ms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_ms");
		}
		public static System.String fenladex_cloud_duration_sec(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_sec");
		}
		public static System.String fenladex_cloud_duration_sleep_ms(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_sleep_ms");
		}
		public static System.String fenladex_cloud_duration_sleep_sec(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_duration_sleep_sec");
		}
		/// <summary>
		/// The numbered dvr keys present here are 015, 016, 017, 018, 020, 021, 054 and 055; the
		/// numbers are not consecutive, so a caller cannot assume an accessor exists for a number
		/// between two listed ones. Within each number the key names differ: some pair a _hint with
		/// a _user_message, others with _user_message_par1 or _msg_par1.
		/// </summary>
		public static System.String fenladex_cloud_dvr015_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr015_user_message");
		}
		public static System.String fenladex_cloud_dvr016_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr016_user_message");
		}
		/// <summary>
		/// For number 017 three keys exist, _hint, _user_message and _user_message_par1, each with
		/// its own method; calling the plain _user_message accessor never returns the _par1 text or
		/// the reverse.
		/// </summary>
		public static System.String fenladex_cloud_dvr017_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr017_hint");
		}
		public static System.String fenladex_cloud_dvr017_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr017_user_message");
		}
		public static System.String fenladex_cloud_dvr017_user_message_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr017_user_message_par1");
		}
		public static System.String fenladex_cloud_dvr018_user_message(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr018_user_message");
		}
		public static System.String fenladex_cloud_dvr020_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr020_hint");
		}
		public static System.String fenladex_cloud_dvr020_user_message_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr020_user_message_par1");
		}
		public static System.String fenladex_cloud_dvr021_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr021_hint");
		}
		public static System.String fenladex_cloud_dvr021_user_message_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr021_user_message_par1");
		}
		public static System.String fenladex_cloud_dvr054_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr054_hint");
		}
		/// <summary>
		/// From 054 onward the message suffix is _msg_par1 rather than _user_message_par1, so the
		/// accessor name has to be copied exactly when switching between numbered keys.
		/// </summary>
		public static System.String fenladex_cloud_dvr054_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr054_msg_par1");
		}
		public static System.String fenladex_cloud_dvr055_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr055_hint");
		}
		public static System.String fenladex_cloud_dvr055_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dvr055_msg_par1");
		}
		/// <summary>
		/// Mirrors the five-key group under the drr prefix with identical suffixes; each of the ten
		/// methods still passes its own full literal, so the shared suffixes are not combined or
		/// derived anywhere.
		/// </summary>
		public static System.String fenladex_cloud_eai_pd3_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eai_pd3_free_par1");
		}
		public static System.String fenladex_cloud_eai_pd3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eai_pd3_par2");
		}
		public static System.String fenladex_cloud_eaictr_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eaictr_free_par1");
		}
		public static System.String fenladex_cloud_eaictr_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eaictr_par1");
		}
		public static System.String fenladex_cloud_eaictr_regular_free_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eaictr_regular_free_par1");
		}
		/// <summary>
		/// The key name ends in _colon, but these methods do not add any punctuation; whatever
		/// characters the returned string holds come from the translation data alone.
		/// </summary>
		public static System.String fenladex_cloud_ean_colon(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ean_colon");
		}
		public static System.String fenladex_cloud_easyflex(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_easyflex");
		}
		public static System.String fenladex_cloud_ecb_exchange_rates(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ecb_exchange_rates");
		}
		/// <summary>
		/// The edit keys come as a base key and a _par1 variant for both data_container and
		/// database. edit_data_container_par1 sorts before edit_database because after "edit_data"
		/// the underscore sorts ahead of b.
		/// </summary>
		public static System.String fenladex_cloud_edit_data_container(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edit_data_container");
		}
		public static System.String fenladex_cloud_edit_data_container_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edit_data_container_par1");
		}
		public static System.String fenladex_cloud_edit_database(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edit_database");
		}
		public static System.String fenladex_cloud_edit_database_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edit_database_par1");
		}
		/// <summary>
		/// The edm keys run without gaps from 133 to 142, each number with a _hint key and one
		/// message key. The message key is _msg_par1 for 133, 136, 138, 139, 140 and 141, and plain
		/// _msg for 134, 135, 137 and 142; for example, the message for 134 is reached only through
		/// fenladex_cloud_edm134_msg, since no edm134_msg_par1 accessor is declared.
		/// </summary>
		public static System.String fenladex_cloud_edm133_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm133_hint");
		}
		public static System.String fenladex_cloud_edm133_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm133_msg_par1");
		}
		public static System.String fenladex_cloud_edm134_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm134_hint");
		}
		/// <summary>
		/// A plain _msg key, unlike its neighbours 133 and 136; a caller written against the
		/// _msg_par1 shape must use this name instead.
		/// </summary>
		public static System.String fenladex_cloud_edm134_msg(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm134_msg");
		}
		public static System.String fenladex_cloud_edm135_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm135_hint");
		}
		public static System.String fenladex_cloud_edm135_msg(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm135_msg");
		}
		public static System.String fenladex_cloud_edm136_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm136_hint");
		}
		public static System.String fenladex_cloud_edm136_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm136_msg_par1");
		}
		public static System.String fenladex_cloud_edm137_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm137_hint");
		}
		public static System.String fenladex_cloud_edm137_msg(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm137_msg");
		}
		public static System.String fenladex_cloud_edm138_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm138_hint");
		}
		public static System.String fenladex_cloud_edm138_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm138_msg_par1");
		}
		public static System.String fenladex_cloud_edm139_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm139_hint");
		}
		public static System.String fenladex_cloud_edm139_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm139_msg_par1");
		}
		public static System.String fenladex_cloud_edm140_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm140_hint");
		}
		public static System.String fenladex_cloud_edm140_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm140_msg_par1");
		}
		public static System.String fenladex_cloud_edm141_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm141_hint");
		}
		public static System.String fenladex_cloud_edm141_msg_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm141_msg_par1");
		}
		public static System.String fenladex_cloud_edm142_hint(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm142_hint");
		}
		/// <summary>
		/// Last of the edm sequence; like 134, 135 and 137 it uses the plain _msg suffix.
		/// </summary>
		public static System.String fenladex_cloud_edm142_msg(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_edm142_msg");
		}
		/// <summary>
		/// The _dot suffix is part of the key only; no period is added or removed by this method.
		/// </summary>
		public static System.String fenladex_cloud_eff_large_tables_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_eff_large_tables_dot");
		}
		/// <summary>
		/// Begins the email keys, whose ordinal order puts the bare key first, then email_address
		/// and its _reset_tip and _tip variants, then the email_invoice_ keys, then the reminder
		/// keys.
		/// </summary>
		public static System.String fenladex_cloud_email(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email");
		}
		public static System.String fenladex_cloud_email_address(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_address");
		}
		public static System.String fenladex_cloud_email_address_reset_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_address_reset_tip");
		}
		public static System.String fenladex_cloud_email_address_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_address_tip");
		}
		/// <summary>
		/// The trailing _0 is a literal part of the key and not an index; this method takes no
		/// number, so the same key is requested on every call.
		/// </summary>
		public static System.String fenladex_cloud_email_invoice_0(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_invoice_0");
		}
		public static System.String fenladex_cloud_email_invoice_address(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_invoice_address");
		}
		public static System.String fenladex_cloud_email_invoice_not_used(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_invoice_not_used");
		}
		/// <summary>
		/// The three _sent_date_utc keys, for the invoice, the first reminder and the second
		/// reminder, are independent lookups; none takes a date, so any timestamp displayed
		/// alongside the text is supplied by the caller.
		/// </summary>
		public static System.String fenladex_cloud_email_invoice_sent_date_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_invoice_sent_date_utc");
		}
		public static System.String fenladex_cloud_email_reminder1_sent_date_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_reminder1_sent_date_utc");
		}
		/// <summary>
		/// Final accessor in this part of the class and the highest key in its ordinal range; a key
		/// sorting after it belongs after this method to keep that order.
		/// </summary>
		public static System.String fenladex_cloud_email_reminder2_sent_date_utc(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{ 
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_email_reminder2_sent_date_utc");
		}
    }
}
