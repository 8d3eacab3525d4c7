/*
 * Builds the table specifications for two customer service tables. The first is a log of attempts
 * to forward incoming messages along routes. The second stores the outcomes of IP address
 * validations, with their location and network details. Each public method gets a
 * TableSpecification from NewTableSpecification using the table's name and code constants, sets
 * its documentation, adds columns with AddColumn and registers indexes on result.Indexes. It also
 * calls AddDefaultCentralLoggingMetrics, the only place the provider manager is used. The two
 * methods share no state, so they can be called in any order.
 */
using System;
using System.Linq;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data;

/// <summary>
/// Utility functions for the generic interface between the Draritix products and the external customer service systems.
/// </summary>
public static partial class CustomerServiceUtility
{
 #region Public Static methods

 /// <summary>
 /// Returns the <see cref="TableSpecification" /> TableSpecification for table cs_ime_event_logs.
 /// </summary>
 /// <param name="owner">Context in which this code runs.</param>
 /// <param name="executionOptions">Options for execution of the internal logic.</param>
 /// <param name="manager">Owner of providers that need to be supported.</param>
 /// <returns>Reference to the <see cref="TableSpecification" /> TableSpecification.</returns>
 public static TableSpecification GetCsImeEventLogsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
 {
  // The name and code are read from class constants for cs_ime_event_logs and handed together to
  // NewTableSpecification below.
  string tableName = CsImeEventLogsTableName;
  string tableCode = CsImeEventLogsTableCode;

  // Every later step adds to this one specification object, so it has to exist before any
  // AddColumn or index call, and it is what the method returns.
  TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
  // Documentation for the table as a whole, kept apart from the text passed with each column.
  result.Documentation = "Attempts to forward an incoming message on a route, with the proposed start, the outcome and the answer.";

  #region Columns
  // Column: ime_id
  {
   // Decimal with precision 15 and scale 0, so it holds whole numbers of up to 15 digits. The
   // ninth argument is false here, while it is true for columns such as date_end that are
   // documented as possibly empty. So every attempt must name its incoming message.
   AddColumn(owner, executionOptions, result, "ime_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the incoming message in cs_incoming_messages which the attempt forwards.", null, null);
  }
  // Column: ire_id
  {
   // Same decimal 15,0 shape as ime_id. Together the two identifiers tie each attempt to one
   // message and one route.
   AddColumn(owner, executionOptions, result, "ire_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the route in cs_ime_routes on which the attempt forwards the message.", null, null);
  }
  // Column: success_flag
  {
   // The only column in this table with a default value, the string "false", so a row stored
   // without an outcome reads as not succeeded.
   AddColumn(owner, executionOptions, result, "success_flag", "boolean", null, null, null, false, "false", null, null, null, "Whether the attempt succeeded.", null, null);
  }
  // Column: date_proposed_start
  {
   // Required, unlike date_start and date_end. Per its documentation the proposed start already
   // includes the wait after earlier failed attempts, so it can lie later than the moment the row
   // is written.
   AddColumn(owner, executionOptions, result, "date_proposed_start", "datetime", null, null, null, false, null, null, null, null, "Moment from which the attempt could start, which includes the waiting time after earlier failed attempts.", null, null);
  }
  // Column: date_start
  {
   // May be empty, because an attempt can be recorded with its proposed start before it actually
   // starts.
   AddColumn(owner, executionOptions, result, "date_start", "datetime", null, null, null, true, null, null, null, null, "Moment the attempt started, in UTC.", null, null);
  }
  // Column: date_end
  {
   // May be empty. Per its documentation an empty value marks a running attempt, so a row with
   // date_start set and date_end empty is still in progress.
   AddColumn(owner, executionOptions, result, "date_end", "datetime", null, null, null, true, null, null, null, null, "Moment the attempt ended, in UTC. Empty while the attempt is running.", null, null);
  }
  // Column: try
  {
   // Counts from 1 per route per its documentation, so the third attempt on a route stores 3. The
   // name try is only a string here, so the C# keyword does not matter.
   AddColumn(owner, executionOptions, result, "try", "decimal", null, 15, 0, false, null, null, null, null, "Number of the attempt, starting at 1 for the first attempt on the route.", null, null);
  }
  // Column: description
  {
   // Text columns pass their maximum length, here 4000 characters, in the sixth argument and leave
   // precision and scale empty, the reverse of the decimal columns.
   AddColumn(owner, executionOptions, result, "description", "string", 4000, null, null, true, null, null, null, null, "Description of the attempt.", null, null);
  }
  // Column: message_code
  {
   // Capped at 240 characters and covered by the cs_ieg_n1 index, so attempts can be looked up by
   // outcome code.
   AddColumn(owner, executionOptions, result, "message_code", "string", 240, null, null, true, null, null, null, null, "Message code which describes the outcome of the attempt.", null, null);
  }
  // Column: payload
  {
   // The body sent to the target is capped at 4000 characters by its declared length, like
   // description and result.
   AddColumn(owner, executionOptions, result, "payload", "string", 4000, null, null, true, null, null, null, null, "Body which was sent to the target.", null, null);
  }
  // Column: result
  {
   // Holds either the target's answer or the failure text, so success_flag is what tells which of
   // the two a row contains.
   AddColumn(owner, executionOptions, result, "result", "string", 4000, null, null, true, null, null, null, null, "Answer of the target or the text of the failure.", null, null);
  }
  // Column: uid
  {
   // The column name is the constant CsUnmappedIuidsTableCode, not a literal. The unique index
   // cs_ieg_uk_uid names its column through the same constant, so the two stay in step.
   AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the attempt.", null, null);
  }

  #endregion Columns

  #region Primary fields

  // The manager parameter is used only in this call. Both methods in this file pass false and true
  // as its last two arguments.
  AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

  #endregion Primary fields

  #region Extended fields

  // Index: cs_ieg_pk
  {
   // Unique over the single column named by the constant ID_COLUMN, so no two attempts share an
   // identifier.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_pk", true, new [] {
    ID_COLUMN
   });
   // This method adds eight indexes in all: three unique and five non-unique.
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_uk_ose
  {
   // Unique over ORIG_SYSTEM_REFERENCE alone, so no two attempts may store the same value in that
   // column.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_uk_ose", true, new [] {
    ORIG_SYSTEM_REFERENCE
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_uk_uid
  {
   // Unique over the required guid column, so each attempt carries its own uid.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_uk_uid", true, new [] {
    CsUnmappedIuidsTableCode
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_ime_fk
  {
   // Not unique, because one message may be tried several times. For example, tries 1, 2 and 3 of
   // one message all store the same ime_id.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_ime_fk", false, new [] {
    "ime_id"
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_ire_fk
  {
   // Not unique for the same reason: many attempts, across messages and tries, use one route.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_ire_fk", false, new [] {
    "ire_id"
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_n1
  {
   // Not unique, since many attempts can end with the same message code.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_n1", false, new [] {
    "message_code"
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_n2
  {
   // Non-unique index for finding attempts by the moment they started.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_n2", false, new [] {
    "date_start"
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ieg_n4
  {
   // Non-unique index on the required proposed start, for finding attempts by the moment from
   // which they could run.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ieg_n4", false, new [] {
    "date_proposed_start"
   });
   result.Indexes.Add(indexSpecification);
  }

  // Column: url
  {
   // This column and the next two are added after all the indexes, and none of the indexes cover
   // them.
   AddColumn(owner, executionOptions, result, "url", "string", 4000, null, null, true, null, null, null, null, "URL to which the message was sent.", null, null);
  }
  // Column: delivery_method
  {
   // 30 characters are plenty for method names such as GET, POST or DELETE.
   AddColumn(owner, executionOptions, result, "delivery_method", "string", 30, null, null, true, null, null, null, null, "HTTP method with which the message was sent.", null, null);
  }
  // Column: object_label
  {
   // Per its documentation this label is compared to find repeated messages for the same object.
   // No index in this method covers it.
   AddColumn(owner, executionOptions, result, "object_label", "string", 4000, null, null, true, null, null, null, null, "Label of the object of the message, used to find repeated messages for the same object.", null, null);
  }

  #endregion Extended fields

  // The specification now holds the 15 columns declared in this method and the eight indexes, plus
  // anything NewTableSpecification and AddDefaultCentralLoggingMetrics add.
  return result;
 }

 /// <summary>
 /// Returns the <see cref="TableSpecification" /> TableSpecification for table cs_ip_validations.
 /// </summary>
 /// <param name="owner">Context in which this code runs.</param>
 /// <param name="executionOptions">Options for execution of the internal logic.</param>
 /// <param name="manager">Owner of providers that need to be supported.</param>
 /// <returns>Reference to the <see cref="TableSpecification" /> TableSpecification.</returns>
 public static TableSpecification GetCsIpValidationsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
 {
  // The name and code constants for cs_ip_validations are handed together to
  // NewTableSpecification.
  string tableName = CsIpValidationsTableName;
  string tableCode = CsIpValidationsTableCode;

  // All columns and indexes below are attached to this one object, which the method returns.
  TableSpecification result = NewTableSpecification(owner, executionOptions, tableName, tableCode);
  // Documentation for the table as a whole, kept apart from the text passed with each column.
  result.Documentation = "Outcomes of the validation of IP addresses, with the geolocation, the owner of the network and the reason for acceptance or rejection.";

  #region Columns
  // Column: seq
  {
   // The only column here documented as normally empty. It is decimal 15,0 and may be empty.
   AddColumn(owner, executionOptions, result, "seq", "decimal", null, 15, 0, true, null, null, null, null, "Sequence number of the row; normally empty.", null, null);
  }
  // Column: ip_address
  {
   // 60 characters cover the textual form of an IPv6 address, at most 45 characters, as well as
   // IPv4. The address alone is not unique: cs_ivn_n1 pairs it with the id, so one address can
   // have many rows.
   AddColumn(owner, executionOptions, result, "ip_address", "string", 60, null, null, false, null, null, null, null, "IP address.", null, null);
  }
  // Column: accepted_flag
  {
   // Required with no default, so every row must say whether requests from the address are
   // accepted.
   AddColumn(owner, executionOptions, result, "accepted_flag", "boolean", null, null, null, false, null, null, null, null, "Whether the requests from this address are being accepted.", null, null);
  }
  // Column: reason
  {
   // Free text of up to 120 characters. The message code form of the same reason follows in
   // reason_code with 30.
   AddColumn(owner, executionOptions, result, "reason", "string", 120, null, null, true, null, null, null, null, "Explanation of the outcome, such as why requests from the IP address are rejected.", null, null);
  }
  // Column: reason_code
  {
   AddColumn(owner, executionOptions, result, "reason_code", "string", 30, null, null, true, null, null, null, null, "Message code of the reason for the outcome, such as why requests from the IP address are rejected.", null, null);
  }
  // Column: city_confidence
  {
   // Documented as a value from 0 to 100. The country, postal and subdivision confidence columns
   // follow the same convention.
   AddColumn(owner, executionOptions, result, "city_confidence", "int32", null, null, null, true, null, null, null, null, "Certainty from 0 to 100 that the city is correct.", null, null);
  }
  // Column: city_geoname_id
  {
   // GeoNames identifiers are stored as int32 for the city, the country, the continent and the
   // registered and represented countries.
   AddColumn(owner, executionOptions, result, "city_geoname_id", "int32", null, null, null, true, null, null, null, null, "Identifier of the city in the GeoNames database.", null, null);
  }
  // Column: city_name
  {
   AddColumn(owner, executionOptions, result, "city_name", "string", 120, null, null, true, null, null, null, null, "Name of the city where the IP address is located.", null, null);
  }
  // Column: country_confidence
  {
   AddColumn(owner, executionOptions, result, "country_confidence", "int32", null, null, null, true, null, null, null, null, "Certainty from 0 to 100 that the country is correct.", null, null);
  }
  // Column: country_geoname_id
  {
   AddColumn(owner, executionOptions, result, "country_geoname_id", "int32", null, null, null, true, null, null, null, null, "Identifier of the country in the GeoNames database.", null, null);
  }
  // Column: country_in_eu
  {
   // A nullable boolean, so a row can say in the EU, not in the EU, or nothing when the answer is
   // unknown.
   AddColumn(owner, executionOptions, result, "country_in_eu", "boolean", null, null, null, true, null, null, null, null, "Whether the country is a member of the European Union.", null, null);
  }
  // Column: country_iso_code
  {
   // Two characters, the length of an ISO 3166-1 alpha-2 code. The registered and represented
   // country codes use the same width.
   AddColumn(owner, executionOptions, result, "country_iso_code", "string", 2, null, null, true, null, null, null, null, "Country - ISO code according to ISO 3166-1.", null, null);
  }
  // Column: country_name
  {
   AddColumn(owner, executionOptions, result, "country_name", "string", 120, null, null, true, null, null, null, null, "Name of the country where the IP address is located.", null, null);
  }
  // Column: continent_code
  {
   // Also two characters, as in the documented example EU.
   AddColumn(owner, executionOptions, result, "continent_code", "string", 2, null, null, true, null, null, null, null, "Code of the continent, such as EU for Europe.", null, null);
  }
  // Column: continent_geoname_id
  {
   AddColumn(owner, executionOptions, result, "continent_geoname_id", "int32", null, null, null, true, null, null, null, null, "Identifier of the continent in the GeoNames database.", null, null);
  }
  // Column: continent_name
  {
   AddColumn(owner, executionOptions, result, "continent_name", "string", 120, null, null, true, null, null, null, null, "English name of the continent.", null, null);
  }
  // Column: location_accuracy_radius
  {
   // A whole number of kilometres. Together with latitude and longitude it describes a circle
   // within which the address likely lies.
   AddColumn(owner, executionOptions, result, "location_accuracy_radius", "int32", null, null, null, true, null, null, null, null, "Radius in kilometres around the location within which the IP address is likely to be.", null, null);
  }
  // Column: location_average_income
  {
   AddColumn(owner, executionOptions, result, "location_average_income", "int32", null, null, null, true, null, null, null, null, "Average income in US dollars at the location.", null, null);
  }
  // Column: location_latitude
  {
   // Declared decimal without precision or scale, unlike the 15,0 identifiers, so fractional
   // degrees are not forced to whole numbers.
   AddColumn(owner, executionOptions, result, "location_latitude", "decimal", null, null, null, true, null, null, null, null, "Latitude of the approximate location of the IP address.", null, null);
  }
  // Column: location_longitude
  {
   AddColumn(owner, executionOptions, result, "location_longitude", "decimal", null, null, null, true, null, null, null, null, "Longitude of the approximate location of the IP address.", null, null);
  }
  // Column: location_metro_code
  {
   AddColumn(owner, executionOptions, result, "location_metro_code", "int32", null, null, null, true, null, null, null, null, "Metro code of the location, used only in the United States.", null, null);
  }
  // Column: location_population_density
  {
   AddColumn(owner, executionOptions, result, "location_population_density", "int32", null, null, null, true, null, null, null, null, "Estimated number of people per square kilometre at the location.", null, null);
  }
  // Column: location_time_zone
  {
   // 30 characters hold names such as the documented Europe/Amsterdam, which is 16 characters
   // long.
   AddColumn(owner, executionOptions, result, "location_time_zone", "string", 30, null, null, true, null, null, null, null, "Time zone of the location, such as Europe/Amsterdam.", null, null);
  }
  // Column: postal_code
  {
   AddColumn(owner, executionOptions, result, "postal_code", "string", 60, null, null, true, null, null, null, null, "Postal code of the location.", null, null);
  }
  // Column: postal_confidence
  {
   AddColumn(owner, executionOptions, result, "postal_confidence", "int32", null, null, null, true, null, null, null, null, "Certainty from 0 to 100 that the postal code is correct.", null, null);
  }
  // Column: reg_country_geoname_id
  {
   // The reg_ columns describe the country where the address is registered, which can differ from
   // the located country above.
   AddColumn(owner, executionOptions, result, "reg_country_geoname_id", "int32", null, null, null, true, null, null, null, null, "Identifier in the GeoNames database of the country where the IP address is registered.", null, null);
  }
  // Column: reg_country_in_eu
  {
   AddColumn(owner, executionOptions, result, "reg_country_in_eu", "boolean", null, null, null, true, null, null, null, null, "Whether the country where the IP address is registered is a member of the European Union.", null, null);
  }
  // Column: reg_country_iso_code
  {
   AddColumn(owner, executionOptions, result, "reg_country_iso_code", "string", 2, null, null, true, null, null, null, null, "Registered country - ISO code according to ISO 3166-1.", null, null);
  }
  // Column: reg_country_name
  {
   AddColumn(owner, executionOptions, result, "reg_country_name", "string", 120, null, null, true, null, null, null, null, "Name of the country where the IP address is registered.", null, null);
  }
  // Column: rep_country_geoname_id
  {
   // The rep_ columns describe the country that the users represent, such as for a military base
   // abroad. The kind of representation goes into rep_country_type.
   AddColumn(owner, executionOptions, result, "rep_country_geoname_id", "int32", null, null, null, true, null, null, null, null, "Identifier in the GeoNames database of the country that the users of the IP address represent, such as for a military base abroad.", null, null);
  }
  // Column: rep_country_in_eu
  {
   AddColumn(owner, executionOptions, result, "rep_country_in_eu", "boolean", null, null, null, true, null, null, null, null, "Whether the country that the users of the IP address represent is a member of the European Union.", null, null);
  }
  // Column: rep_country_iso_code
  {
   AddColumn(owner, executionOptions, result, "rep_country_iso_code", "string", 2, null, null, true, null, null, null, null, "Representing country ISO code according to ISO 3166-1.", null, null);
  }
  // Column: rep_country_name
  {
   AddColumn(owner, executionOptions, result, "rep_country_name", "string", 120, null, null, true, null, null, null, null, "Name of the country that the users of the IP address represent, such as for a military base abroad.", null, null);
  }
  // Column: rep_country_type
  {
   AddColumn(owner, executionOptions, result, "rep_country_type", "string", 30, null, null, true, null, null, null, null, "Kind of representation of the country that the users of the IP address represent, such as military.", null, null);
  }
  // Column: autonomous_system_number
  {
   // The autonomous system number and its organisation identify the network's owner, separately
   // from the isp and organization columns further down.
   AddColumn(owner, executionOptions, result, "autonomous_system_number", "int32", null, null, null, true, null, null, null, null, "Number of the autonomous system, the network on the internet that the IP address belongs to.", null, null);
  }
  // Column: autonomous_system_organization
  {
   AddColumn(owner, executionOptions, result, "autonomous_system_organization", "string", 120, null, null, true, null, null, null, null, "Organisation that owns the autonomous system of the IP address.", null, null);
  }
  // Column: domain
  {
   AddColumn(owner, executionOptions, result, "domain", "string", 120, null, null, true, null, null, null, null, "Internet domain related to the IP address, such as example.com.", null, null);
  }
  // Column: is_anonymous
  {
   // The five is_ flags are nullable booleans, so an unanswered check stays apart from false.
   AddColumn(owner, executionOptions, result, "is_anonymous", "boolean", null, null, null, true, null, null, null, null, "Whether the IP address belongs to an anonymous network.", null, null);
  }
  // Column: is_anonymous_vpn
  {
   AddColumn(owner, executionOptions, result, "is_anonymous_vpn", "boolean", null, null, null, true, null, null, null, null, "Whether the IP address belongs to an anonymous VPN service.", null, null);
  }
  // Column: is_hosting_provider
  {
   AddColumn(owner, executionOptions, result, "is_hosting_provider", "boolean", null, null, null, true, null, null, null, null, "Whether the IP address belongs to a hosting provider.", null, null);
  }
  // Column: is_public_proxy
  {
   AddColumn(owner, executionOptions, result, "is_public_proxy", "boolean", null, null, null, true, null, null, null, null, "Whether the IP address is a public proxy.", null, null);
  }
  // Column: is_tor_exit_node
  {
   AddColumn(owner, executionOptions, result, "is_tor_exit_node", "boolean", null, null, null, true, null, null, null, null, "Whether the IP address is an exit node of the Tor network.", null, null);
  }
  // Column: isp
  {
   AddColumn(owner, executionOptions, result, "isp", "string", 60, null, null, true, null, null, null, null, "Name of the internet service provider of the IP address.", null, null);
  }
  // Column: network
  {
   AddColumn(owner, executionOptions, result, "network", "string", 60, null, null, true, null, null, null, null, "Network block the IP address belongs to, as address with prefix length, such as 192.0.2.0/24.", null, null);
  }
  // Column: connection_type
  {
   AddColumn(owner, executionOptions, result, "connection_type", "string", 60, null, null, true, null, null, null, null, "Kind of connection, such as Cable/DSL, Cellular or Corporate.", null, null);
  }
  // Column: organization
  {
   AddColumn(owner, executionOptions, result, "organization", "string", 120, null, null, true, null, null, null, null, "Organisation that uses the IP address.", null, null);
  }
  // Column: user_type
  {
   AddColumn(owner, executionOptions, result, "user_type", "string", 30, null, null, true, null, null, null, null, "Kind of user of the IP address, such as business, residential or hosting.", null, null);
  }
  // Column: api_json
  {
   // The only text column declared without a length, so it is not held to the limits the other
   // strings get. Per its documentation it stays empty when the full answer is not kept.
   AddColumn(owner, executionOptions, result, "api_json", "string", null, null, null, true, null, null, null, null, "Full answer of the location service; empty when not kept.", null, null);
  }
  // Column: uid
  {
   // Named by the constant CsUnmappedIuidsTableCode, the same constant that the unique index
   // cs_ivn_uk_uid uses. It is required.
   AddColumn(owner, executionOptions, result, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique ID.", null, null);
  }
  // Column: static_ip_score
  {
   // The only int16 column. The documented scores of 0 to 99 sit well inside its range of -32768
   // to 32767.
   AddColumn(owner, executionOptions, result, "static_ip_score", "int16", null, null, null, true, null, null, null, null, "Score from 0 to 99 that tells how static the IP address is, where a higher score means it changes less often.", null, null);
  }
  // Column: user_count
  {
   AddColumn(owner, executionOptions, result, "user_count", "int32", null, null, null, true, null, null, null, null, "Estimated number of users that shared the IP address in the last 24 hours.", null, null);
  }
  // Column: sub1_iso_code
  {
   // Subdivision levels 1 to 3 each get a code, a confidence and a name. The codes allow 60
   // characters for ISO 3166-2 values such as NL-NH.
   AddColumn(owner, executionOptions, result, "sub1_iso_code", "string", 60, null, null, true, null, null, null, null, "Code according to ISO 3166-2 of the largest subdivision of the country, such as a province.", null, null);
  }
  // Column: sub1_confidence
  {
   AddColumn(owner, executionOptions, result, "sub1_confidence", "int32", null, null, null, true, null, null, null, null, "Certainty from 0 to 100 that the largest subdivision of the country is correct.", null, null);
  }
  // Column: sub1_name
  {
   AddColumn(owner, executionOptions, result, "sub1_name", "string", 120, null, null, true, null, null, null, null, "English name of the largest subdivision of the country, such as a province.", null, null);
  }
  // Column: sub2_iso_code
  {
   AddColumn(owner, executionOptions, result, "sub2_iso_code", "string", 60, null, null, true, null, null, null, null, "Code according to ISO 3166-2 of the second-level subdivision of the country.", null, null);
  }
  // Column: sub2_confidence
  {
   AddColumn(owner, executionOptions, result, "sub2_confidence", "int32", null, null, null, true, null, null, null, null, "Certainty from 0 to 100 that the second-level subdivision of the country is correct.", null, null);
  }
  // Column: sub2_name
  {
   AddColumn(owner, executionOptions, result, "sub2_name", "string", 120, null, null, true, null, null, null, null, "English name of the second-level subdivision of the country.", null, null);
  }
  // Column: sub3_iso_code
  {
   AddColumn(owner, executionOptions, result, "sub3_iso_code", "string", 60, null, null, true, null, null, null, null, "Code according to ISO 3166-2 of the third-level subdivision of the country.", null, null);
  }
  // Column: sub3_confidence
  {
   AddColumn(owner, executionOptions, result, "sub3_confidence", "int32", null, null, null, true, null, null, null, null, "Certainty from 0 to 100 that the third-level subdivision of the country is correct.", null, null);
  }
  // Column: sub3_name
  {
   AddColumn(owner, executionOptions, result, "sub3_name", "string", 120, null, null, true, null, null, null, null, "English name of the third-level subdivision of the country.", null, null);
  }
  // Column: date_query
  {
   // Required, unlike date_last_seen, and covered by the cs_ivn_n2 index for finding look-ups by
   // when they were made.
   AddColumn(owner, executionOptions, result, "date_query", "datetime", null, null, null, false, null, null, null, null, "Moment the location service was asked about the IP address, in UTC.", null, null);
  }
  // Column: date_last_seen
  {
   AddColumn(owner, executionOptions, result, "date_last_seen", "datetime", null, null, null, true, null, null, null, null, "Date on which the IP address was last seen, in UTC.", null, null);
  }
  // Column: days_seen_count
  {
   // Decimal 10,0 with default "0", so a new row starts at zero days and the count holds up to 10
   // digits.
   AddColumn(owner, executionOptions, result, "days_seen_count", "decimal", null, 10, 0, false, "0", null, null, null, "Number of different days the IP address was seen.", null, null);
  }
  // Column: budget_remaining
  {
   // Same shape as days_seen_count: a whole number of up to 10 digits with default "0".
   AddColumn(owner, executionOptions, result, "budget_remaining", "decimal", null, 10, 0, false, "0", null, null, null, "Number of API calls remaining.", null, null);
  }
  // Column: query_type
  {
   AddColumn(owner, executionOptions, result, "query_type", "string", 30, null, null, true, null, null, null, null, "Kind of look-up, such as mmc for country only or mmi for full details.", null, null);
  }
  // Column: application_name
  {
   // This column and the next four record what caused the look-up rather than its outcome.
   AddColumn(owner, executionOptions, result, "application_name", "string", 240, null, null, true, null, null, null, null, "Name of the application, without version, that caused the look-up.", null, null);
  }
  // Column: application_version
  {
   AddColumn(owner, executionOptions, result, "application_version", "string", 240, null, null, true, null, null, null, null, "Version of the application that caused the look-up.", null, null);
  }
  // Column: origin_code
  {
   AddColumn(owner, executionOptions, result, "origin_code", "string", 30, null, null, true, null, null, null, null, "Message code of the step that asked for the look-up.", null, null);
  }
  // Column: request_id
  {
   AddColumn(owner, executionOptions, result, "request_id", "string", 240, null, null, true, null, null, null, null, "Identifier of the request that caused the look-up.", null, null);
  }
  // Column: trace_id
  {
   // 32 characters is exactly the length of a W3C trace id written as hexadecimal.
   AddColumn(owner, executionOptions, result, "trace_id", "string", 32, null, null, true, null, null, null, null, "W3C trace id of the request that caused the look-up.", null, null);
  }
  // Column: network_mask
  {
   AddColumn(owner, executionOptions, result, "network_mask", "string", 128, null, null, true, null, null, null, null, "Network part of the IP address written as zeros and ones, used to find addresses in the same network.", null, null);
  }
  // Column: gui_module_name
  {
   // The module name and action allow 250 characters each, slightly more than the 240 used for the
   // application and request fields.
   AddColumn(owner, executionOptions, result, "gui_module_name", "string", 250, null, null, true, null, null, null, null, "Name of the user interface module active when the look-up was requested.", null, null);
  }
  // Column: gui_action
  {
   AddColumn(owner, executionOptions, result, "gui_action", "string", 250, null, null, true, null, null, null, null, "User interface action being performed when the look-up was requested.", null, null);
  }

  #endregion Columns

  #region Extended fields

  // Index: cs_ivn_pk
  {
   // Unique primary key over the single column named by ID_COLUMN.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ivn_pk", true, new [] {
    ID_COLUMN
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ivn_n1
  {
   // Declared unique, but it includes the id, which cs_ivn_pk already keeps unique, so every pair
   // is distinct anyway. One ip_address can therefore appear in many rows, and the index serves
   // look-ups by address.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ivn_n1", true, new [] {
    "ip_address",
    ID_COLUMN
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ivn_n2
  {
   // The only non-unique index in this table, over the required date_query.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ivn_n2", false, new [] {
    "date_query"
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ivn_n3
  {
   // Same pattern as cs_ivn_n1: unique only through the id, so many rows can share one network
   // block.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ivn_n3", true, new [] {
    "network",
    ID_COLUMN
   });
   result.Indexes.Add(indexSpecification);
  }

  // Index: cs_ivn_n4
  {
   // Same pattern for network_mask, so rows from the same network can be found through their
   // shared mask string.
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ivn_n4", true, new [] {
    "network_mask",
    ID_COLUMN
   });
   result.Indexes.Add(indexSpecification);
  }

  {
   // cs_ivn_uk_uid
   IndexSpecification indexSpecification = new IndexSpecification(owner, executionOptions, "cs_ivn_uk_uid", true, new [] {
    CsUnmappedIuidsTableCode
    });
   // This table gets six indexes, five of them unique.
   result.Indexes.Add(indexSpecification);
  }

  // Here the call comes after the indexes, while the event log method makes it before them. Both
  // pass false and true.
  AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

  #endregion Extended fields

  // The specification now holds the 73 columns declared here and the six indexes, plus anything
  // NewTableSpecification and AddDefaultCentralLoggingMetrics add.
  return result;
 }

 #endregion
}
