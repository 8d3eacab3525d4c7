namespace Draritix.Basics;

/// <summary>
/// Defines the names of, sometimes deprecated, GUI actions.
/// </summary>
public static class GuiActions
{
    /// <summary>
    /// The initialisation (Add) of a Producer.
    /// </summary>
    public const string ProducerInitialisation = "fenladex-init";
    
    /// <summary>
    /// The initialisation (Add) of an Estate.
    /// </summary>
    public const string EstateInitialisation = "bubs-init";
    
    /// <summary>
    /// The logon to a Producer.
    /// </summary>
    public const string ProducerLogon = "fenladex-logon";
    
    /// <summary>
    /// The logon to an Estate.
    /// </summary>
    public const string EstateLogon = "bubs-logon";
    
    /// <summary>
    /// The Search data objects function for an Estate.
    /// </summary>
    public const string EstateSearch = "bubs-search";
    
    /// <summary>
    /// The ABAP, Data flow or Studio flow of a Producer.
    /// </summary>
    /// <remarks>
    /// Also executed when clicking on an item.
    /// </remarks>
    public const string ProducerStudio = "fenladex-studio";
    
    /// <summary>
    /// The Search data objects function for a Producer.
    /// </summary>
    public const string ProducerSearch = "fenladex-search";
}
