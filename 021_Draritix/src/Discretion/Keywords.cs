/*
 * Holds fixed word lists for an SQL dialect and a table that assigns discretion categories to
 * field names. Db2Keywords builds four sets once, at type initialization, by passing a few long
 * strings to KeywordSetFactory.ToKeywordSet. The words inside each string are separated by spaces
 * and by line breaks with indentation. FieldDiscretions maps field names to a DiscretionType
 * value. All fields are static and assigned only once, so every caller shares the same instances.
 */
using System;
using System.Collections.Generic;
using ArgumentAccess;
using Draritix.Data;

namespace Discretion;
 
   /// <summary>
   /// A word can belong to more than one set: CONCAT is both a reserved word and a function name,
   /// GRAPHIC is both reserved and a data type, and DAYS is both reserved and a function. A caller
   /// that finds a word in one set cannot assume it is absent from the others.
   /// </summary>
   internal static class Db2Keywords
   {
      /// <summary>
      /// The first string holds the main reserved words. The second adds plural time units such as
      /// DAYS and YEARS, and the two-letter codes UR, CS, RS and RR.
      /// </summary>
      internal static readonly HashSet<string> ReservedWords = KeywordSetFactory.ToKeywordSet(new string[]
         {
            "ACTIVATE ALIAS ALLOW ASSOCIATE AUDIT BUFFERPOOL CACHE CAPTURE CCSID CLIENT\r\n                COMPRESS CONCAT DATABASE DATAPARTITIONNUM DBINFO DBPARTITIONNUM DEFINITION\r\n                DISALLOW EXCLUSIVE EXTEND FEDERATED GENERATED GRAPHIC HASHED_VALUE INCLUDING\r\n                INCLUSIVE INDEX INHERIT ISOLATION LABEL LOCALE LOCK LOCKSIZE LOGGED MAINTAINED\r\n                MATERIALIZED MAXVALUE MINVALUE NEW_TABLE NICKNAME NOCACHE NOCYCLE NODENAME\r\n                NODENUMBER NOMAXVALUE NOMINVALUE NOORDER OBID OPTIMIZE ORGANIZE PACKAGE PARTITIONED\r\n                PARTITIONING PIECESIZE PLAN PREVIOUS PRIQTY PROGRAM QUERYNO REORG RESET RESTART\r\n                RESULT_SET_LOCATOR RRN SECQTY STAY STOGROUP SUMMARY SYNONYM TABLESPACE VALIDPROC\r\n                VARIABLE VARIANT VCAT VOLATILE WLM",
            "DAYS HOURS MICROSECONDS MINUTES MONTHS SECONDS YEARS UR CS RS RR"
         });

      /// <summary>
      /// The names are spread over four strings. They group general scalar functions; aggregate,
      /// ranking and REGEXP_ functions; XML functions; and the JSON and BSON names together with
      /// SYSTOOLS.
      /// </summary>
      internal static readonly HashSet<string> BuiltInFunctionNames = KeywordSetFactory.ToKeywordSet(new string[]
         {
            "ADD_MONTHS ASCII BIGINT BITAND BITANDNOT BITNOT BITOR BITXOR CHR COALESCE CONCAT\r\n                CORRELATION COVARIANCE DAYNAME DAYOFMONTH DAYOFWEEK DAYOFWEEK_ISO DAYOFYEAR DAYS\r\n                DECFLOAT DEGREES DIGITS DOUBLE_PRECISION ENCRYPT DECRYPT_BIN DECRYPT_CHAR\r\n                GENERATE_UNIQUE GETHINT GREATEST HASH HASH4 HASH8 HEX HEXTORAW IFNULL INSERT\r\n                INTNAND JULIAN_DAY LAST_DAY LCASE LEAST LEFT LENGTH LOCATE LOCATE_IN_STRING\r\n                LONG_VARCHAR LPAD LTRIM MIDNIGHT_SECONDS MONTHNAME MONTHS_BETWEEN MULTIPLY_ALT\r\n                NEXT_DAY NVL OVERLAY POSSTR POWER QUARTER RADIANS RAISE_ERROR RAND REPEAT REPLACE\r\n                RID RIGHT ROUND ROUND_TIMESTAMP RPAD RTRIM SIGN SOUNDEX SPACE STRIP SUBSTR\r\n                SUBSTRB TIMESTAMPDIFF TIMESTAMP_FORMAT TIMESTAMP_ISO TO_CHAR TO_CLOB TO_DATE\r\n                TO_NUMBER TO_TIMESTAMP TOTALORDER TRANSLATE TRUNC TRUNCATE UCASE VALUE VARCHAR_BIT_FORMAT\r\n                VARCHAR_FORMAT WEEK WEEK_ISO",
            "COUNT_BIG DENSE_RANK LISTAGG RANK REGEXP_COUNT REGEXP_EXTRACT REGEXP_INSTR\r\n                REGEXP_LIKE REGEXP_REPLACE REGEXP_SUBSTR ROW_NUMBER STDDEV VARIANCE XMLAGG",
            "XMLATTRIBUTES XMLCOMMENT XMLCONCAT XMLDOCUMENT XMLELEMENT XMLFOREST XMLGROUP\r\n                XMLNAMESPACES XMLPARSE XMLPI XMLQUERY XMLROW XMLSERIALIZE XMLTABLE XMLTEXT\r\n                XMLVALIDATE XMLXSROBJECTID XSLTRANSFORM",
            "JSON_TO_BSON BSON_TO_JSON JSON_VAL SYSTOOLS"
         });

      /// <summary>
      /// Only five type names are listed here. Common types such as VARCHAR or INTEGER are not in
      /// this set, so checking this set alone will not recognise them as types.
      /// </summary>
      internal static readonly HashSet<string> DataTypeNames = KeywordSetFactory.ToKeywordSet(new string[]
         {
            "DBCLOB GRAPHIC LONG ROWID VARGRAPHIC"
         });

      /// <summary>
      /// Each register name is stored as one underscore-joined token, such as CURRENT_SERVER. A
      /// string with a space in place of an underscore is a different entry and will not match.
      /// </summary>
      internal static readonly HashSet<string> SpecialRegisterNames = KeywordSetFactory.ToKeywordSet(new string[]
         {
            "CURRENT_CLIENT_ACCTNG CURRENT_CLIENT_APPLNAME CURRENT_CLIENT_USERID\r\n                CURRENT_CLIENT_WRKSTNNAME CURRENT_DBPARTITIONNUM CURRENT_DEGREE\r\n                CURRENT_ISOLATION CURRENT_LOCK_TIMEOUT CURRENT_MEMBER CURRENT_SERVER\r\n                CURRENT_SQLID CURRENT_TIMEZONE"
         });
   }

   internal static class FieldDiscretions
   {
      /// <summary>
      /// Lookups ignore case, so "BIO" finds the "bio" entry. Keys take three forms: bare field
      /// names, names qualified by a prefix and a dot such as "Tickets.prop_content", and names
      /// starting with an asterisk. The dictionary itself matches only whole keys, so "*amount" is
      /// found only by that exact string. The initializer uses indexer syntax, so a key repeated
      /// later, even one differing only in case, silently overwrites the earlier value instead of
      /// throwing.
      /// </summary>
      internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypes = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
      {
         ["*amount"] = DiscretionType.CompanyFinancial,
         ["*body"] = DiscretionType.FreeText,
         ["bio"] = DiscretionType.FreeText,
         ["budgetTotal"] = DiscretionType.CompanyFinancial,
         ["CommunicationPreferenceStatusesBySubscriberId.legalBasisExplanation"] = DiscretionType.FreeText,
         ["Contacts.prop_hs_analytics_revenue"] = DiscretionType.CompanyFinancial,
         ["Contacts.prop_message"] = DiscretionType.FreeText,
         ["Contacts.prop_salutation"] = DiscretionType.PersonNumber,
         ["ConversationCustomChannelMessageAttachmentsByChannelIdAndMessageId.contactProfile_name_suffix"] = DiscretionType.PersonNumber,
         ["LineItems.prop_hs_margin"] = DiscretionType.CompanyFinancial,
         ["LineItems.prop_hs_margin_acv"] = DiscretionType.CompanyFinancial,
         ["LineItems.prop_hs_margin_arr"] = DiscretionType.CompanyFinancial,
         ["LineItems.prop_hs_margin_mrr"] = DiscretionType.CompanyFinancial,
         ["LineItems.prop_hs_margin_tcv"] = DiscretionType.CompanyFinancial,
         ["LineItems.prop_hs_total_discount"] = DiscretionType.CompanyFinancial,
         ["LineItems.prop_hs_unscaled_total_discount"] = DiscretionType.CompanyFinancial,
         ["MarketingCampaignReportRevenuesByCampaignGuid.dealAmount"] = DiscretionType.CompanyFinancial,
         ["MarketingCampaignReportRevenuesByCampaignGuid.revenueAmount"] = DiscretionType.CompanyFinancial,
         ["message"] = DiscretionType.FreeText,
         ["message_2"] = DiscretionType.FreeText,
         ["object_postBody"] = DiscretionType.FreeText,
         ["object_rssBody"] = DiscretionType.FreeText,
         ["postBody"] = DiscretionType.FreeText,
         ["prop_discount"] = DiscretionType.CompanyFinancial,
         ["prop_hs_cost_of_goods_sold"] = DiscretionType.CompanyFinancial,
         ["prop_price"] = DiscretionType.CompanyFinancial,
         ["prop_tax"] = DiscretionType.CompanyFinancial,
         ["prop_total_revenue"] = DiscretionType.CompanyFinancial,
         ["Quotes.prop_hs_feedback"] = DiscretionType.FreeText,
         ["Quotes.prop_hs_tax_total"] = DiscretionType.CompanyFinancial,
         ["remainingBudget"] = DiscretionType.CompanyFinancial,
         ["rssBody"] = DiscretionType.FreeText,
         ["spendTotal"] = DiscretionType.CompanyFinancial,
         ["Tickets.prop_content"] = DiscretionType.FreeText,
         ["Tickets.prop_nps_follow_up_answer"] = DiscretionType.FreeText,
      };
   }
