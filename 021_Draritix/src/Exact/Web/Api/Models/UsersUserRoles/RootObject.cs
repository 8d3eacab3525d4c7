/*
 * Models a response whose "d" object holds a "results" array, which Newtonsoft.Json reads into
 * Data.Results as a list of Result records. Each Result links a UserID to an integer Role and
 * RoleLevel, with an optional StartDate and EndDate and creator and modifier audit fields.
 */
#nullable disable

namespace Exact.Web.Api.Models.UsersUserRoles;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Result
{
    [JsonProperty(PropertyName = "__metadata")]
    public Metadata Metadata
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ID")]
    public System.Guid ID
    {
        get; set;
    }

    /// <summary>
    /// ID, Created, Modified, Role, RoleLevel and UserID are non-nullable. A missing field leaves
    /// the default value, such as Guid.Empty or DateTime.MinValue, and a JSON null makes
    /// deserialization throw.
    /// </summary>
    [JsonProperty(PropertyName = "Created")]
    public System.DateTime Created
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Creator")]
    public System.Nullable<System.Guid> Creator
    {
        get; set;
    }

    [JsonProperty(PropertyName = "CreatorFullName")]
    public string CreatorFullName
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Description")]
    public string Description
    {
        get; set;
    }

    /// <summary>
    /// Null means the JSON gave no end date or an explicit null. Nothing in the type checks that
    /// EndDate falls after StartDate.
    /// </summary>
    [JsonProperty(PropertyName = "EndDate")]
    public System.Nullable<System.DateTime> EndDate
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Modified")]
    public System.DateTime Modified
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Modifier")]
    public System.Nullable<System.Guid> Modifier
    {
        get; set;
    }

    [JsonProperty(PropertyName = "ModifierFullName")]
    public string ModifierFullName
    {
        get; set;
    }

    [JsonProperty(PropertyName = "Role")]
    public int Role
    {
        get; set;
    }

    [JsonProperty(PropertyName = "RoleLevel")]
    public int RoleLevel
    {
        get; set;
    }

    [JsonProperty(PropertyName = "StartDate")]
    public System.Nullable<System.DateTime> StartDate
    {
        get; set;
    }

    [JsonProperty(PropertyName = "UserID")]
    public System.Guid UserID
    {
        get; set;
    }
}

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class Data
{
    /// <summary>
    /// Null, not an empty list, when "results" is absent.
    /// </summary>
    [JsonProperty(PropertyName = "results")]
    public List<Result> Results
    {
        get; set;
    }
}

[System.Reflection.Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers=true)]
public class RootObject
{
    [JsonProperty(PropertyName = "d")]
    public Data Data
    {
        get; set;
    }
}
