/*
 * Publishes a SQL package of five parameterless pipelined table functions that report the
 * app-store installation the current execution runs in. RegisterPackage creates the package and,
 * for each function, a column list whose order must match the value array that function's
 * projection yields. At query time each projection asks GetContext for the context stored in the
 * execution options. It yields no rows when there is none; otherwise it yields one row, or one row
 * per binding in GetBindings. Rows come from SparseArray.CreateWithPooling using the pool handed
 * to the call, and organisation details pass through NullIfPlaceholder first.
 */
using Draritix.Basics;
using Draritix.Data;
using System.Collections.Generic;
using System.Linq;


namespace Draritix.Sql.V1;


/// <summary>
/// What an application of the Draritix Cloud app store may know of the installation it
/// belongs to: the application, the user, the user's organisation, and the data containers
/// bound by the installation.
///
/// Outside an installation, all functions return no rows. The functions take no
/// arguments; the context is taken from the execution options, not derived from the query.
/// </summary>
public static class CloudAppstore
{
  /// <summary>
  /// Name of the package.
  /// </summary>
  private const string PackageName = "cloud_appstore";

  /// <summary>
  /// Registers the package functions.
  /// </summary>
  public static void RegisterPackage(
    GlobalState                                         owner,
    ExecutionOptions                                    executionOptions,
    PredefinedPackages                                  packages
    )
  {
    // The returned package is the object every function below is attached to through its Functions
    // collection, so it has to be created before any of the blocks that follow.
    var package =
      packages.Add(
        owner,
        executionOptions,
        name:
          PackageName,
        description:
          "App store of Draritix Cloud",
        documentation:
          "What an application of the Draritix Cloud app store may know of its installation: " +
          "the application, the installation, the user, the user organisation and the bound " +
          "data containers. Returns no rows outside an installation."
        );


    {
      // Each DatabaseColumn takes n++ as its position, so the columns get ordinals 0, 1, 2 and 3
      // in listed order; the braces scope n and columnDefinitions so every function block can
      // reuse those names.
      var n = 0;

      // Capacity 4 equals both the number of columns listed and the row size GetApplication passes
      // to CreateWithPooling; adding a column means changing all three together, in the same
      // order.
      SqlColumnDefinitionCollection columnDefinitions =
        new SqlColumnDefinitionCollection(4)
        {
          new DatabaseColumn(owner, executionOptions, n++, "UUID", "guid", "uniqueidentifier",
            null, false, "Unique identifier of the application."),
          new DatabaseColumn(owner, executionOptions, n++, "CODE", "string", "varchar2",
            null, false, "Code of the application in the store."),
          new DatabaseColumn(owner, executionOptions, n++, "RELEASE_CODE", "string", "varchar2",
            null, false, "Code of the release the installation runs."),
          new DatabaseColumn(owner, executionOptions, n++, "CLOUD_URL", "string", "varchar2",
            null, false, "Address of the Draritix Cloud the user opened the application from, " +
              "ending in a slash, for a link back to it.")
        };

      package.Functions.AddPipelinedTableFunction(
        owner,
        executionOptions,
        name:
          "get_application",
        description:
          "The application.",
        documentation:
          "One row with the application and the release the installation runs.",
        projection:
          GetApplication,
        parameters:
          null,
        returningColumns:
          columnDefinitions
      );

    }

    {
      // n starts again at 0 because ordinals are per function, not per package.
      var n = 0;

      // One column at ordinal 0, matched by the one-element array GetInstallation yields.
      SqlColumnDefinitionCollection columnDefinitions =
        new SqlColumnDefinitionCollection(1)
        {
          new DatabaseColumn(owner, executionOptions, n++, "UUID", "guid", "uniqueidentifier",
            null, false, "Unique identifier of the installation; the key to store rows of the " +
              "installation under.")
        };

      package.Functions.AddPipelinedTableFunction(
        owner,
        executionOptions,
        name:
          "get_installation",
        description:
          "The installation.",
        documentation:
          "One row with the installation of the application by the user organisation.",
        projection:
          GetInstallation,
        parameters:
          null,
        returningColumns:
          columnDefinitions
      );

    }

    {
      // Ordinals run 0 to 4 here; DELEGATED_FLAG ends at ordinal 4 and receives context.Delegated,
      // the last value in GetUser's array.
      var n = 0;

      // The order UUID, FULL_NAME, EMAIL_ADDRESS, LANGUAGE_CODE, DELEGATED_FLAG must stay aligned
      // with the five values GetUser places in its row, since values are matched by position and
      // not by name.
      SqlColumnDefinitionCollection columnDefinitions =
        new SqlColumnDefinitionCollection(5)
        {
          new DatabaseColumn(owner, executionOptions, n++, "UUID", "guid", "uniqueidentifier",
            null, false, "Unique identifier of the user."),
          new DatabaseColumn(owner, executionOptions, n++, "FULL_NAME", "string", "varchar2",
            null, false, "Full name of the user."),
          new DatabaseColumn(owner, executionOptions, n++, "EMAIL_ADDRESS", "string", "varchar2",
            null, false, "E-mail address of the user."),
          new DatabaseColumn(owner, executionOptions, n++, "LANGUAGE_CODE", "string", "varchar2",
            null, false, "ISO 639-1 language of the user, such as nl."),
          new DatabaseColumn(owner, executionOptions, n++, "DELEGATED_FLAG", "boolean", "boolean",
            null, false, "Whether the user acts for the organisation through a delegation, so is " +
              "not one of its own users.")
        };

      package.Functions.AddPipelinedTableFunction(
        owner,
        executionOptions,
        name:
          "get_user",
        description:
          "The user.",
        documentation:
          "One row with the user who opened the application.",
        projection:
          GetUser,
        parameters:
          null,
        returningColumns:
          columnDefinitions
      );

    }

    {
      // Eleven ordinals, 0 to 10, follow; positions 2 (COC_NUMBER) through 10 (COUNTRY) receive
      // values that GetOrganisation first runs through NullIfPlaceholder.
      var n = 0;

      // Capacity 11 matches the row size in GetOrganisation; reordering these columns without
      // reordering that array would put values under the wrong names.
      SqlColumnDefinitionCollection columnDefinitions =
        new SqlColumnDefinitionCollection(11)
        {
          new DatabaseColumn(owner, executionOptions, n++, "UUID", "guid", "uniqueidentifier",
            null, false, "Unique identifier of the user organisation."),
          new DatabaseColumn(owner, executionOptions, n++, "NAME", "string", "varchar2",
            null, false, "Name of the user organisation."),
          new DatabaseColumn(owner, executionOptions, n++, "COC_NUMBER", "string", "varchar2",
            null, false, "Chamber of Commerce number; null when unknown."),
          new DatabaseColumn(owner, executionOptions, n++, "VAT_NUMBER", "string", "varchar2",
            null, false, "VAT number; null when unknown."),
          new DatabaseColumn(owner, executionOptions, n++, "IBAN_NUMBER", "string", "varchar2",
            null, false, "IBAN; null when unknown."),
          new DatabaseColumn(owner, executionOptions, n++, "ADDRESS_LINE_1", "string", "varchar2",
            null, false, "First address line; null when unknown."),
          new DatabaseColumn(owner, executionOptions, n++, "ADDRESS_LINE_2", "string", "varchar2",
            null, false, "Second address line."),
          new DatabaseColumn(owner, executionOptions, n++, "ADDRESS_LINE_3", "string", "varchar2",
            null, false, "Third address line."),
          new DatabaseColumn(owner, executionOptions, n++, "POSTAL_CODE", "string", "varchar2",
            null, false, "Postal code; null when unknown."),
          new DatabaseColumn(owner, executionOptions, n++, "CITY", "string", "varchar2",
            null, false, "City; null when unknown."),
          new DatabaseColumn(owner, executionOptions, n++, "COUNTRY", "string", "varchar2",
            null, false, "ISO code of the country; null when unknown.")
        };

      package.Functions.AddPipelinedTableFunction(
        owner,
        executionOptions,
        name:
          "get_organisation",
        description:
          "The user organisation.",
        documentation:
          "One row with the organisation that installed the application, with the details a " +
          "publisher needs for billing.",
        projection:
          GetOrganisation,
        parameters:
          null,
        returningColumns:
          columnDefinitions
      );

    }

    {
      // Ordinals 0 to 4 map one to one onto the five binding properties read in GetBindings.
      var n = 0;

      // Column order ALIAS, PROVIDER_CODE, DATA_CONTAINER_ID, DATABASE_UUID, DATABASE_NAME mirrors
      // the array built per binding.
      SqlColumnDefinitionCollection columnDefinitions =
        new SqlColumnDefinitionCollection(5)
        {
          new DatabaseColumn(owner, executionOptions, n++, "ALIAS", "string", "varchar2",
            null, false, "Alias of the requirement, under which the data container is in the " +
              "context."),
          new DatabaseColumn(owner, executionOptions, n++, "PROVIDER_CODE", "string", "varchar2",
            null, false, "Connector code of the data container."),
          new DatabaseColumn(owner, executionOptions, n++, "DATA_CONTAINER_ID", "string", "varchar2",
            null, false, "Data container ID as the connector reported it."),
          new DatabaseColumn(owner, executionOptions, n++, "DATABASE_UUID", "guid", "uniqueidentifier",
            null, false, "Unique identifier of the database holding the data container."),
          new DatabaseColumn(owner, executionOptions, n++, "DATABASE_NAME", "string", "varchar2",
            null, false, "Name of the database holding the data container.")
        };

      package.Functions.AddPipelinedTableFunction(
        owner,
        executionOptions,
        name:
          "get_bindings",
        description:
          "The bound data containers.",
        documentation:
          "One row per data container of the user organisation bound to a requirement of the " +
          "release the installation runs.",
        projection:
          GetBindings,
        parameters:
          null,
        returningColumns:
          columnDefinitions
      );

    }
  }


