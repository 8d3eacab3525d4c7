using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Draritix.Producer.Data
{
   /// <summary>
   /// Entity '' on database table 'fenladex_composition_models'.
   /// 
   /// Make sure the consumer has the appropriate rights.
   /// </summary>
   /// <remarks>
   /// This is generated code; do not maintain this code because changes will be lost on regeneration.
   /// </remarks>
public class FenladexCompositionModelsRFields : Draritix.Data.EntityFieldCollection
   {
      /// <summary>
      /// The primary key field is read through Current by PK. It is never read from the instance
      /// the caller holds.
      /// </summary>
      private Draritix.Data.EntityField pk;
      /// <summary>
      /// These are the natural key fields, returned as a shared list by NK.
      /// </summary>
      private List< Draritix.Data.EntityField > _nk;
      /// <summary>
      /// These are the free fields, returned as a shared list by FreeFields.
      /// </summary>
      private List< Draritix.Data.EntityField > _freeFields;
      
      /// <summary>
      /// Only for singleton instantiation purposes.
      /// </summary>
      private FenladexCompositionModelsRFields()
      {
         // No activities.
      }
      
      /// <summary>
      /// This holds the single shared instance. It stays null until Current is first read.
      /// </summary>
      private static FenladexCompositionModelsRFields current;
      
      /// <summary>
      /// Singleton instance for this field collection.
      /// </summary>
      public static FenladexCompositionModelsRFields Current
      {
         get
         {
            // The instance is created on first use rather than when the type loads. The check and
            // the assignment are not locked, so two threads that arrive here together could each
            // build an instance, and only the last one assigned is kept.
            if(current == null)
            {
              // The constructor is private, so this line is the only place that creates an
              // instance.
              current = new FenladexCompositionModelsRFields();
            }
            // Once assigned, the same instance is returned on every later call.
            return current;
         }
      }
      
      /// <summary>
      /// Indicates the 3-letter application prefix to which this entity belongs.
      /// If an empty string is returned, the entity is not prefixed.
      /// </summary>
      public override string ApplicationPrefix
      {
         get
         {
            // A non-empty value means the entity is prefixed. Code that relies on that rule should
            // treat this value as the application prefix.
            return @"apn";
         }
      }
      
      /// <summary>
      /// Indicates whether creation of new instances of this canInsert is enabled.
      /// </summary>
         /// <remarks>
         /// You still need to have the insert-right on the table.
         /// </remarks>
      public override bool CanInsert
      {
         get
         {
            // The flag is read from embedded data on every access rather than cached, so its value
            // follows whatever that data holds at the time of the call. Any non-zero value enables
            // inserts and only zero disables them. The offset must stay aligned with the
            // neighbouring reads, which are four bytes apart.
            return Accessors.EmbeddedDataReader.ReadInt32(28680) != 0;
         }
      }
      
      /// <summary>
      /// Indicates whether changing content of this entity is enabled.
      /// </summary>
         /// <remarks>
         /// You still need to have the updatge-right on the table.
         /// </remarks>
      public override bool CanUpdate
      {
         get
         {
            // Same embedded read as CanInsert, four bytes further on. Any non-zero value enables
            // updates and zero disables them. Moving this offset without moving the others would
            // make the flags read each other's values.
            return Accessors.EmbeddedDataReader.ReadInt32(28684) != 0;
         }
      }
      
      /// <summary>
      /// Indicates whether deleting instances of this entity is enabled.
      /// </summary>
         /// <remarks>
         /// You still need to have the delete-right on the table.
         /// </remarks>
      public override bool CanDelete
      {
         get
         {
            // Same embedded read as CanUpdate, four bytes further on. Any non-zero value enables
            // deletes and zero disables them.
            return Accessors.EmbeddedDataReader.ReadInt32(28688) != 0;
         }
      }
      
      /// <summary>
      /// Contains the primary key field used for indexing records.
      /// The primary key field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField PK
      {
         get
         {
            // This reads the key through the shared instance, not through this object, so every
            // caller gets the same field reference whichever instance it holds.
            return
               Current.pk;
         }
      }
      
      /// <summary>
      /// Contains the natural key field used for indexing records without a primary key.
      /// The natural key field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField NaturalKeyField
      {
         get
         {
            // The natural key is the field found by the name "code" in the shared collection. The
            // lookup is repeated on every call instead of being stored.
            return
               Current.
               code;
         }
      }
      
      /// <summary>
      /// Contains the label field to show in reports.
      /// The label field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField LabelField
      {
         get
         {
            // No label field is defined, so callers must handle null here before showing rows in
            // reports.
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the icon field to show in applications.
      /// The iconfield is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField IconField
      {
         get
         {
            // No icon field is defined, so callers receive null here.
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the natural key based on primary template naming convention. 
      /// If no table key can be obtained this way, the fields are returned in order.
      /// The natural key fields are unclonable.
      /// </summary>
      public override List< Draritix.Data.EntityField > NK
      {
         get
         {
            // This returns the shared list itself, not a copy, so a caller that changes the list
            // changes it for every other user of this entity.
            return Current._nk;
         }
      }
      
      /// <summary>
      /// Contains the fields without specific meaning in the ERP-system, used by designers to
      /// refer to a field from the outside world. The data type of this column is VARCHAR or 
      /// a numeric type and the exact resulting data type is defined in the section data-types.
      /// </summary>
      public override List< Draritix.Data.EntityField > FreeFields
      {
         get
         {
            // This is the same shared list for every caller, as with NK, so changes made by one
            // caller are seen by all.
            return Current._freeFields;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with contains the date of creation.
      /// The audit date create field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditDateCreated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the name of the form or application in which the row has been created.
      /// The audit created-in field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditCreatedIn
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the name of the user that created this record.
      /// The audit created-by field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditCreatedBy
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the identification in which transaction the row has been created.
      /// The audit transaction-created field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditTransactionCreated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the session identification with which this record has been created.
      /// The audit session-created field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditSessionCreated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the date and time of the last update.
      /// The audit date last-updated field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditDateLastUpdated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the last form or application in which the row has been updated.
      /// The audit last-updated-in field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditLastUpdatedIn
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the name of the user that last updated the record.
      /// The audit last-updated-by field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditLastUpdatedBy
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the identification of the last transaction in which the row has been updated.
      /// The audit transaction last-updated field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditTransactionLastUpdated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the session identication with which this record has been updated.
      /// The audit session last-updated field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditSessionLastUpdated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the date and time the row has been created by the client's interface program(s).
      /// The audit date interface-created field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditDateInterfaceCreated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the date and time the row has been changed by the client's interface program(s).
      /// The audit date interface-last-updated field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditDateInterfaceLastUpdated
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the type of all free columns.
      /// The free column type field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField FreeColumnType
      {
         get
         {
            return
               null;
         }
      }
      
      /// <summary>
      /// Contains the prefix of all free columns.
      /// The free column prefix field is unclonable. 
      /// </summary>
      public override string FreeColumnPrefix
      {
         get
         {
            // The empty string matches FreeColumnType returning null: this entity declares no
            // free-column prefix.
            return
               @"";
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the system group that created this record.
      /// The audit orig-system group field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditOrigSystemGroup
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the audit-field with the identification in the original system group that created this record.
      /// The audit orig-system reference field is unclonable. 
      /// </summary>
      public override Draritix.Data.EntityField AuditOrigSystemReference
      {
         get
         {
            return
               
               null;
         }
      }
      
      /// <summary>
      /// Contains the full name of the database table, including prefix, under which this entity is stored.
      /// </summary>
      public override string TableName
      {
         get
         {
            // The table name is used as the literal source table in Example. Renaming it here
            // without updating Example would leave the sample query pointing at a different table.
            return @"fenladex_composition_models";
         }
      }
      
      /// <summary>
      /// Contains the unique alias of the database table.
      /// </summary>
      public override string TableShortKey
      {
         get
         {
            // An empty alias means no short key is declared. Example uses its own alias t instead.
            return @"";
         }
      }
      
      /// <summary>
      /// Contains the name of the corresponding time travel table, if it exists.
      /// </summary>
      public override string TimeTravelTableName
      {
         get
         {
            // This is the base table name with "_tt" appended, for example
            // "fenladex_composition_models" becomes "fenladex_composition_models_tt".
            return @"fenladex_composition_models_tt";
         }
      }
      
      /// <summary>
      /// This stays null until a derived class sets it, because the protected setter is the only
      /// writer.
      /// </summary>
      private ReadOnlyCollection<Draritix.Data.EntityField> defaultSelectFields;
      
      /// <summary>
      /// Contains the default fields to return from a query. An empty collection indicates everything.
      /// </summary>
      public override ReadOnlyCollection<Draritix.Data.EntityField> DefaultSelectFields
      {
         get
         {
            // This can return null before anything has been assigned. An empty collection has a
            // different meaning: return every field.
            return
               defaultSelectFields;
         }
         // The setter is protected, so only this type and derived types can change the default
         // selection.
         protected set
         {
            defaultSelectFields = value;
         }
      }
      
      /// <summary>
      /// Contains the embedded documentation which is used by downstream tooling.
      /// </summary>
      public override string Documentation
      {
         get
         {
            // An empty string here means no documentation is embedded for downstream tooling.
            return @"";
         }
      }
      
      /// <summary>
      /// Contains a simple example of a query to use this entity.
      /// </summary>
      public override string Example
      {
         get
         {
            // The query selects every column through the alias t, which is consistent with an
            // empty DefaultSelectFields meaning everything. The verbatim string keeps its line
            // breaks and trailing newline exactly as written.
            return @"select    t.*
from      fenladex_composition_models t
";
         }
      }
      
      /// <summary>
      /// Contains the label in singular form used to refer to one row.
      /// The label singular property is unclonable. 
      /// </summary>
      public override string LabelSingular
      {
         get
         {
            // No singular label is defined, so callers get an empty string rather than null.
            return @"";
         }
      }
      
      /// <summary>
      /// Contains the label in plural form used to refer to one or more rows.
      /// The label plural property is unclonable. 
      /// </summary>
      public override string LabelPlural
      {
         get
         {
            // No plural label is defined, so callers get an empty string rather than null.
            return @"";
         }
      }
      
/// <summary>
      /// Field definition object modelling the database column APN_REF_TABLE.
      /// </summary>
      public Draritix.Data.EntityField
         apn_ref_table { get { return Current[@"apn_ref_table"]; } }
/// <summary>
      /// Field definition object modelling the database column CODE.
      /// </summary>
      public Draritix.Data.EntityField
         code { get { return Current[@"code"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_AUTHOR_NAME.
      /// </summary>
      public Draritix.Data.EntityField
         dct_author_name { get { return Current[@"dct_author_name"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_CLASSIFICATIONS.
      /// </summary>
      public Draritix.Data.EntityField
         dct_classifications { get { return Current[@"dct_classifications"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_CLASSIFICATIONS_C.
      /// </summary>
      public Draritix.Data.EntityField
         dct_classifications_c { get { return Current[@"dct_classifications_c"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_COMMENT.
      /// </summary>
      public Draritix.Data.EntityField
         dct_comment { get { return Current[@"dct_comment"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_DATE_CREATED.
      /// </summary>
      public Draritix.Data.EntityField
         dct_date_created { get { return Current[@"dct_date_created"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_DATE_RECEIVED.
      /// </summary>
      public Draritix.Data.EntityField
         dct_date_received { get { return Current[@"dct_date_received"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_DATE_SAVE_UNTIL.
      /// </summary>
      public Draritix.Data.EntityField
         dct_date_save_until { get { return Current[@"dct_date_save_until"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_EMAIL_ADDRESS_FROM.
      /// </summary>
      public Draritix.Data.EntityField
         dct_email_address_from { get { return Current[@"dct_email_address_from"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_EMAIL_ADDRESS_TO.
      /// </summary>
      public Draritix.Data.EntityField
         dct_email_address_to { get { return Current[@"dct_email_address_to"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_CHECKSUM.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_checksum { get { return Current[@"dct_file_checksum"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_CONTENT.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_content { get { return Current[@"dct_file_content"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_CONTENT_BLOB.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_content_blob { get { return Current[@"dct_file_content_blob"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_NAME.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_name { get { return Current[@"dct_file_name"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_SIZE.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_size { get { return Current[@"dct_file_size"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_SIZE_C.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_size_c { get { return Current[@"dct_file_size_c"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_FILE_URL.
      /// </summary>
      public Draritix.Data.EntityField
         dct_file_url { get { return Current[@"dct_file_url"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_NUMBER_OF_CHARACTERS.
      /// </summary>
      public Draritix.Data.EntityField
         dct_number_of_characters { get { return Current[@"dct_number_of_characters"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_NUMBER_OF_PAGES.
      /// </summary>
      public Draritix.Data.EntityField
         dct_number_of_pages { get { return Current[@"dct_number_of_pages"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_NUMBER_OF_TOKENS.
      /// </summary>
      public Draritix.Data.EntityField
         dct_number_of_tokens { get { return Current[@"dct_number_of_tokens"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_NUMBER_OF_WORDS.
      /// </summary>
      public Draritix.Data.EntityField
         dct_number_of_words { get { return Current[@"dct_number_of_words"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_OCR_APPLIED_FLAG.
      /// </summary>
      public Draritix.Data.EntityField
         dct_ocr_applied_flag { get { return Current[@"dct_ocr_applied_flag"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_PHYSICAL_LOCATION.
      /// </summary>
      public Draritix.Data.EntityField
         dct_physical_location { get { return Current[@"dct_physical_location"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_PRINTABLE_FLAG.
      /// </summary>
      public Draritix.Data.EntityField
         dct_printable_flag { get { return Current[@"dct_printable_flag"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_PROPERTIES.
      /// </summary>
      public Draritix.Data.EntityField
         dct_properties { get { return Current[@"dct_properties"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_REF_NK.
      /// </summary>
      public Draritix.Data.EntityField
         dct_ref_nk { get { return Current[@"dct_ref_nk"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_REF_TABLE.
      /// </summary>
      public Draritix.Data.EntityField
         dct_ref_table { get { return Current[@"dct_ref_table"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_REF_TABLE_LABEL.
      /// </summary>
      public Draritix.Data.EntityField
         dct_ref_table_label { get { return Current[@"dct_ref_table_label"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_SEARCH.
      /// </summary>
      public Draritix.Data.EntityField
         dct_search { get { return Current[@"dct_search"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_STATUS.
      /// </summary>
      public Draritix.Data.EntityField
         dct_status { get { return Current[@"dct_status"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_THUMBNAIL.
      /// </summary>
      public Draritix.Data.EntityField
         dct_thumbnail { get { return Current[@"dct_thumbnail"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_TITLE.
      /// </summary>
      public Draritix.Data.EntityField
         dct_title { get { return Current[@"dct_title"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_TYPE.
      /// </summary>
      public Draritix.Data.EntityField
         dct_type { get { return Current[@"dct_type"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_UNIQUE_IDENTIFICATION.
      /// </summary>
      public Draritix.Data.EntityField
         dct_unique_identification { get { return Current[@"dct_unique_identification"]; } }
/// <summary>
      /// Field definition object modelling the database column DCT_VERSION_NUMBER.
      /// </summary>
      public Draritix.Data.EntityField
         dct_version_number { get { return Current[@"dct_version_number"]; } }
/// <summary>
      /// Field definition object modelling the database column ID.
      /// </summary>
      public Draritix.Data.EntityField
         id { get { return Current[@"id"]; } }
/// <summary>
      /// Field definition object modelling the database column LGE_CODE.
      /// </summary>
      public Draritix.Data.EntityField
         lge_code { get { return Current[@"lge_code"]; } }
/// <summary>
      /// Field definition object modelling the database column LGE_DESCRIPTION.
      /// </summary>
      public Draritix.Data.EntityField
         lge_description { get { return Current[@"lge_description"]; } }
}
}
