using System;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Business.Data
{
  /// <summary>
  /// Typed data context of the Business application: the repository's data context with the Business translations, so
  /// that DataContext.Current.Translations reads the Business texts and the repository's factories stay reachable.
  /// </summary>
  public class DataContext : Draritix.Producer.Data.DataContext
  {
    /// <summary>
    /// Wires the repository's components with the Business translations, which the typed Translations below casts back.
    /// </summary>
    private DataContext()
      : base(new ActionProcedures(), new IntegrationManager(), new Translations(), new TranslationKeys())
    {}

    /// <summary>
    /// Hides the repository's Current with the Business context, created on first use, and put in place of a context of
    /// another kind, as the repository's own Current does.
    /// </summary>
    public new static DataContext Current
    {
      get
      {
        if (!(DataContextBase.Current is DataContext))
        {
          DataContextBase.Current = new DataContext();
        }

        return (DataContext) DataContextBase.Current;
      }
    }

    /// <summary>
    /// Typed view of the Business translations.
    /// </summary>
    public new Translations Translations
    {
      get
      {
        return (Translations) ((DataContextBase) this).Translations;
      }
    }

    public override string SystemName
    {
      get { return "Draritix.Business.Data.DataContext"; }
    }
  }
}