  /// <summary>
  /// Where the functions find the context of the application: on operations running in an
  /// Draritix Cloud application, under a well-known key in the execution options.
  /// </summary>
  private static AppStoreContext? GetContext(
    GlobalState      owner,
    ExecutionOptions executionOptions)
  {
    // Both tests must pass: a value must be stored under this exact key, and it must implement
    // IAppStoreContextProvider; a missing key or an object of another type falls through to null.
    if (executionOptions.TryGetData(
          "Draritix.Data.Interfaces.CloudIntegration",
          out var cloudIntegration) &&
        cloudIntegration is IAppStoreContextProvider contextProvider)
    {
      // Whatever the provider returns is passed on unchanged; the projections treat a null result
      // the same as a missing provider.
      return
        contextProvider.GetAppStoreContext(
          owner,
          executionOptions);
    }

    // Null stands for running outside an installation, which every projection turns into an empty
    // result instead of an error.
    return null;
  }

  /// <summary>
  /// Treats an empty value or the placeholder '-' as the absence of a value.
  /// </summary>
  private static string? NullIfPlaceholder(string? value)
  {
    // For example, null, "", "   " and "-" all become null, while "NL" stays "NL"; " - " is kept
    // as is, because the dash test is an exact comparison with no trimming.
    return string.IsNullOrWhiteSpace(value) || value == "-"
      ? null
      : value;
  }


