/*
 * Declares nested helper types for the Nmbrs SOAP provider. One record describes a single argument
 * of a write operation, and another describes the operation itself, holding its arguments and
 * deriving a lowercase function name from its Service and Operation strings on each read. A nested
 * static class holds a throughput table, which is built once, the first time that class is used.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Soap;
using Microsoft.Extensions.ObjectPool;

namespace Draritix.Data.Providers.Nmbrs;

/// <summary>
/// Data provider for Nmbrs over SOAP.
/// </summary>
public partial class NmbrsNlProvider : SoapProvider, IFileManagementProvider
{
  /// <summary>
  /// Structure for Nmbrs write argument.
  /// </summary>
  private sealed record OperationParameter(
    string Name5,
    string Path,
    string XsdType,
    bool IsXml
  );

  /// <summary>
  /// Structure for Nmbrs write operation.
  /// </summary>
  private sealed partial record ServiceOperation(
    string Service,
    string Operation,
    string Documentation,
    OperationParameter[] Arguments
  )
  {
    /// <summary>
    /// Cuts the last seven characters (the length of "Service") from Service, whatever they are,
    /// then joins the rest to Operation with an underscore and lowercases the result. For example,
    /// "CompanyService" with "List_GetAll" gives "company_list_getall". A Service shorter than
    /// seven characters makes Substring throw.
    /// </summary>
    public string FunctionName => $"{Service.Substring(0, Service.Length - "Service".Length)}_{Operation}".ToLowerInvariant();
  }

  /// <summary>
  /// Metadata for functions which should be throttled.
  /// </summary>
  private static class ThroughputTables
  {
    /// <summary>
    /// The text holds one newline-terminated row per dotted function name. Each row has the name, a
    /// tab, one decimal figure, and then three empty tab-separated fields, which follows the shape
    /// of the null arguments in the figures object passed first.
    /// </summary>
    internal static readonly StaticThroughputTable ThroughputData = new StaticThroughputTable(
      new StaticThroughputFigures(48d, null, null, null),
      "Nmbrs.Company.CompanyRunsByCompanyYear\t59.0\t\t\t\n"
      + "Nmbrs.Company.RunRequestsByCompanyYear\t49.0\t\t\t\n"
      + "Nmbrs.Company.WorkCostsByCompanyYear\t102.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeBankAccountsCurrentByEmployee\t115.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeContractPeriodsCurrentByEmployee\t41.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeCostCentersCurrentByEmployee\t53.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeExtraFieldsByEmployee\t39.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeHourComponentsFixedByEmployeeYearPeriod\t47.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeHourComponentsFixedCurrentByEmployee\t51.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeHourComponentsVariableByEmployeeYearPeriod\t53.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeHourComponentsVariableCurrentByEmployee\t49.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeLabourAgreementsCurrentByEmployee\t46.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeLeaseCarsCurrentByEmployee\t49.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeLeaveBalancesByEmployee\t427.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeManagersCurrentByEmployee\t46.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeePeriodDaysFixedCurrentByEmployee\t66.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeePeriodDaysVariableCurrentByEmployee\t53.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeeSchedulesByEmployeeYearPeriod\t830.0\t\t\t\n"
      + "Nmbrs.Employees.EmployeesAll\t61.0\t\t\t\n"
    );
  }
}
