/*
 * Extends the string anonymization map with a fixed set of general-ledger journal descriptions,
 * mostly Dutch bookkeeping terms. Preload runs the base preload and then hands each literal to
 * RegisterPreferredAnonymizedValue with the same owner and execution options.
 */
namespace Draritix.Data;

//Begin AnonymizationMapGLJournalDescriptions
public class AnonymizationMapGLJournalDescriptions
  : AnonymizationMapStrings
{
  public override void Preload(
    Draritix.Basics.GlobalState owner,
    Draritix.Basics.ExecutionOptions executionOptions
    )
  {
    // The base preload runs first, so the registrations below come after whatever the base class
    // sets up.
    base.Preload(owner, executionOptions);

    // Each call passes one literal, in the order listed.
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Bank");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Kasboek");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "ABN AMRO");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Activamutaties");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Activum-Transacties");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Beginbalans");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "CONV");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "CONVBB");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Correcties");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "ING bank");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Inkoopboek");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Kas");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Memoriaal");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Postbank");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Salaris");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Verkoop");
    RegisterPreferredAnonymizedValue(owner, executionOptions, "Verkoopboek");
    // The lowercase form is registered as a separate call from the capitalised "Verkoopboek"
    // above.
    RegisterPreferredAnonymizedValue(owner, executionOptions, "verkoopboek");
  }
}
//End AnonymizationMapGLJournalDescriptions
