namespace Draritix.Data.Providers.Twinfield.ProcessXml;

using System;
using System.Reflection;

/// <summary>
/// Recognized dimension types.
/// </summary>
[Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
public static class DimensionTypes
{
    /// <summary>
    /// Balance sheet.
    /// </summary>
    public const String Balancesheets = "BAS";

    /// <summary>
    /// Profit and loss.
    /// </summary>
    public const String ProfitAndLoss = "PNL";

    /// <summary>
    /// Accounts payable.
    /// </summary>
    public const String AccountsPayable = "CRD";

    /// <summary>
    /// Accounts receivable.
    /// </summary>
    public const String AccountsReceivable = "DEB";

    /// <summary>
    /// Cost centers.
    /// </summary>
    public const String CostCenters = "KPL";

    /// <summary>
    /// Assets.
    /// </summary>
    public const String Assets = "AST";

    /// <summary>
    /// Projects.
    /// </summary>
    public const String Projects = "PRJ";

    /// <summary>
    /// Activities
    /// </summary>
    public const String Activities = "ACT";
}
