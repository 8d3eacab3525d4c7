/*
 * Exposes one read-only string property per translation key, all in one partial piece of the
 * Translations class. Every getter has the same two-step body: it passes a fixed integer to
 * Accessors.EmbeddedStringReader.ReadString, then hands that call's result to GetTranslation and
 * returns whatever comes back. No field, cache or other state is declared here, so each property
 * read repeats both calls. The properties have no dependence on each other and need no particular
 * call order.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Helper class for easy access the of the resource strings.
  /// </summary>
  public partial class Translations : TranslationsBase
  {
    /// <summary>
    /// Reading this property evaluates ReadString(171149) first, because C# evaluates a method
    /// argument before the call. GetTranslation only ever sees the string that ReadString produced.
    /// Neither this getter nor any of those below checks that string or the returned value, so
    /// callers get exactly what GetTranslation yields.
    /// </summary>
    public string fenladex_eol_students_city { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171149)); } }
    public string fenladex_eol_students_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171208)); } }
    /// <summary>
    /// The integer is the only thing that links a property to its text. Two properties that shared
    /// an integer would return the same text. A typo in the number still compiles, so such an error
    /// shows up only when the text is displayed.
    /// </summary>
    public string fenladex_eol_students_country_of_birth { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171267)); } }
    public string fenladex_eol_students_date_of_deregistration { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171350)); } }
    public string fenladex_eol_students_date_type_of_stay { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171445)); } }
    public string fenladex_eol_students_denomination { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171530)); } }
    public string fenladex_eol_students_educational_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171605)); } }
    public string fenladex_eol_students_educational_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171692)); } }
    /// <summary>
    /// Property names such as this one's "periode" spelling are kept exactly as written. Callers
    /// bind to these identifiers by name, so renaming one breaks every use of it at compile time,
    /// even if the integer stays the same.
    /// </summary>
    public string fenladex_eol_students_end_date_training_periode { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171775)); } }
    public string fenladex_eol_students_extra_medical_account { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171876)); } }
    public string fenladex_eol_students_first_day_at_school { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(171969)); } }
    public string fenladex_eol_students_first_lesson_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172058)); } }
    public string fenladex_eol_students_first_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172143)); } }
    public string fenladex_eol_students_full_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172214)); } }
    public string fenladex_eol_students_gender { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172283)); } }
    /// <summary>
    /// Like every getter here, this one has a single expression body and no setter. Assigning to
    /// the property is a compile error, and no two reads share state, so reading from several
    /// threads adds no shared data of this class's own.
    /// </summary>
    public string fenladex_eol_students_general_practioner { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172346)); } }
    public string fenladex_eol_students_health_insurance_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172433)); } }
    public string fenladex_eol_students_id { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172530)); } }
    public string fenladex_eol_students_last_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172585)); } }
    public string fenladex_eol_students_middle_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172654)); } }
    public string fenladex_eol_students_nationality { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172727)); } }
    public string fenladex_eol_students_nick_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172800)); } }
    public string fenladex_eol_students_parent_status { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172869)); } }
    /// <summary>
    /// The properties appear in ordinal alphabetical order of their names, and the integers grow
    /// from each property to the next. Putting a new key at its sorted place keeps both sequences
    /// in step. Nothing in the code enforces that order; it is only kept by convention.
    /// </summary>
    public string fenladex_eol_students_pgnstudent_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(172946)); } }
    public string fenladex_eol_students_phone { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173031)); } }
    public string fenladex_eol_students_postcode { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173092)); } }
    public string fenladex_eol_students_pre_school_program { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173159)); } }
    public string fenladex_eol_students_residential { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173246)); } }
    public string fenladex_eol_students_school_careers { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173319)); } }
    public string fenladex_eol_students_school_drink { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173398)); } }
    public string fenladex_eol_students_school_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173473)); } }
    public string fenladex_eol_students_second_nationality { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173546)); } }
    public string fenladex_eol_students_social_security_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173633)); } }
    /// <summary>
    /// The four start_date properties from here on differ only in their name suffix and their
    /// integer. Each is independent of the others, so reading one does not affect what the others
    /// return.
    /// </summary>
    public string fenladex_eol_students_start_date_didactic_age { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173728)); } }
    public string fenladex_eol_students_start_date_educational_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173825)); } }
    public string fenladex_eol_students_start_date_school_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(173930)); } }
    public string fenladex_eol_students_start_date_training_periode { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174025)); } }
    public string fenladex_eol_students_street_number_indication { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174130)); } }
    public string fenladex_eol_students_street_number_location { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174229)); } }
    /// <summary>
    /// The student_ names sort after street_number_ because 'u' follows 'r'. That explains where
    /// they sit in the alphabetical sequence.
    /// </summary>
    public string fenladex_eol_students_student_handicaps { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174324)); } }
    public string fenladex_eol_students_student_relations { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174409)); } }
    public string fenladex_eol_students_student_state { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174494)); } }
    public string fenladex_eol_students_training_period_company { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174571)); } }
    public string fenladex_eol_students_transport_company { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174668)); } }
    public string fenladex_eol_students_transport_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174753)); } }
    public string fenladex_eol_students_type_of_stay { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174832)); } }
    public string fenladex_eol_students_voadvice { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174907)); } }
    /// <summary>
    /// The singular and plural forms, subcontractpurchaseorder and subcontractpurchaseorders, are
    /// separate properties with separate integers. Their texts come from different ReadString
    /// calls, so they can differ. The same pairing repeats below for subscription,
    /// subscriptiontype, timetransaction, title, topic, trackingnumber, useradministration,
    /// userprofile and users.
    /// </summary>
    public string fenladex_eol_subcontractpurchaseorder { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(174974)); } }
    public string fenladex_eol_subcontractpurchaseorders { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175055)); } }
    /// <summary>
    /// Longer keys that share a prefix, such as subcontractpurchaseorders_assign_supplier_via, sort
    /// directly after the shorter plural key. The shorter name is a prefix of the longer one and so
    /// orders first.
    /// </summary>
    public string fenladex_eol_subcontractpurchaseorders_assign_supplier_via { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175138)); } }
    public string fenladex_eol_subcontractpurchaseorders_requirements { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175261)); } }
    /// <summary>
    /// The subscriptions_ group begins here. As everywhere in this class, each name maps to exactly
    /// one integer, and the property carries no other logic.
    /// </summary>
    public string fenladex_eol_subscription { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175370)); } }
    public string fenladex_eol_subscriptions { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175427)); } }
    public string fenladex_eol_subscriptions_cancellation_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175486)); } }
    public string fenladex_eol_subscriptions_contact { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175581)); } }
    public string fenladex_eol_subscriptions_customer_ponumber { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175656)); } }
    public string fenladex_eol_subscriptions_description { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175751)); } }
    public string fenladex_eol_subscriptions_end_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175834)); } }
    public string fenladex_eol_subscriptions_entry_id { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175911)); } }
    public string fenladex_eol_subscriptions_invoiced_to { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(175988)); } }
    public string fenladex_eol_subscriptions_notes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176071)); } }
    public string fenladex_eol_subscriptions_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176142)); } }
    public string fenladex_eol_subscriptions_ordered_by { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176215)); } }
    public string fenladex_eol_subscriptions_payment_condition { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176296)); } }
    public string fenladex_eol_subscriptions_start_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176391)); } }
    public string fenladex_eol_subscriptions_subscription_classification { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176472)); } }
    public string fenladex_eol_subscriptions_subscription_line { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176587)); } }
    public string fenladex_eol_subscriptions_subscription_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176682)); } }
    /// <summary>
    /// The subscriptiontype keys come after all subscriptions_ keys. This is because 't' in
    /// "subscriptiontype" follows 's' in "subscriptions" at the first position where the names
    /// differ.
    /// </summary>
    public string fenladex_eol_subscriptiontype { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176777)); } }
    public string fenladex_eol_subscriptiontypes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176842)); } }
    public string fenladex_eol_subscriptiontypes_active { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176909)); } }
    public string fenladex_eol_subscriptiontypes_automatic_prolongation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(176990)); } }
    public string fenladex_eol_subscriptiontypes_cancellation_period { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177103)); } }
    public string fenladex_eol_subscriptiontypes_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177210)); } }
    public string fenladex_eol_subscriptiontypes_covering_letter_layout { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177287)); } }
    public string fenladex_eol_subscriptiontypes_description { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177400)); } }
    public string fenladex_eol_subscriptiontypes_ext_cancellation_period { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177491)); } }
    public string fenladex_eol_subscriptiontypes_ext_subscription_period { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177606)); } }
    public string fenladex_eol_subscriptiontypes_invoice_period { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177721)); } }
    public string fenladex_eol_subscriptiontypes_note { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177818)); } }
    public string fenladex_eol_subscriptiontypes_subscription_layout { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(177895)); } }
    public string fenladex_eol_subscriptiontypes_subscription_period { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178002)); } }
    /// <summary>
    /// Worked trace: reading fenladex_eol_timetransaction calls ReadString(178109), passes the
    /// result to GetTranslation and returns what it gives back. A second read makes both calls
    /// again instead of reusing the first result.
    /// </summary>
    public string fenladex_eol_timetransaction { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178109)); } }
    public string fenladex_eol_timetransactions { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178172)); } }
    public string fenladex_eol_timetransactions_account { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178237)); } }
    public string fenladex_eol_timetransactions_activity { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178318)); } }
    public string fenladex_eol_timetransactions_attachment { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178401)); } }
    public string fenladex_eol_timetransactions_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178488)); } }
    public string fenladex_eol_timetransactions_employee { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178563)); } }
    public string fenladex_eol_timetransactions_item { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178646)); } }
    public string fenladex_eol_timetransactions_note { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178721)); } }
    public string fenladex_eol_timetransactions_number { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178796)); } }
    public string fenladex_eol_timetransactions_price { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178875)); } }
    public string fenladex_eol_timetransactions_project { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(178952)); } }
    public string fenladex_eol_timetransactions_quantity { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179033)); } }
    public string fenladex_eol_timetransactions_status { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179116)); } }
    /// <summary>
    /// The title keys follow timetransactions_status because "title" differs from
    /// "timetransactions" at its third letter, and 't' follows 'm' there.
    /// </summary>
    public string fenladex_eol_title { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179195)); } }
    public string fenladex_eol_titles { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179238)); } }
    public string fenladex_eol_titles_abbreviation { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179283)); } }
    public string fenladex_eol_titles_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179354)); } }
    public string fenladex_eol_titles_description { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179409)); } }
    public string fenladex_eol_titles_gender { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179478)); } }
    public string fenladex_eol_titles_heading { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179537)); } }
    public string fenladex_eol_titles_language { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179598)); } }
    /// <summary>
    /// The topics_ group runs to topics_ts_u. The ts_d and ts_u suffixes are kept exactly as named;
    /// each is simply one more key with its own integer.
    /// </summary>
    public string fenladex_eol_topic { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179661)); } }
    public string fenladex_eol_topics { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179704)); } }
    public string fenladex_eol_topics_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179749)); } }
    public string fenladex_eol_topics_count { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179804)); } }
    public string fenladex_eol_topics_data { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179861)); } }
    public string fenladex_eol_topics_node { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179916)); } }
    public string fenladex_eol_topics_pagesize { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(179971)); } }
    public string fenladex_eol_topics_parameters { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180034)); } }
    /// <summary>
    /// The ts_d and ts_u getters are ordinary single-call properties like the rest. Their names
    /// mark no difference in behaviour.
    /// </summary>
    public string fenladex_eol_topics_ts_d { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180101)); } }
    public string fenladex_eol_topics_ts_u { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180156)); } }
    /// <summary>
    /// The trackingnumber keys come after topics because 'r' follows 'o' at the second letter.
    /// </summary>
    public string fenladex_eol_trackingnumber { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180211)); } }
    public string fenladex_eol_trackingnumbers { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180272)); } }
    /// <summary>
    /// The five class_ properties are numbered 01 to 05 with leading zeros. That padding keeps
    /// their names in numeric order under ordinal sorting, and their integers rise in the same
    /// order. A sixth would follow class_05 and come before trackingnumbers_code.
    /// </summary>
    public string fenladex_eol_trackingnumbers_class_01 { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180335)); } }
    public string fenladex_eol_trackingnumbers_class_02 { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180416)); } }
    public string fenladex_eol_trackingnumbers_class_03 { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180497)); } }
    public string fenladex_eol_trackingnumbers_class_04 { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180578)); } }
    public string fenladex_eol_trackingnumbers_class_05 { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180659)); } }
    public string fenladex_eol_trackingnumbers_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180740)); } }
    public string fenladex_eol_trackingnumbers_description { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180813)); } }
    public string fenladex_eol_trackingnumbers_id { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180900)); } }
    public string fenladex_eol_trackingnumbers_notes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(180969)); } }
    public string fenladex_eol_trackingnumbers_status { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181044)); } }
    public string fenladex_eol_trackingnumbers_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181121)); } }
    /// <summary>
    /// The user group starts with the bare key. It is followed by useradministration and
    /// userprofile, then users, because 'a' and 'p' both come before 's' in ordinal comparison.
    /// </summary>
    public string fenladex_eol_user { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181194)); } }
    public string fenladex_eol_useradministration { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181235)); } }
    public string fenladex_eol_useradministrations { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181304)); } }
    /// <summary>
    /// Each useradministrations_ property, like the others, gives only text looked up by key. It
    /// holds no link to any record and has no link to the other useradministrations_ properties.
    /// </summary>
    public string fenladex_eol_useradministrations_administration { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181375)); } }
    public string fenladex_eol_useradministrations_end_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181476)); } }
    public string fenladex_eol_useradministrations_id { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181565)); } }
    public string fenladex_eol_useradministrations_user { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181642)); } }
    /// <summary>
    /// The userprofile keys sit between useradministrations_user and users, in line with the
    /// ordinal order described above.
    /// </summary>
    public string fenladex_eol_userprofile { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181723)); } }
    public string fenladex_eol_userprofiles { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181778)); } }
    public string fenladex_eol_userprofiles_code { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181835)); } }
    public string fenladex_eol_userprofiles_description { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181902)); } }
    /// <summary>
    /// The users_ group closes the class body, and its integers are the largest in this class. A
    /// key sorting after users_end_date would go below it with a larger integer, if the ascending
    /// pattern is kept.
    /// </summary>
    public string fenladex_eol_users { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(181983)); } }
    public string fenladex_eol_users_authentication { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(182026)); } }
    public string fenladex_eol_users_birth_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(182099)); } }
    /// <summary>
    /// The last property works the same way: ReadString(182164) is evaluated first, then
    /// GetTranslation receives its result, and that value is returned unchanged to the caller.
    /// </summary>
    public string fenladex_eol_users_end_date { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(182164)); } }
  }
}
