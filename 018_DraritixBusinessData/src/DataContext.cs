/*
 * Gives the Business application its own context type sitting in the shared
 * DataContextBase.Current slot, which the Business entities and collections reach through the
 * static Current. Current puts a fresh instance in that slot whenever it holds something else, and
 * only Current can construct one because the constructor is private. Each factory property asks
 * GetFactory for its view by a lower-case name, and MapTableNameToFactory turns the same names
 * back into factory types, so a view added to one list has to be added to the other with the
 * identical string.
 */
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
        // The is test is false both when the slot is null and when it holds a context of another
        // type, including the repository's own; in either case a new Business context is stored.
        if (!(DataContextBase.Current is DataContext))
        {
          // Storing it in the shared slot makes later calls find it, so every later read returns
          // this same instance until something else replaces it.
          DataContextBase.Current = new DataContext();
        }

        // The cast cannot fail here because the check above has just ensured the slot holds this
        // type.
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
        // Casting this to DataContextBase reaches the base member that this new property hides,
        // which avoids the property calling itself; the cast to Translations holds because the
        // private constructor passes a Translations instance.
        return (Translations) ((DataContextBase) this).Translations;
      }
    }

    public override string SystemName
    {
      // A fixed literal equal to this class's namespace and name; unlike nameof or GetType it does
      // not follow a rename of the class.
      get { return "Draritix.Business.Data.DataContext"; }
    }

    public BusArticlesRFactory BusArticlesRFactory
    {
      get
      {
        // The view name given here must match its case in MapTableNameToFactory exactly, since
        // that switch compares lower-case text.
        return GetFactory<BusArticlesRFactory>(@"bus_articles_r");
      }
    }

    public BusCostCentresRFactory BusCostCentresRFactory
    {
      get
      {
        return GetFactory<BusCostCentresRFactory>(@"bus_cost_centres_r");
      }
    }

    public BusCostUnitsRFactory BusCostUnitsRFactory
    {
      get
      {
        return GetFactory<BusCostUnitsRFactory>(@"bus_cost_units_r");
      }
    }

    public BusCurrenciesRFactory BusCurrenciesRFactory
    {
      get
      {
        return GetFactory<BusCurrenciesRFactory>(@"bus_currencies_r");
      }
    }

    public BusDocumentsRFactory BusDocumentsRFactory
    {
      get
      {
        return GetFactory<BusDocumentsRFactory>(@"bus_documents_r");
      }
    }

    public BusGlAccountsRFactory BusGlAccountsRFactory
    {
      get
      {
        return GetFactory<BusGlAccountsRFactory>(@"bus_gl_accounts_r");
      }
    }

    public BusGlJournalsRFactory BusGlJournalsRFactory
    {
      get
      {
        return GetFactory<BusGlJournalsRFactory>(@"bus_gl_journals_r");
      }
    }

    public BusGlPeriodsRFactory BusGlPeriodsRFactory
    {
      get
      {
        return GetFactory<BusGlPeriodsRFactory>(@"bus_gl_periods_r");
      }
    }

    public BusGlTransactionLinesRFactory BusGlTransactionLinesRFactory
    {
      get
      {
        return GetFactory<BusGlTransactionLinesRFactory>(@"bus_gl_transaction_lines_r");
      }
    }

    public BusGlTransactionsRFactory BusGlTransactionsRFactory
    {
      get
      {
        return GetFactory<BusGlTransactionsRFactory>(@"bus_gl_transactions_r");
      }
    }

    public BusGlYearsRFactory BusGlYearsRFactory
    {
      get
      {
        return GetFactory<BusGlYearsRFactory>(@"bus_gl_years_r");
      }
    }

    public BusOrganizationsRFactory BusOrganizationsRFactory
    {
      get
      {
        return GetFactory<BusOrganizationsRFactory>(@"bus_organizations_r");
      }
    }

    public BusPartitionsRFactory BusPartitionsRFactory
    {
      get
      {
        return GetFactory<BusPartitionsRFactory>(@"bus_partitions_r");
      }
    }

    public BusPersonsRFactory BusPersonsRFactory
    {
      get
      {
        return GetFactory<BusPersonsRFactory>(@"bus_persons_r");
      }
    }

    public BusProjectsRFactory BusProjectsRFactory
    {
      get
      {
        return GetFactory<BusProjectsRFactory>(@"bus_projects_r");
      }
    }

    public BusVatCodesRFactory BusVatCodesRFactory
    {
      get
      {
        return GetFactory<BusVatCodesRFactory>(@"bus_vat_codes_r");
      }
    }

    public BusWarehousesRFactory BusWarehousesRFactory
    {
      get
      {
        // The last of the seventeen factory properties; each has exactly one matching case in
        // MapTableNameToFactory below.
        return GetFactory<BusWarehousesRFactory>(@"bus_warehouses_r");
      }
    }

    /// <summary>
    /// The factory type of a Business view by its name (any case), else the repository's.
    /// </summary>
    protected override Type MapTableNameToFactory(string tableName)
    {
      // A null or empty name skips the switch entirely and goes straight to the repository's
      // mapping at the end.
      if (!string.IsNullOrEmpty(tableName))
      {
        // Lower-casing before the switch makes, for example, "BUS_VAT_CODES_R" become
        // "bus_vat_codes_r" and return BusVatCodesRFactory.
        switch (tableName.ToLower())
        {
          case (@"bus_articles_r"):
            return typeof(BusArticlesRFactory);
          case (@"bus_cost_centres_r"):
            return typeof(BusCostCentresRFactory);
          case (@"bus_cost_units_r"):
            return typeof(BusCostUnitsRFactory);
          case (@"bus_currencies_r"):
            return typeof(BusCurrenciesRFactory);
          case (@"bus_documents_r"):
            return typeof(BusDocumentsRFactory);
          case (@"bus_gl_accounts_r"):
            return typeof(BusGlAccountsRFactory);
          case (@"bus_gl_journals_r"):
            return typeof(BusGlJournalsRFactory);
          case (@"bus_gl_periods_r"):
            return typeof(BusGlPeriodsRFactory);
          case (@"bus_gl_transaction_lines_r"):
            return typeof(BusGlTransactionLinesRFactory);
          case (@"bus_gl_transactions_r"):
            return typeof(BusGlTransactionsRFactory);
          case (@"bus_gl_years_r"):
            return typeof(BusGlYearsRFactory);
          case (@"bus_organizations_r"):
            return typeof(BusOrganizationsRFactory);
          case (@"bus_partitions_r"):
            return typeof(BusPartitionsRFactory);
          case (@"bus_persons_r"):
            return typeof(BusPersonsRFactory);
          case (@"bus_projects_r"):
            return typeof(BusProjectsRFactory);
          case (@"bus_vat_codes_r"):
            return typeof(BusVatCodesRFactory);
          case (@"bus_warehouses_r"):
            // The seventeen cases mirror the seventeen factory properties above, one each, in the
            // same order.
            return typeof(BusWarehousesRFactory);
        }
      }

      // Any name not listed above, such as a view that is not a Business one, falls through to the
      // repository's mapping, which decides its factory type.
      return base.MapTableNameToFactory(tableName);
    }
  }
}
