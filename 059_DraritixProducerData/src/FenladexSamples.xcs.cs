using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Linq;
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Producer.Data
{
	 /// <summary>This Dictionary describes the fields in the fenladex_samples_v for the APIs.</summary> 
     [GeneratedCode("Draritix.Data.Generator", null)]
     [DebuggerNonUserCode]
	 [ExcludeFromCodeCoverage]
	 public class FenladexSamplesVFields : EntityFieldCollection
	 {
		private static FenladexSamplesVFields current;
        private static readonly object currentDoubleCheckedLocker = new object();
  
        /// <summary>
        /// Returns the Current.
        /// </summary>
		 public static FenladexSamplesVFields Current 
		 { 
		 	get
				{
                if (current == null)
                    {
                    lock (currentDoubleCheckedLocker)
                        {
                        if (current == null)
                            {
                            GlobalState owner = GlobalState.ForAuto("FenladexSamplesVFields", "Current");
                            var executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Current");
                            		 current = new FenladexSamplesVFields(owner, executionOptions);
                            }
                        }
				       }

						return current;
				}
		 }

		 private DatabaseColumn pk;
		 private DatabaseColumnList _nk;
		 private DatabaseColumnList _freeFields;
		 private ReadOnlyCollection<DatabaseColumn> defaultSelectFields;

		 public override string ApplicationPrefix { get { return "fenladex"; } }

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column1 { get { return this["SMP_COLUMN1"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column10 { get { return this["SMP_COLUMN10"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column2 { get { return this["SMP_COLUMN2"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column3 { get { return this["SMP_COLUMN3"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column4 { get { return this["SMP_COLUMN4"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column5 { get { return this["SMP_COLUMN5"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column6 { get { return this["SMP_COLUMN6"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column7 { get { return this["SMP_COLUMN7"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column8 { get { return this["SMP_COLUMN8"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample (fenladex_sample)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column9 { get { return this["SMP_COLUMN9"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Type kolommen (fenladex_free_text_type)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_column_type { get { return this["SMP_COLUMN_TYPE"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Gecreëerd door (fenladex_created_by)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_created_by { get { return this["SMP_CREATED_BY"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Gecreëerd in (fenladex_created_in)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_created_in { get { return this["SMP_CREATED_IN"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Gecreëerd op (fenladex_created_at)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_date_created { get { return this["SMP_DATE_CREATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Datum aangemaakt via interface (fenladex_loaded_interface_at)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_date_intrf_created { get { return this["SMP_DATE_INTRF_CREATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Datum laatste wijziging via interface (fenladex_updated_interface_at)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_date_intrf_last_updated { get { return this["SMP_DATE_INTRF_LAST_UPDATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Datum laatste wijziging (fenladex_updated_at)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_date_last_updated { get { return this["SMP_DATE_LAST_UPDATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// ID
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_id { get { return this["SMP_ID"]; } }
#pragma warning restore 1591

		/// <summary>
		/// NK
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_nk { get { return this["SMP_NK"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Oorspr. systeem (interface) (fenladex_orig_system_group)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_orig_system_group { get { return this["SMP_ORIG_SYSTEM_GROUP"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Oorspr. systeem (interface) (fenladex_orig_system_reference)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_orig_system_reference { get { return this["SMP_ORIG_SYSTEM_REFERENCE"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sample textarea (fenladex_text_area)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_sample_textarea { get { return this["SMP_SAMPLE_TEXTAREA"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Uniek volgnr. (fenladex_sequence)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_seq { get { return this["SMP_SEQ"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sessie gecreëerd (fenladex_session_created)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_session_created { get { return this["SMP_SESSION_CREATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Sessie gewijzigd (fenladex_session_updated)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_session_updated { get { return this["SMP_SESSION_UPDATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Transactie gecreëerd (fenladex_transaction_created)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_transaction_created { get { return this["SMP_TRANSACTION_CREATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Transactie gewijzigd (fenladex_transaction_updated)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_transaction_updated { get { return this["SMP_TRANSACTION_UPDATED"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Gewijzigd door (fenladex_updated_by)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_updated_by { get { return this["SMP_UPDATED_BY"]; } }
#pragma warning restore 1591

		/// <summary>
		/// Gewijzigd in (fenladex_updated_in)
		/// </summary>
#pragma warning disable 1591
		public DatabaseColumn smp_updated_in { get { return this["SMP_UPDATED_IN"]; } }
#pragma warning restore 1591

		 /// <summary>
		 /// Constructor
		 /// </summary>
		 private FenladexSamplesVFields(GlobalState owner, ExecutionOptions executionOptions) : base()
		 {
			 var selectAllByDefault = false; // default
			 var selectsByDefault = new List<string>();
			 
			 var selectDefault = ""; 
			 
			 if (string.IsNullOrEmpty(selectDefault))
			    {
				 selectAllByDefault = true;
				}
			 else 
			    {
				 selectsByDefault.AddRange(selectDefault.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
				}
			
			var fi = 0;
#pragma warning disable 1591
			this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN1", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN1"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_1}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN10", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN10"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_10}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN2", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN2"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_2}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN3", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN3"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_3}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN4", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN4"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_4}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN5", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN5"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_5}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN6", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN6"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_6}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN7", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN7"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_7}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN8", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN8"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_8}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN9", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN9"), @"{res:fenladex_definition_free_text_column} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"This column might contain the number of bed rooms for a residential unit.", @"text", null, null, @"{res:fenladex_free_text_column_9}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_COLUMN_TYPE", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_COLUMN_TYPE"), @"Free-text reference to the types of information contained in the columns KOLOM1...KOLOM10. {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"'Residential Unit', 'Internal User' or 'Invoice from Navision'.", @"text", null, null, @"{res:fenladex_free_text_type}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_CREATED_BY", @"string", @"varchar2", 128, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_CREATED_BY"), @"{res:fenladex_definition_created_by} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Records created by the system user have the value 'system'.", @"text", null, null, @"{res:fenladex_created_by}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_CREATED_IN", @"string", @"varchar2", 128, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_CREATED_IN"), @"{res:fenladex_definition_created_in} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"A record in the users table created through the Users form has the value 'fenladex_pfe_all'.", @"text", null, null, @"{res:fenladex_created_in}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_DATE_CREATED", @"datetime", @"datetime", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_DATE_CREATED"), @"{res:fenladex_definition_date_created} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Yesterday.", @"datetime", null, null, @"{res:fenladex_created_at}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_DATE_INTRF_CREATED", @"datetime", @"datetime", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_DATE_INTRF_CREATED"), @"{res:fenladex_definition_date_intrf_created} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Yesterday.", @"datetime", null, null, @"{res:fenladex_loaded_interface_at}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_DATE_INTRF_LAST_UPDATED", @"datetime", @"datetime", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_DATE_INTRF_LAST_UPDATED"), @"{res:fenladex_definition_date_intrf_updated} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Today.", @"datetime", null, null, @"{res:fenladex_updated_interface_at}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_DATE_LAST_UPDATED", @"datetime", @"datetime", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_DATE_LAST_UPDATED"), @"{res:fenladex_definition_date_updated} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Today.", @"datetime", null, null, @"{res:fenladex_updated_at}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_ID", @"decimal", @"number", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_ID"), @"{res:fenladex_definition_id} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Typically, the first record will have the value '1'.", @"integer", 15, 0, @"{res:fenladex_sample}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_NK", @"string", @"varchar2", 21, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_NK"), @"?", @"?", @"text", null, null, null, null, null, null, null, null, true, true, false, false, null,  1251, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_ORIG_SYSTEM_GROUP", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_ORIG_SYSTEM_GROUP"), @"{res:fenladex_definition_orig_system_group} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"EXACT-101 might identify a record, loaded from Exact administration 101.", @"text", null, null, @"{res:fenladex_orig_system_group}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_ORIG_SYSTEM_REFERENCE", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_ORIG_SYSTEM_REFERENCE"), @"{res:fenladex_definition_orig_system_reference} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"EXACT-101-236 might identify a record, loaded from Exact administration 101 with ID 236.", @"text", null, null, @"{res:fenladex_orig_system_reference}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_SAMPLE_TEXTAREA", @"string", @"varchar2", 4000, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_SAMPLE_TEXTAREA"), @"A sample textarea. {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"None provided.", @"textarea", null, null, @"{res:fenladex_text_area}", @"{res:fenladex_sample_textareas}", null, null, null, null, false, true, false, false, null,  1252, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_SEQ", @"decimal", @"number", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_SEQ"), @"A unique number. {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"1", @"integer", 15, 1, @"{res:fenladex_sequence}", @"{res:fenladex_seqs}", null, null, null, null, false, true, false, false, null,  1003, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_SESSION_CREATED", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_SESSION_CREATED"), @"{res:fenladex_definition_session_created} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Records created in the session 'OLA-1234' have the value 'OLA-1234'.", @"text", null, null, @"{res:fenladex_session_created}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_SESSION_UPDATED", @"string", @"varchar2", 240, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_SESSION_UPDATED"), @"{res:fenladex_definition_session_updated} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Records last updated in the session 'OLA-1234' have the value 'OLA-1234'.", @"text", null, null, @"{res:fenladex_session_updated}", null, null, null, null, null, true, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_TRANSACTION_CREATED", @"decimal", @"number", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_TRANSACTION_CREATED"), @"{res:fenladex_definition_trx_created} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"126", @"integer", 15, 0, @"{res:fenladex_transaction_created}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_TRANSACTION_UPDATED", @"decimal", @"number", null, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_TRANSACTION_UPDATED"), @"{res:fenladex_definition_trx_updated} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"12632", @"integer", 15, 0, @"{res:fenladex_transaction_updated}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_UPDATED_BY", @"string", @"varchar2", 128, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_UPDATED_BY"), @"{res:fenladex_definition_updated_by} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"Records last updated by the system user have the value 'system'.", @"text", null, null, @"{res:fenladex_updated_by}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
this.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, fi++, @"SMP_UPDATED_IN", @"string", @"varchar2", 128, @"1"==""|| selectAllByDefault || selectsByDefault.Contains(@"SMP_UPDATED_IN"), @"{res:fenladex_definition_updated_in} {res:fenladex_source}{res:fenladex_colon_as_separator} {res:fenladex_sample}", @"A record in the users table last updated through the Users form has the value 'fenladex_pfe_all'.", @"text", null, null, @"{res:fenladex_updated_in}", null, null, null, null, null, false, true, false, false, null,  99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
#pragma warning restore 1591

		_freeFields = new DatabaseColumnList();

		pk = this["smp_id"];
		_nk = new DatabaseColumnList();
		_nk.Add(this["smp_seq"]);

		this.SetDefaultSelectFields(owner, executionOptions, selectsByDefault);
	 }

		/// <summary>
		/// CanInsert
		/// </summary>
		public override bool CanInsert { get {return true;} }

		/// <summary>
		/// CanUpdate
		/// </summary>
		public override bool CanUpdate { get {return true;} }

		/// <summary>
		/// CanDelete
		/// </summary>
		public override bool CanDelete { get {return true;} }

		/// <summary>
		/// GetPrimaryKeyField
		/// </summary>
		public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
		    return pk;
        }

		/// <summary>
		/// GetNaturalKeyField
		/// </summary>
		public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
		    return smp_nk;
        }

		/// <summary>
		/// LabelField
		/// </summary>
		public override DatabaseColumn LabelField { 
                get {
		    		return null;
                    }
        }

		/// <summary>
		/// IconField
		/// </summary>
		public override DatabaseColumn IconField { 
                get {
		    		return null;
                    }
        }

		/// <summary>
		/// GetNaturalKeyFields
		/// </summary>
		public override DatabaseColumnList GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
        {
		    return _nk;
        }

		/// <summary>
		/// FreeFields
		/// </summary>
		public override DatabaseColumnList FreeFields { 
                get {
		    		return _freeFields;
                    }
        }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditDateCreated { get { return smp_date_created; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditCreatedIn { get { return smp_created_in; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditCreatedBy { get { return smp_created_by; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditTransactionCreated { get { return smp_transaction_created; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditSessionCreated { get { return smp_session_created; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditDateLastUpdated { get { return smp_date_last_updated; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditLastUpdatedIn { get { return smp_updated_in; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditLastUpdatedBy { get { return smp_updated_by; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditTransactionLastUpdated { get { return smp_transaction_updated; } }

		/// <summary>
		/// Standard Audit
		/// </summary>
		public override DatabaseColumn AuditSessionLastUpdated { get { return smp_session_updated; } }

		/// <summary>
		/// Date-tracked interface
		/// </summary>
		public override DatabaseColumn AuditDateInterfaceCreated { get { return smp_date_intrf_created; } }

		/// <summary>
		/// Date-tracked interface
		/// </summary>
		public override DatabaseColumn AuditDateInterfaceLastUpdated { get { return smp_date_intrf_last_updated; } }

		/// <summary>
		/// Free field references
		/// </summary>
		public override DatabaseColumn FreeColumnType { get { return smp_column_type; } }

		/// <summary>
		/// Free field reference
		/// </summary>
		public override string FreeColumnPrefix { get { return "SMP_COLUMN"; } }
		/// <summary>
		/// Interface
		/// </summary>
		public override DatabaseColumn AuditOrigSystemGroup { get { return smp_orig_system_group; } }

		/// <summary>
		/// Interface
		/// </summary>
		public override DatabaseColumn AuditOrigSystemReference { get { return smp_orig_system_reference; } }

		 public override string FullQualifiedName { get { return @"fenladex_samples_v"; } }

		 public override string TableShortKey { get { return @"smp"; } }

		 public override string FullQualifiedTimeTravelName { get { return @"itgenpsamples_v"; } }

		 public override ReadOnlyCollection<DatabaseColumn> DefaultSelectFields
		 {
				get { return defaultSelectFields; }
				protected set { defaultSelectFields = value; }
		 }

		 public override string Documentation { get { return @"See fenladex_sample."; } }

		 public override string Example { get { return @"See fenladex_sample."; } }

		 public override string LabelSingular { get { return @"{res:fenladex_sample}"; } }

		 public override string LabelPlural { get { return @"{res:fenladex_samples}"; } }
	 }
}
