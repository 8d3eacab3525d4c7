/*
 * Maps a response whose "d.results" array becomes Data.Results, one Result per role assignment.
 * Callers read the list through Results, not Rows as in the neighbouring models. Value-typed
 * fields such as ID, Created, Modified, Role and UserID default when their key is missing and
 * reject a JSON null. The Guid? and DateTime? fields accept both cases as null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using DRABEDEX;

#pragma warning disable 1591

namespace Exact.Web.Api.Models.UsersUserRoles
{
		[QVX]
		[HVX(1)]
		public partial class Result
		{
            [JsonProperty(PropertyName = "__metadata")]
			public Metadata Metadata { get; set; }
			[JsonProperty(PropertyName = "ID")]
			public Guid ID { get; set; }
			/// <summary>
			/// Non-nullable, so an absent key leaves DateTime.MinValue, and no setter converts that
			/// value to null.
			/// </summary>
			[JsonProperty(PropertyName = "Created")]
			public DateTime Created { get; set; }
			[JsonProperty(PropertyName = "Creator")]
			public Guid? Creator { get; set; }
			[JsonProperty(PropertyName = "CreatorFullName")]
			public string CreatorFullName { get; set; }
			[JsonProperty(PropertyName = "Description")]
			public string Description { get; set; }
			/// <summary>
			/// Nullable, so a missing or null end date stays null, unlike Created and Modified.
			/// </summary>
			[JsonProperty(PropertyName = "EndDate")]
			public DateTime? EndDate { get; set; }
			[JsonProperty(PropertyName = "Modified")]
			public DateTime Modified { get; set; }
			[JsonProperty(PropertyName = "Modifier")]
			public Guid? Modifier { get; set; }
			[JsonProperty(PropertyName = "ModifierFullName")]
			public string ModifierFullName { get; set; }
			/// <summary>
			/// A missing key leaves 0 for Role and for RoleLevel below, which cannot be told apart
			/// from a sent 0.
			/// </summary>
			[JsonProperty(PropertyName = "Role")]
			public int Role { get; set; }
			[JsonProperty(PropertyName = "RoleLevel")]
			public int RoleLevel { get; set; }
			[JsonProperty(PropertyName = "StartDate")]
			public DateTime? StartDate { get; set; }
			[JsonProperty(PropertyName = "UserID")]
			public Guid UserID { get; set; }
		}


		[QVX]
		[HVX(1)]
		public partial class Data
		{
			[JsonProperty(PropertyName = "results")]
			public List<Result> Results { get; set; }
		}

		[HVX(1)]
		[QVX]
		public partial class RootObject
		{
            [JsonProperty(PropertyName = "d")]
			public Data Data { get; set; }
		}
}
