/*
 * Holds a read-only snapshot of one administrative partition. It carries identifying names,
 * selection and write flags, usage and archive state, rollup codes, the company's name, place and
 * registration numbers, and creation and change times. The constructor copies each argument into a
 * get-only property without validation, so the flags are not checked against one another. For
 * example, a row may be both IsActive and IsArchived if the caller passes that.
 */
using System;

namespace Draritix.Producer;

/// <summary>
/// A row of the administrative partitions.
/// </summary>
public sealed class PartitionRow
{
    public PartitionRow(
        string code
    ,   string shortName
    ,   string name
    ,   string description
    ,   string label
    ,   bool isSelected
    ,   bool isSelectedByDefault
    ,   bool allowWrite
    ,   bool isUsed
    ,   DateTime? firstUseUtc
    ,   bool isActive
    ,   bool isArchived
    ,   string rollup
    ,   string masterRollup
    ,   string companyName
    ,   string companyCity
    ,   string companyCountry
    ,   string companyCoCNumber
    ,   string companyVatNumber
    ,   DateTime? createdUtc
    ,   DateTime? modifiedUtc
    )
    {
        Code = code;
        ShortName = shortName;
        Name = name;
        Description = description;
        Label = label;
        IsSelected = isSelected;
        IsSelectedByDefault = isSelectedByDefault;
        AllowWrite = allowWrite;
        IsUsed = isUsed;
        // FirstUseUtc is nullable, so it may be absent regardless of the value of IsUsed.
        FirstUseUtc = firstUseUtc;
        IsActive = isActive;
        IsArchived = isArchived;
        Rollup = rollup;
        MasterRollup = masterRollup;
        CompanyName = companyName;
        CompanyCity = companyCity;
        CompanyCountry = companyCountry;
        CompanyCoCNumber = companyCoCNumber;
        CompanyVatNumber = companyVatNumber;
        // Both timestamps are nullable and may be absent.
        CreatedUtc = createdUtc;
        ModifiedUtc = modifiedUtc;
    }

    public string Code { get; }
    public string ShortName { get; }
    public string Name { get; }
    public string Description { get; }
    public string Label { get; }
    public bool IsSelected { get; }
    public bool IsSelectedByDefault { get; }
    public bool AllowWrite { get; }
    public bool IsUsed { get; }
    public DateTime? FirstUseUtc { get; }
    public bool IsActive { get; }
    public bool IsArchived { get; }
    public string Rollup { get; }
    public string MasterRollup { get; }
    public string CompanyName { get; }
    public string CompanyCity { get; }
    public string CompanyCountry { get; }
    public string CompanyCoCNumber { get; }
    public string CompanyVatNumber { get; }
    public DateTime? CreatedUtc { get; }
    public DateTime? ModifiedUtc { get; }
}
