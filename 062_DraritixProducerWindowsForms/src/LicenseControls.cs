/*
 * Holds license details for display. LicenseDetailsCollection exposes four dependency properties
 * through its base class's typed GetValue and SetValue: a list of licensee/licensor rows, a list
 * of restriction rows, and an included and an excluded product/provider set. The row classes below
 * are plain property bags with no change notification, so replacing a whole list or set on the
 * collection is what goes through the dependency property.
 */
using System.Collections.Generic;
using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
  public class LicenseDetailsCollection : AsyncDependencyObject
  {
    /// <summary>
    /// None of the four properties is registered with metadata, so each reads as null until a value
    /// is assigned.
    /// </summary>
    public static readonly DependencyProperty LicenseeLicensorProperty = DependencyProperty.Register(nameof(LicenseeLicensor), typeof(List<LicenseDetailsLicenseeLicensor>), typeof(LicenseDetailsCollection));

    public static readonly DependencyProperty RestrictionsProperty = DependencyProperty.Register(nameof(Restrictions), typeof(List<LicenseDetailsRestrictions>), typeof(LicenseDetailsCollection));

    public static readonly DependencyProperty IncludedProperty = DependencyProperty.Register(nameof(Included), typeof(LicenseDetailsProductProviders), typeof(LicenseDetailsCollection));

    public static readonly DependencyProperty ExcludedProperty = DependencyProperty.Register(nameof(Excluded), typeof(LicenseDetailsProductProviders), typeof(LicenseDetailsCollection));

    public List<LicenseDetailsLicenseeLicensor> LicenseeLicensor
    {
      get { return GetValue<List<LicenseDetailsLicenseeLicensor>>(LicenseeLicensorProperty); }

      set { SetValue<List<LicenseDetailsLicenseeLicensor>>(LicenseeLicensorProperty, value); }
    }

    public List<LicenseDetailsRestrictions> Restrictions
    {
      get { return GetValue<List<LicenseDetailsRestrictions>>(RestrictionsProperty); }

      set { SetValue<List<LicenseDetailsRestrictions>>(RestrictionsProperty, value); }
    }

    public LicenseDetailsProductProviders Included
    {
      get { return GetValue<LicenseDetailsProductProviders>(IncludedProperty); }

      set { SetValue<LicenseDetailsProductProviders>(IncludedProperty, value); }
    }

    public LicenseDetailsProductProviders Excluded
    {
      get { return GetValue<LicenseDetailsProductProviders>(ExcludedProperty); }

      set { SetValue<LicenseDetailsProductProviders>(ExcludedProperty, value); }
    }

  }

  /// <summary>
  /// One row comparing a described value on the licensee side with the licensor side.
  /// </summary>
  public class LicenseDetailsLicenseeLicensor
  {
    public LicenseDetailsLicenseeLicensor(string description, string licenseeValue, string licensorValue)
    {
      Description = description;
      LicenseeValue = licenseeValue;
      LicensorValue = licensorValue;
    }

    public LicenseDetailsLicenseeLicensor()
    {

    }

    public string Description { get; set; }

    public object LicenseeValue { get; set; }

    public object LicensorValue { get; set; }

    /// <summary>
    /// Neither constructor assigns DealerValue, so it stays null unless it is set afterwards.
    /// </summary>
    public object DealerValue { get; set; }
  }

  public class LicenseDetailsRestrictions
  {
    public LicenseDetailsRestrictions()
    {

    }

    public string Description { get; set; }

    public object Value { get; set; }

    public string ValueFormatted { get; set; }

    /// <summary>
    /// Computed on each read. For example, a Value of true yields true, while a Value of "yes" or 1
    /// yields null because it is not a boolean.
    /// </summary>
    public bool? ValueAsBoolean { get { return Value as bool?; } }
  }

  /// <summary>
  /// There is no parameterless constructor, so every instance needs all five lists up front.
  /// </summary>
  public class LicenseDetailsProductProviders
  {
    /// <summary>
    /// The parameters come in the order products, providers, features, functions, countries. Each
    /// one is stored by reference in its namesake property, so later changes to a passed list show
    /// through here.
    /// </summary>
    public LicenseDetailsProductProviders(List<string> products, List<string> providers, List<string> draritixSqlFeatures, List<string> excelFunctions, List<string> countries)
    {
      Products = products;
      DraritixSqlFeatures = draritixSqlFeatures;
      Providers = providers;
      ExcelFunctions = excelFunctions;
      Countries = countries;
    }

    public List<string> Products { get; set; }

    public List<string> Providers { get; set; }

    public List<string> DraritixSqlFeatures { get; set; }

    public List<string> ExcelFunctions { get; set; }

    public List<string> Countries { get; set; }
  }


}