  /// <summary>
  /// Returns the application the operation runs for.
  /// </summary>
  public static object? GetApplication(
    GlobalState                      owner,
    ExecutionOptions                 executionOptions,
    SqlExecutionStep?                sqlExecutionStep,
    SparseArrayPool?                 sparseArrayPool,
    IQueryStatePerExecution          queryStatePerExecution,
    Dictionary<string, object?>?     arguments,
    IDataProvider                    callingProvider,
    object?                          tag)
  {
    // The context is looked up eagerly, when the projection is called, rather than when rows are
    // first read; GetRows captures it, so every enumeration sees the same context.
    var context =
      GetContext(
        owner,
        executionOptions);

    // A lazy iterator is returned as the object result; no array is taken from the pool until the
    // caller starts enumerating.
    return
      GetRows();

    // Yields at most one row, since the context describes a single application.
    IEnumerable<ISparseArray> GetRows()
    {
      // No context means an empty sequence, so a query against get_application outside an
      // installation returns zero rows.
      if (context == null)
      {
        yield break;
      }

      // Size 4 and the value order follow the ordinals 0 to 3 given in RegisterPackage: UUID,
      // CODE, RELEASE_CODE, CLOUD_URL.
      yield return
      SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                4,
                sparseArrayPool,
                [
                  context.ApplicationUid,
                  context.ApplicationCode,
                  context.ReleaseCode,
                  context.CloudUrl
                ]);
    }
  }


  /// <summary>
  /// Returns the installation the operation runs for.
  /// </summary>
  public static object? GetInstallation(
    GlobalState                      owner,
    ExecutionOptions                 executionOptions,
    SqlExecutionStep?                sqlExecutionStep,
    SparseArrayPool?                 sparseArrayPool,
    IQueryStatePerExecution          queryStatePerExecution,
    Dictionary<string, object?>?     arguments,
    IDataProvider                    callingProvider,
    object?                          tag)
  {
    // As in GetApplication, the lookup happens at call time and the result is captured by the
    // local iterator.
    var context =
      GetContext(
        owner,
        executionOptions);

    return
      GetRows();

    // At most one row, holding only the installation identifier.
    IEnumerable<ISparseArray> GetRows()
    {
      // Without a context no installation exists, so nothing is yielded.
      if (context == null)
      {
        yield break;
      }

      // Size 1 matches the single UUID column registered for get_installation.
      yield return
      SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                1,
                sparseArrayPool,
                [context.InstallationUid]);
    }
  }


  /// <summary>
  /// Returns the user who operates the installation.
  /// </summary>
  public static object? GetUser(
    GlobalState                      owner,
    ExecutionOptions                 executionOptions,
    SqlExecutionStep?                sqlExecutionStep,
    SparseArrayPool?                 sparseArrayPool,
    IQueryStatePerExecution          queryStatePerExecution,
    Dictionary<string, object?>?     arguments,
    IDataProvider                    callingProvider,
    object?                          tag)
  {
    // Context lookup follows the same pattern as the other projections, so all five functions
    // agree on whether an installation is present.
    var context =
      GetContext(
        owner,
        executionOptions);

    return
      GetRows();

    // Produces at most one row, for the user in the context.
    IEnumerable<ISparseArray> GetRows()
    {
      // Outside an installation the user row is withheld along with everything else.
      if (context == null)
      {
        yield
          break;
      }

      // Five values in column order; Delegated fills the boolean DELEGATED_FLAG column at ordinal
      // 4.
      yield return
      SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                5,
                sparseArrayPool,
                [
                  context.UserUid,
                  context.UserFullName,
                  context.UserEmailAddress,
                  context.UserLanguageCode,
                  context.Delegated
                ]);
    }
  }


  /// <summary>
  /// Returns the organisation that installed the application, with the details a publisher
  /// needs for billing.
  /// </summary>
  public static object? GetOrganisation(
    GlobalState                      owner,
    ExecutionOptions                 executionOptions,
    SqlExecutionStep?                sqlExecutionStep,
    SparseArrayPool?                 sparseArrayPool,
    IQueryStatePerExecution          queryStatePerExecution,
    Dictionary<string, object?>?     arguments,
    IDataProvider                    callingProvider,
    object?                          tag)
  {
    // The same eager lookup; a null context gives an empty result here as well.
    var context =
      GetContext(
        owner,
        executionOptions);

    return
      GetRows();

    // Yields at most one row describing the installing organisation.
    IEnumerable<ISparseArray> GetRows()
    {
      // Without a context there is no organisation to describe, so no row is produced.
      if (context == null)
      {
        yield
          break;
      }

      // UUID and name are passed as they are, while the nine detail fields go through
      // NullIfPlaceholder, so a stored "-" or blank VAT number reaches SQL as null.
      yield return
      SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                11,
                sparseArrayPool,
                [
                  context.OrganisationUid,
                  context.OrganisationName,
                  NullIfPlaceholder(context.CocNumber),
                  NullIfPlaceholder(context.VatNumber),
                  NullIfPlaceholder(context.IbanNumber),
                  NullIfPlaceholder(context.AddressLine1),
                  NullIfPlaceholder(context.AddressLine2),
                  NullIfPlaceholder(context.AddressLine3),
                  NullIfPlaceholder(context.PostalCode),
                  NullIfPlaceholder(context.City),
                  NullIfPlaceholder(context.Country)
                ]);
    }
  }


  /// <summary>
  /// Returns the data containers bound by the installation.
  /// </summary>
  public static object? GetBindings(
    GlobalState                      owner,
    ExecutionOptions                 executionOptions,
    SqlExecutionStep?                sqlExecutionStep,
    SparseArrayPool?                 sparseArrayPool,
    IQueryStatePerExecution          queryStatePerExecution,
    Dictionary<string, object?>?     arguments,
    IDataProvider                    callingProvider,
    object?                          tag)
  {
    // One lookup serves the whole enumeration, so every binding row comes from the same context
    // instance.
    var context =
      GetContext(
        owner,
        executionOptions);

    return
      GetRows();

    // Unlike the other projections, this iterator can yield any number of rows, one per binding.
    IEnumerable<ISparseArray> GetRows()
    {
      // Returns before touching Bindings, so a missing context never reaches the loop.
      if (context == null)
      {
        yield break;
      }

      // Rows follow the enumeration order of context.Bindings; an installation with no bindings
      // yields zero rows, which looks the same to a query as having no context at all.
      foreach (var binding in context.Bindings)
      {
        // Each binding gets its own pooled array of size 5, filled in the column order registered
        // for get_bindings.
        yield return
        SparseArray.CreateWithPooling(
                  owner,
                  executionOptions,
                  5,
                  sparseArrayPool,
                  [
                    binding.Alias,
                    binding.ProviderCode,
                    binding.DataContainerId,
                    binding.DatabaseUid,
                    binding.DatabaseName
                  ]);
      }
    }
  }
}
