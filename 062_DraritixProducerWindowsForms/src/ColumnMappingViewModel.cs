/*
 * Holds one source-to-target column pair as two string dependency properties, From and To, on a
 * view model that belongs to a GlobalState owner and execution options. The constructor sets both
 * properties, and ToString renders the pair for display. Clone builds a new instance with the same
 * pair, tied to the owner and options it is given.
 */
using System.Windows;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class ColumnMappingViewModel : DataLoaderViewModelBase
  {
    public ColumnMappingViewModel(GlobalState    owner,
                                  ExecutionOptions executionOptions,
                                  string from,
                                  string to) : base(owner, executionOptions)
    {
      this.From = from;
      this.To = to;
    }

    /// <summary>
    /// Registered without metadata, so From and To default to null until the constructor assigns
    /// them.
    /// </summary>
    public static readonly DependencyProperty FromProperty =
      DependencyProperty.Register("From",
                                  typeof(string),
                                  typeof(ColumnMappingViewModel));
    public string From
    {
      get
      {
        return GetValue<string>(FromProperty);
      }

      set
      {
        SetValue(FromProperty,
                 value);
      }
    }

    public static readonly DependencyProperty ToProperty =
      DependencyProperty.Register("To",
                                  typeof(string),
                                  typeof(ColumnMappingViewModel));
    public string To
    {
      get
      {
        return GetValue<string>(ToProperty);
      }

      set
      {
        SetValue(ToProperty,
                 value);
      }
    }

    /// <summary>
    /// For From "Id" and To "CustomerId" this gives "Id -&gt; CustomerId"; a null side becomes
    /// empty text in the concatenation.
    /// </summary>
    public override string ToString()
    {
      return this.From + " -> " + this.To;
    }

    /// <summary>
    /// Only the two strings are carried over; the copy's owner and options come from the arguments,
    /// not from this instance.
    /// </summary>
    internal ColumnMappingViewModel Clone(GlobalState    owner,
                                          ExecutionOptions executionOptions) =>
      new ColumnMappingViewModel(owner,
                                 executionOptions,
                                 this.From,
                                 this.To);
  }
}
