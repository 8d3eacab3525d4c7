/*
 * Exposes a long run of read-only string properties whose getters each pass one fixed integer
 * literal to Accessors.EmbeddedStringReader.ReadString and return that call's result unchanged.
 * The getters keep no field, cache or other state, so every read of a property makes a fresh
 * ReadString call with the same argument. The literals rise strictly from the first property to
 * the last, so no two properties pass the same value. The getters catch no exceptions and test no
 * return value, so whatever the reader returns or throws reaches the caller directly.
 */
namespace Draritix.Producer.Data
{
  public partial class TranslationKeys : Draritix.Data.ITranslationKeys
  {
    /// <summary>
    /// Like every property in this class, this one has only a getter, so callers can read the
    /// string but can never assign it; its argument 174025 is the smallest literal passed anywhere
    /// here.
    /// </summary>
    public string fenladex_eol_students_start_date_training_periode
    {
      // The result of ReadString is returned with no conversion, trimming or fallback, so if the
      // reader returns null the caller receives null, because nothing in this getter checks for
      // it.
      get { return Accessors.EmbeddedStringReader.ReadString(174025); }
    }
    public string fenladex_eol_students_street_number_indication
    {
      // The literals do not follow a fixed stride: 174130 is 105 past 174025, and the next one,
      // 174229, is 99 past this one. Each value is written out in full rather than computed from
      // its neighbour.
      get { return Accessors.EmbeddedStringReader.ReadString(174130); }
    }
    public string fenladex_eol_students_street_number_location
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174229); }
    }
    public string fenladex_eol_students_student_handicaps
    {
      // Reading this property twice calls ReadString(174324) twice, because no backing field holds
      // the first result; a caller that needs the value repeatedly would have to store it itself.
      get { return Accessors.EmbeddedStringReader.ReadString(174324); }
    }
    public string fenladex_eol_students_student_relations
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174409); }
    }
    public string fenladex_eol_students_student_state
    {
      // Any exception thrown inside ReadString passes straight out of this getter to the code that
      // read the property, because the getter has no try or catch around the call.
      get { return Accessors.EmbeddedStringReader.ReadString(174494); }
    }
    public string fenladex_eol_students_training_period_company
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174571); }
    }
    public string fenladex_eol_students_transport_company
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174668); }
    }
    public string fenladex_eol_students_transport_type
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174753); }
    }
    public string fenladex_eol_students_type_of_stay
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174832); }
    }
    public string fenladex_eol_students_voadvice
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174907); }
    }
    /// <summary>
    /// The property names take a new prefix from here on, but the pattern stays the same: 174974 is
    /// larger than the 174907 passed by the property just above.
    /// </summary>
    public string fenladex_eol_subcontractpurchaseorder
    {
      get { return Accessors.EmbeddedStringReader.ReadString(174974); }
    }
    public string fenladex_eol_subcontractpurchaseorders
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175055); }
    }
    public string fenladex_eol_subcontractpurchaseorders_assign_supplier_via
    {
      // The step from 175138 to the next literal, 175261, is 123, the largest gap between
      // neighbouring arguments in this class. The getter only forwards its own literal, so the
      // size of a gap has no effect on what it does.
      get { return Accessors.EmbeddedStringReader.ReadString(175138); }
    }
    public string fenladex_eol_subcontractpurchaseorders_requirements
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175261); }
    }
    /// <summary>
    /// Worked case for the subscription properties: reading fenladex_eol_subscriptions_end_date
    /// calls ReadString(175834) and returns that string, and reading
    /// fenladex_eol_subscriptions_start_date calls ReadString(176391) in the same way.
    /// </summary>
    public string fenladex_eol_subscription
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175370); }
    }
    public string fenladex_eol_subscriptions
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175427); }
    }
    public string fenladex_eol_subscriptions_cancellation_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175486); }
    }
    public string fenladex_eol_subscriptions_contact
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175581); }
    }
    public string fenladex_eol_subscriptions_customer_ponumber
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175656); }
    }
    public string fenladex_eol_subscriptions_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175751); }
    }
    public string fenladex_eol_subscriptions_end_date
    {
      // Each property name matches exactly one literal, and each literal appears in exactly one
      // getter in this class. Renaming a property therefore leaves its argument untouched, while
      // changing a literal changes only what is handed to the reader for that one name.
      get { return Accessors.EmbeddedStringReader.ReadString(175834); }
    }
    public string fenladex_eol_subscriptions_entry_id
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175911); }
    }
    public string fenladex_eol_subscriptions_invoiced_to
    {
      get { return Accessors.EmbeddedStringReader.ReadString(175988); }
    }
    public string fenladex_eol_subscriptions_notes
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176071); }
    }
    public string fenladex_eol_subscriptions_number
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176142); }
    }
    public string fenladex_eol_subscriptions_ordered_by
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176215); }
    }
    public string fenladex_eol_subscriptions_payment_condition
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176296); }
    }
    public string fenladex_eol_subscriptions_start_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176391); }
    }
    public string fenladex_eol_subscriptions_subscription_classification
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176472); }
    }
    public string fenladex_eol_subscriptions_subscription_line
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176587); }
    }
    public string fenladex_eol_subscriptions_subscription_type
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176682); }
    }
    /// <summary>
    /// The singular name here and its plural form below are separate properties with separate
    /// arguments, 176777 and 176842. Neither is derived from the other, and the same holds for
    /// every singular and plural pair in this class.
    /// </summary>
    public string fenladex_eol_subscriptiontype
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176777); }
    }
    public string fenladex_eol_subscriptiontypes
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176842); }
    }
    public string fenladex_eol_subscriptiontypes_active
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176909); }
    }
    public string fenladex_eol_subscriptiontypes_automatic_prolongation
    {
      get { return Accessors.EmbeddedStringReader.ReadString(176990); }
    }
    /// <summary>
    /// Names that overlap still get unrelated arguments: ..._cancellation_period passes 177103
    /// while ..._ext_cancellation_period passes 177491, several properties further on.
    /// </summary>
    public string fenladex_eol_subscriptiontypes_cancellation_period
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177103); }
    }
    public string fenladex_eol_subscriptiontypes_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177210); }
    }
    public string fenladex_eol_subscriptiontypes_covering_letter_layout
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177287); }
    }
    public string fenladex_eol_subscriptiontypes_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177400); }
    }
    public string fenladex_eol_subscriptiontypes_ext_cancellation_period
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177491); }
    }
    public string fenladex_eol_subscriptiontypes_ext_subscription_period
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177606); }
    }
    public string fenladex_eol_subscriptiontypes_invoice_period
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177721); }
    }
    public string fenladex_eol_subscriptiontypes_note
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177818); }
    }
    public string fenladex_eol_subscriptiontypes_subscription_layout
    {
      get { return Accessors.EmbeddedStringReader.ReadString(177895); }
    }
    public string fenladex_eol_subscriptiontypes_subscription_period
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178002); }
    }
    public string fenladex_eol_timetransaction
    {
      // The time transaction getters run from 178109 for the singular key up to 179116 for
      // ..._status. Each of them issues one ReadString call per read, with nothing shared between
      // them.
      get { return Accessors.EmbeddedStringReader.ReadString(178109); }
    }
    public string fenladex_eol_timetransactions
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178172); }
    }
    public string fenladex_eol_timetransactions_account
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178237); }
    }
    public string fenladex_eol_timetransactions_activity
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178318); }
    }
    public string fenladex_eol_timetransactions_attachment
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178401); }
    }
    public string fenladex_eol_timetransactions_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178488); }
    }
    public string fenladex_eol_timetransactions_employee
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178563); }
    }
    public string fenladex_eol_timetransactions_item
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178646); }
    }
    public string fenladex_eol_timetransactions_note
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178721); }
    }
    public string fenladex_eol_timetransactions_number
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178796); }
    }
    public string fenladex_eol_timetransactions_price
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178875); }
    }
    public string fenladex_eol_timetransactions_project
    {
      get { return Accessors.EmbeddedStringReader.ReadString(178952); }
    }
    public string fenladex_eol_timetransactions_quantity
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179033); }
    }
    public string fenladex_eol_timetransactions_status
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179116); }
    }
    /// <summary>
    /// The step from 179195 here to 179238 for the next property is 43, among the smallest gaps in
    /// this class. Nothing in the getters depends on that spacing.
    /// </summary>
    public string fenladex_eol_title
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179195); }
    }
    public string fenladex_eol_titles
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179238); }
    }
    public string fenladex_eol_titles_abbreviation
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179283); }
    }
    public string fenladex_eol_titles_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179354); }
    }
    public string fenladex_eol_titles_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179409); }
    }
    public string fenladex_eol_titles_gender
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179478); }
    }
    public string fenladex_eol_titles_heading
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179537); }
    }
    public string fenladex_eol_titles_language
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179598); }
    }
    public string fenladex_eol_topic
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179661); }
    }
    public string fenladex_eol_topics
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179704); }
    }
    public string fenladex_eol_topics_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179749); }
    }
    public string fenladex_eol_topics_count
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179804); }
    }
    public string fenladex_eol_topics_data
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179861); }
    }
    public string fenladex_eol_topics_node
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179916); }
    }
    public string fenladex_eol_topics_pagesize
    {
      get { return Accessors.EmbeddedStringReader.ReadString(179971); }
    }
    public string fenladex_eol_topics_parameters
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180034); }
    }
    public string fenladex_eol_topics_ts_d
    {
      // Even the shortest names, such as fenladex_eol_topics_ts_d with 180101 and
      // fenladex_eol_topics_ts_u with 180156 below, use the same single-call getter with no
      // special handling.
      get { return Accessors.EmbeddedStringReader.ReadString(180101); }
    }
    public string fenladex_eol_topics_ts_u
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180156); }
    }
    public string fenladex_eol_trackingnumber
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180211); }
    }
    public string fenladex_eol_trackingnumbers
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180272); }
    }
    /// <summary>
    /// The five numbered class properties pass 180335, 180416, 180497, 180578 and 180659, each
    /// exactly 81 above the one before. The getters do not compute these values from the suffix;
    /// each is a literal of its own.
    /// </summary>
    public string fenladex_eol_trackingnumbers_class_01
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180335); }
    }
    public string fenladex_eol_trackingnumbers_class_02
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180416); }
    }
    public string fenladex_eol_trackingnumbers_class_03
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180497); }
    }
    public string fenladex_eol_trackingnumbers_class_04
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180578); }
    }
    public string fenladex_eol_trackingnumbers_class_05
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180659); }
    }
    public string fenladex_eol_trackingnumbers_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180740); }
    }
    public string fenladex_eol_trackingnumbers_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180813); }
    }
    /// <summary>
    /// Reading fenladex_eol_trackingnumbers_id returns ReadString(180900), one more instance of the
    /// rule that a read performs one reader call with a constant argument and no extra logic.
    /// </summary>
    public string fenladex_eol_trackingnumbers_id
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180900); }
    }
    public string fenladex_eol_trackingnumbers_notes
    {
      get { return Accessors.EmbeddedStringReader.ReadString(180969); }
    }
    public string fenladex_eol_trackingnumbers_status
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181044); }
    }
    public string fenladex_eol_trackingnumbers_type
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181121); }
    }
    /// <summary>
    /// This property passes 181194 and the next one passes 181235, a step of 41, the smallest gap
    /// between neighbouring literals in this class.
    /// </summary>
    public string fenladex_eol_user
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181194); }
    }
    public string fenladex_eol_useradministration
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181235); }
    }
    public string fenladex_eol_useradministrations
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181304); }
    }
    public string fenladex_eol_useradministrations_administration
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181375); }
    }
    /// <summary>
    /// The literals for these properties ascend in the order the properties are written: 181375,
    /// then 181476 here, then 181565 and 181642 below.
    /// </summary>
    public string fenladex_eol_useradministrations_end_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181476); }
    }
    public string fenladex_eol_useradministrations_id
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181565); }
    }
    public string fenladex_eol_useradministrations_user
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181642); }
    }
    public string fenladex_eol_userprofile
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181723); }
    }
    public string fenladex_eol_userprofiles
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181778); }
    }
    public string fenladex_eol_userprofiles_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181835); }
    }
    public string fenladex_eol_userprofiles_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181902); }
    }
    public string fenladex_eol_users
    {
      get { return Accessors.EmbeddedStringReader.ReadString(181983); }
    }
    public string fenladex_eol_users_authentication
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182026); }
    }
    public string fenladex_eol_users_birth_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182099); }
    }
    public string fenladex_eol_users_end_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182164); }
    }
    public string fenladex_eol_users_gender
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182225); }
    }
    public string fenladex_eol_users_id
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182282); }
    }
    public string fenladex_eol_users_nick_name
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182331); }
    }
    public string fenladex_eol_users_start_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182394); }
    }
    /// <summary>
    /// The order of the literals follows the order of the declarations, not any sort of the names.
    /// ..._user_administrations passes 182459, then ..._username passes 182544, then ..._user_types
    /// passes 182605, even though an ordinal sort would put user_types before username.
    /// </summary>
    public string fenladex_eol_users_user_administrations
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182459); }
    }
    public string fenladex_eol_users_username
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182544); }
    }
    public string fenladex_eol_users_user_types
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182605); }
    }
    public string fenladex_eol_usertype
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182670); }
    }
    public string fenladex_eol_usertypes
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182719); }
    }
    public string fenladex_eol_usertypes_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182770); }
    }
    public string fenladex_eol_usertypes_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182831); }
    }
    public string fenladex_eol_warehouse
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182906); }
    }
    public string fenladex_eol_warehouses
    {
      get { return Accessors.EmbeddedStringReader.ReadString(182957); }
    }
    /// <summary>
    /// The three address line properties pass 183010, 183091 and 183172, again 81 apart, the same
    /// spacing seen in the numbered tracking-number class properties.
    /// </summary>
    public string fenladex_eol_warehouses_address_line1
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183010); }
    }
    public string fenladex_eol_warehouses_address_line2
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183091); }
    }
    public string fenladex_eol_warehouses_address_line3
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183172); }
    }
    public string fenladex_eol_warehouses_city
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183253); }
    }
    public string fenladex_eol_warehouses_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183316); }
    }
    public string fenladex_eol_warehouses_country
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183379); }
    }
    public string fenladex_eol_warehouses_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183448); }
    }
    public string fenladex_eol_warehouses_email
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183525); }
    }
    public string fenladex_eol_warehouses_fax
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183590); }
    }
    /// <summary>
    /// Reading fenladex_eol_warehouses_main gives the result of ReadString(183651). Like the other
    /// getters, it hands back the reader's answer without caching it, so a later read calls the
    /// reader again.
    /// </summary>
    public string fenladex_eol_warehouses_main
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183651); }
    }
    public string fenladex_eol_warehouses_manager
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183714); }
    }
    public string fenladex_eol_warehouses_phone
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183783); }
    }
    public string fenladex_eol_warehouses_phone_ext
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183848); }
    }
    public string fenladex_eol_warehouses_postcode
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183921); }
    }
    public string fenladex_eol_warehouses_state
    {
      get { return Accessors.EmbeddedStringReader.ReadString(183992); }
    }
    /// <summary>
    /// This property and the next one pass 184057 and 184146, 89 apart. The getters still take no
    /// parameters, so a caller cannot choose another argument at run time.
    /// </summary>
    public string fenladex_eol_warehouses_storage_locations
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184057); }
    }
    public string fenladex_eol_warehouses_use_storage_locations
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184146); }
    }
    public string fenladex_eol_warehouses_warehouse_items
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184243); }
    }
    public string fenladex_eol_warehousetransfer
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184328); }
    }
    public string fenladex_eol_warehousetransfers
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184395); }
    }
    public string fenladex_eol_warehousetransfers_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184464); }
    }
    public string fenladex_eol_warehousetransfers_entry_date
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184557); }
    }
    public string fenladex_eol_warehousetransfers_planned_transfer_date
    {
      // The step from 184648 to 184761 for the next property is 113. As with every gap, the getter
      // does nothing with it beyond passing its own literal.
      get { return Accessors.EmbeddedStringReader.ReadString(184648); }
    }
    public string fenladex_eol_warehousetransfers_remark
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184761); }
    }
    public string fenladex_eol_warehousetransfers_status
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184844); }
    }
    public string fenladex_eol_warehousetransfers_transfer_number
    {
      get { return Accessors.EmbeddedStringReader.ReadString(184927); }
    }
    public string fenladex_eol_warehousetransfers_warehouse_from
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185028); }
    }
    public string fenladex_eol_warehousetransfers_warehouse_to
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185127); }
    }
    public string fenladex_eol_warehousetransfers_warehouse_transfer_line
    {
      // This property passes 185222 and the next one passes 185339, a step of 117, the
      // second-largest gap between neighbouring arguments after the 123 seen earlier.
      get { return Accessors.EmbeddedStringReader.ReadString(185222); }
    }
    public string fenladex_eol_wbstemplate
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185339); }
    }
    public string fenladex_eol_wbstemplates
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185394); }
    }
    public string fenladex_eol_wbstemplates_code
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185451); }
    }
    public string fenladex_eol_wbstemplates_description
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185518); }
    }
    /// <summary>
    /// The last property in the class passes 185599, the largest literal here. Reading it follows
    /// the same single ReadString call, with the result or exception flowing straight to the
    /// caller.
    /// </summary>
    public string fenladex_eol_workbreakdownstructure
    {
      get { return Accessors.EmbeddedStringReader.ReadString(185599); }
    }
  }
}
