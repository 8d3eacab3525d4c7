using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// System class.
  /// </summary>
  /// <typeparam name="E">Concrete type of the entity.</typeparam>
  public class DynamicEntityInformation<E>
    : EntityInformation<E> where E : EntityBase
  {
    /// <summary>
    /// Each function is held as given. Unlike the base class, summary and edit do not fall back to
    /// the details function, so they stay null until set.
    /// </summary>
    private string _detailsFunction;
    /// <summary>
    /// System method.
    /// </summary>
    public override string DetailsFunction
    {
      get { return _detailsFunction; }
    }
    /// <summary>
    /// System method.
    /// </summary>
    public void SetDetailsFunction(string function)
    {
      _detailsFunction = function;
    }

    private string _editFunction;
    /// <summary>
    /// System method.
    /// </summary>
    public override string EditFunction
    {
      get { return _editFunction; }
    }
    /// <summary>
    /// System method.
    /// </summary>
    public void SetEditFunction(string function)
    {
      _editFunction = function;
    }

    private string _listFunction;
    /// <summary>
    /// System method.
    /// </summary>
    public override string ListFunction
    {
      get { return _listFunction; }
    }
    /// <summary>
    /// System method.
    /// </summary>
    public void SetListFunction(string function)
    {
      _listFunction = function;
    }

    private string _summaryFunction;
    /// <summary>
    /// System method.
    /// </summary>
    public override string SummaryFunction
    {
      get { return _summaryFunction; }
    }
    /// <summary>
    /// System method.
    /// </summary>
    public void SetSummaryFunction(string function)
    {
      _summaryFunction = function;
    }
  }
}
