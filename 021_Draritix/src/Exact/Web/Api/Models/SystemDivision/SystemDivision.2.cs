/*
 * Maps a response whose "d" object holds a page of rows plus an optional "__next" link.
 * DivisionClass describes one record with mostly nullable fields, so absent or null JSON values
 * stay null instead of becoming defaults. Only Modified is normalized: its setter turns the
 * minimum date into null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DRABEDEX;

#pragma warning disable 1591

namespace Exact.Web.Api.Models.SystemDivision
{
		[QVX]
		[HVX(1)]
		public partial class Data
		{
			/// <summary>
			/// Holds the "__next" value when the response includes one; when the key is absent it
			/// stays null.
			/// </summary>
			[JsonProperty(PropertyName = "__next")]
			public string NextUrl { get; set; }
			[JsonProperty(PropertyName = "results")]
			public List<Row> Rows { get; set; }
		}

		[HVX(1)]
		[QVX]
		public partial class RootObject
		{
            [JsonProperty(PropertyName = "d")]
			public Data Data { get; set; }
		}

		[QVX]
		[HVX(1)]
        public partial class DivisionClass
        {
				[JsonProperty(PropertyName = "__metadata")]
				public  Metadata Metadata { get; set; }
				[JsonProperty(PropertyName = "ClassNameCustomer")]
				public  string ClassNameCustomer { get; set; }
				[JsonProperty(PropertyName = "ClassNameID")]
				public  Guid ? ClassNameID { get; set; }
				[JsonProperty(PropertyName = "ClassNameDescription")]
				public  string ClassNameDescription { get; set; }
				[JsonProperty(PropertyName = "SequenceNr")]
				public  Int32 ? SequenceNr { get; set; }
				[JsonProperty(PropertyName = "Code")]
				public  string Code { get; set; }
				[JsonProperty(PropertyName = "Created")]
				public  DateTime ? Created { get; set; }
				[JsonProperty(PropertyName = "Creator")]
				public  Guid ? Creator { get; set; }
				[JsonProperty(PropertyName = "CreatorFullName")]
				public  string CreatorFullName { get; set; }
				[JsonProperty(PropertyName = "Description")]
				public  string Description { get; set; }
				[JsonProperty(PropertyName = "DescriptionTermID")]
				public  Int32 ? DescriptionTermID { get; set; }
				[JsonProperty(PropertyName = "ID")]
				public  Guid ? ID { get; set; }
				/// <summary>
				/// Every assignment, including one from deserialization, passes through the setter
				/// below, so the stored value is never DateTime.MinValue.
				/// </summary>
				[JsonProperty(PropertyName = "Modified")]
				public  DateTime ? Modified
                {
                    get
                    {
                        return modified;
                    }
                    set
                    {
                        // The lifted comparison is false for null, so null passes through
                        // unchanged. Equality checks ticks only, so "0001-01-01T00:00:00" in any
                        // DateTimeKind becomes null.
                        if (value == DateTime.MinValue)
                        {
                            value = null;
                        }

                        modified = value;
                    }
                }
				[JsonProperty(PropertyName = "Modifier")]
				public  Guid ? Modifier { get; set; }
				[JsonProperty(PropertyName = "ModifierFullName")]
				public  string ModifierFullName { get; set; }

                #region Backing Fields

                /// <summary>
                /// Written only by the Modified setter, which keeps the stored value to null or a
                /// real date. Created has no such step and can still hold the minimum date.
                /// </summary>
                private DateTime? modified;

                #endregion BackingFields
        }
}
