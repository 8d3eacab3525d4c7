using System.Drawing;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Describes how entities of a type are presented and handled in the user interface.
  /// </summary>
  /// <typeparam name="E">Concrete type of the entity.</typeparam>
  public abstract class EntityInformation<E> where E : EntityBase
  {
    /// <summary>
    /// Function opened to show the details of a single entity. By default, summary and edit forms
    /// fall back to this value.
    /// </summary>
    public abstract string DetailsFunction
    {
      get;
    }

    public abstract string ListFunction
    {
      get;
    }

    /// <summary>
    /// Returns null when a type has no icon of its own. The medium and large variants behave the
    /// same way.
    /// </summary>
    public virtual Image GetIconSmallSingular(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return IconSmallSingular;
    }

    public virtual Image GetIconMediumSingular(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return IconMediumSingular;
    }

    public virtual Image GetIconLargeSingular(
      GlobalState owner,
      ExecutionOptions executionOptions)
    {
      return IconLargeSingular;
    }

    public virtual string HelpTopic
    {
      get { return null; }
    }

    /// <summary>
    /// Derived types that leave these unchanged reuse the details function for summaries and edits.
    /// </summary>
    public virtual string SummaryFunction
    {
      get { return DetailsFunction; }
    }

    public virtual string EditFunction
    {
      get { return DetailsFunction; }
    }

    /// <summary>
    /// Called for a new entity so that a type can fill in default values. The base implementation
    /// does nothing.
    /// </summary>
    public virtual void InitializeNew(
      GlobalState owner,
      ExecutionOptions executionOptions,
      E entity)
    {
    }

    public virtual void InitializeCopy(
      GlobalState owner,
      ExecutionOptions executionOptions,
      E entity)
    {
    }

    /// <summary>
    /// Returns null when a type has no notion of similar entities.
    /// </summary>
    public virtual QueryObject QueryObjectSimilarEntities(
      GlobalState owner,
      ExecutionOptions executionOptions,
      E entity)
    {
      return null;
    }

    /// <summary>
    /// Returns null when a type has no dedicated edit form. The summary form behaves the same way.
    /// </summary>
    public virtual IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return null;
    }

    public virtual ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return null;
    }

    protected EntityInformation()
    {
    }

    /// <summary>
    /// The icons of one entity of the type, as the types that give them set them (null when a type has none).
    /// </summary>
    public virtual Image IconSmallSingular => null;

    public virtual Image IconMediumSingular => null;

    public virtual Image IconLargeSingular => null;
  }
}
