using System;
using System.Collections.Generic;
using Draritix.Data;
#nullable enable
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Entity 'FenladexWsCacheV'.<br />
	/// Caching of Web service requests and/or responses (callouts).
	/// </summary>
    public class FenladexWsCacheVEntity : EntityBase
    {
        /// <summary>
        /// Create a new instance of FenladexWsCacheVEntity.
        /// </summary>
        /// <param name="pointInTime">Point in time for which the entity is valid.</param>
        /// <param name="fields">List of fields to add to the entity initially.</param>
        /// <param name="values">List of values to add to the entity initially.</param>
        public FenladexWsCacheVEntity(DateTime? pointInTime, List<FieldDefinition>? fields, List<object?>? values)
    	: base(DataContext.Current.FenladexWsCacheVFactory!, pointInTime, fields, values)
    	{
    	}
        
        /// <summary>
        /// Create a copy of the entity.
        /// </summary>
        public FenladexWsCacheVEntity Clone()
        {
            // The caster converts the base copy back to this entity type so that the cache
            // accessors stay available on the clone.
            return (FenladexWsCacheVEntity)base.Clone();
        }
        
		/// <summary>
		/// string: Answer
		/// Returning answer of a web service.
		/// </summary>
		public string? wce_answer
		{
			// The answer is stored in full as a string, and its size is limited only by the
			// underlying field.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_answer); }
			set { SetField(FenladexWsCacheVFields.Current.wce_answer, value); }
		}
		
		/// <summary>
		/// string: Checksum
		/// </summary>
		public string? wce_checksum
		{
			// The request checksum and the answer checksum are separate fields, so comparing one
			// of them says nothing about the other.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_checksum); }
			set { SetField(FenladexWsCacheVFields.Current.wce_checksum, value); }
		}
		
		/// <summary>
		/// string: Checksum Answer
		/// </summary>
		public string? wce_checksum_answer
		{
			// This checksum is kept next to the answer so that a caller can compare it against a
			// new answer.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_checksum_answer); }
			set { SetField(FenladexWsCacheVFields.Current.wce_checksum_answer, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column1
		{
			// The numbered columns are generic string slots, and their meaning depends on the
			// record that fills them.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column1); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column1, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column10
		{
			// This property name sorts between column1 and column2 but still refers to slot ten.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column10); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column10, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column2
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column2); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column2, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column3
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column3); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column3, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column4
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column4); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column4, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column5
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column5); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column5, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column6
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column6); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column6, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column7
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column7); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column7, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column8
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column8); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column8, value); }
		}
		
		/// <summary>
		/// string: Column 
		/// </summary>
		public string? wce_column9
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column9); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column9, value); }
		}
		
		/// <summary>
		/// string: Column type
		/// </summary>
		public string? wce_column_type
		{
			// The column type is a single string for the whole row and is not set for each column
			// slot.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_column_type); }
			set { SetField(FenladexWsCacheVFields.Current.wce_column_type, value); }
		}
		
		/// <summary>
		/// string: Created by
		/// </summary>
		public string? wce_created_by
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_created_by); }
			set { SetField(FenladexWsCacheVFields.Current.wce_created_by, value); }
		}
		
		/// <summary>
		/// string: Created in 
		/// Full name of component which checked in this piece of information in the cache.
		/// </summary>
		public string? wce_created_in
		{
			// The created_in field names the component that first stored the row, and updated_in
			// names the one that last used or changed it.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_created_in); }
			set { SetField(FenladexWsCacheVFields.Current.wce_created_in, value); }
		}
		
		/// <summary>
		/// datetime: Answer valid till
		/// </summary>
		public DateTime? wce_date_answer_valid_till
		{
			// After this time the answer should no longer be served from the cache, and a null
			// value means no expiry time is stored.
			get { return GetField<DateTime?>(FenladexWsCacheVFields.Current.wce_date_answer_valid_till); }
			set { SetField(FenladexWsCacheVFields.Current.wce_date_answer_valid_till, value); }
		}
		
		/// <summary>
		/// datetime: Date created
		/// </summary>
		public DateTime? wce_date_created
		{
			get { return GetField<DateTime?>(FenladexWsCacheVFields.Current.wce_date_created); }
			set { SetField(FenladexWsCacheVFields.Current.wce_date_created, value); }
		}
		
		/// <summary>
		/// datetime: Interface creation date
		/// </summary>
		public DateTime? wce_date_intrf_created
		{
			// The interface dates are stored separately from date_created and date_last_updated
			// and must not be substituted for them.
			get { return GetField<DateTime?>(FenladexWsCacheVFields.Current.wce_date_intrf_created); }
			set { SetField(FenladexWsCacheVFields.Current.wce_date_intrf_created, value); }
		}
		
		/// <summary>
		/// datetime: Interface last update date
		/// </summary>
		public DateTime? wce_date_intrf_last_updated
		{
			get { return GetField<DateTime?>(FenladexWsCacheVFields.Current.wce_date_intrf_last_updated); }
			set { SetField(FenladexWsCacheVFields.Current.wce_date_intrf_last_updated, value); }
		}
		
		/// <summary>
		/// datetime: Date last updated
		/// </summary>
		public DateTime? wce_date_last_updated
		{
			get { return GetField<DateTime?>(FenladexWsCacheVFields.Current.wce_date_last_updated); }
			set { SetField(FenladexWsCacheVFields.Current.wce_date_last_updated, value); }
		}
		
		/// <summary>
		/// decimal: Duration 
		/// </summary>
		public decimal? wce_duration_cs
		{
			// Going by the name, the duration is held in hundredths of a second, so a value of 150
			// would mean 1.5 seconds.
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.wce_duration_cs); }
			set { SetField(FenladexWsCacheVFields.Current.wce_duration_cs, value); }
		}
		
		/// <summary>
		/// string: Encoding
		/// </summary>
		public string? wce_encoding
		{
			// The encoding describes the stored payload, and wce_size_decoded gives the size after
			// decoding with it.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_encoding); }
			set { SetField(FenladexWsCacheVFields.Current.wce_encoding, value); }
		}
		
		/// <summary>
		/// decimal: Id
		/// </summary>
		public decimal? wce_id
		{
			// Unlike the other accessors, this one maps to the common Id field definition instead
			// of a wce_ field.
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.Id); }
			set { SetField(FenladexWsCacheVFields.Current.Id, value); }
		}
		
		/// <summary>
		/// string: Label
		/// </summary>
		public string? wce_label
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_label); }
			set { SetField(FenladexWsCacheVFields.Current.wce_label, value); }
		}
		
		/// <summary>
		/// string: Natural Key
		/// All NULL values will be normalized to the 'List of Values' or to an empty string if not in the 'List of Values'.
		/// </summary>
		public string? wce_nk
		{
			// This accessor maps to the shared NaturalKeyValue definition, so null parts are
			// normalized as described above.
			get { return GetField<string>(FenladexWsCacheVFields.Current.NaturalKeyValue); }
			set { SetField(FenladexWsCacheVFields.Current.NaturalKeyValue, value); }
		}
		
		/// <summary>
		/// string: Orig System Group
		/// </summary>
		public string? wce_orig_system_group
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_orig_system_group); }
			set { SetField(FenladexWsCacheVFields.Current.wce_orig_system_group, value); }
		}
		
		/// <summary>
		/// string: Orig System Reference
		/// </summary>
		public string? wce_orig_system_reference
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_orig_system_reference); }
			set { SetField(FenladexWsCacheVFields.Current.wce_orig_system_reference, value); }
		}
		
		/// <summary>
		/// string: Request
		/// The request sent to a web service.
		/// </summary>
		public string? wce_request
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_request); }
			set { SetField(FenladexWsCacheVFields.Current.wce_request, value); }
		}
		
		/// <summary>
		/// string: Request URL
		/// The URL to which the request was sent.
		/// </summary>
		public string? wce_request_url
		{
			// The request URL is stored separately from the request body in wce_request.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_request_url); }
			set { SetField(FenladexWsCacheVFields.Current.wce_request_url, value); }
		}
		
		/// <summary>
		/// decimal: Response code
		/// </summary>
		public decimal? wce_response_code
		{
			// The response code is a nullable decimal, and null means no response code was stored.
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.wce_response_code); }
			set { SetField(FenladexWsCacheVFields.Current.wce_response_code, value); }
		}
		
		/// <summary>
		/// decimal: Sequence
		/// Seqence number in the file.
		/// </summary>
		public decimal? wce_seq
		{
			// The sequence number gives the row's position in the file.
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.wce_seq); }
			set { SetField(FenladexWsCacheVFields.Current.wce_seq, value); }
		}
		
		/// <summary>
		/// string: Session label
		/// </summary>
		public string? wce_session_created
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_session_created); }
			set { SetField(FenladexWsCacheVFields.Current.wce_session_created, value); }
		}
		
		/// <summary>
		/// string: Session updated
		/// </summary>
		public string? wce_session_updated
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_session_updated); }
			set { SetField(FenladexWsCacheVFields.Current.wce_session_updated, value); }
		}
		
		/// <summary>
		/// decimal: Size after decoding
		/// </summary>
		public decimal? wce_size_decoded
		{
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.wce_size_decoded); }
			set { SetField(FenladexWsCacheVFields.Current.wce_size_decoded, value); }
		}
		
		/// <summary>
		/// bool: Success flag
		/// </summary>
		public bool? wce_success_flag
		{
			// The success flag is nullable, so a row can exist with no outcome recorded yet.
			get { return GetField<bool?>(FenladexWsCacheVFields.Current.wce_success_flag); }
			set { SetField(FenladexWsCacheVFields.Current.wce_success_flag, value); }
		}
		
		/// <summary>
		/// decimal: Transaction created
		/// </summary>
		public decimal? wce_transaction_created
		{
			// The created and updated transaction numbers are decimals that match the created and
			// updated session strings.
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.wce_transaction_created); }
			set { SetField(FenladexWsCacheVFields.Current.wce_transaction_created, value); }
		}
		
		/// <summary>
		/// decimal: Transaction updated
		/// </summary>
		public decimal? wce_transaction_updated
		{
			get { return GetField<decimal?>(FenladexWsCacheVFields.Current.wce_transaction_updated); }
			set { SetField(FenladexWsCacheVFields.Current.wce_transaction_updated, value); }
		}
		
		/// <summary>
		/// string: Updated by
		/// </summary>
		public string? wce_updated_by
		{
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_updated_by); }
			set { SetField(FenladexWsCacheVFields.Current.wce_updated_by, value); }
		}
		
		/// <summary>
		/// string: Updated in 
		/// The full name of the component which latest has used or updated this piece of information in the cache.
		/// </summary>
		public string? wce_updated_in
		{
			// This field is overwritten on every use or update, so it keeps only the latest
			// component.
			get { return GetField<string>(FenladexWsCacheVFields.Current.wce_updated_in); }
			set { SetField(FenladexWsCacheVFields.Current.wce_updated_in, value); }
		}
		
    }
}
