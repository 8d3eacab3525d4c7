/*
 * Immutable row for one partition: identifying names, selection and usage flags, rollup values,
 * company details, and creation and modification times. Everything is set once by a 21-argument
 * constructor and exposed through get-only properties.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  public sealed class PartitionRow
  {

    /// <summary>
    /// Arguments are stored without checks, so any combination of flags is kept, for instance
    /// IsActive and IsArchived both true, or IsUsed true with FirstUseUtc null. Adjacent parameters
    /// such as shortName, name, description and label share a type, so a swapped positional
    /// argument still compiles.
    /// </summary>
    public PartitionRow(string code,
                        string shortName,
                        string name,
                        string description,
                        string label,
                        bool isSelected,
                        bool isSelectedByDefault,
                        bool allowWrite,
                        bool isUsed,
                        DateTime? firstUseUtc,
                        bool isActive,
                        bool isArchived,
                        string rollup,
                        string masterRollup,
                        string companyName,
                        string companyCity,
                        string companyCountry,
                        string companyCoCNumber,
                        string companyVatNumber,
                        DateTime? createdUtc,
                        DateTime? modifiedUtc)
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

    /// <summary>
    /// FirstUseUtc, CreatedUtc and ModifiedUtc are nullable and must be null-checked before any
    /// date arithmetic.
    /// </summary>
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
}
