using System;


using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Draritix.Net;

using Newtonsoft.Json.Linq;

using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;

using DataColumn = System.Data.DataColumn;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace Draritix.Data.Providers.GrippCrm;

/// <summary>
///   Dataprovider for Gripp CRM.
/// </summary>
public partial class GrippCrmProvider
  : JsonProviderFromHttpBase,
    IFileManagementProvider
{
  #region property
  /// <summary>
  /// Configuration as Worker to use for background execution.
  /// </summary>
  protected override HttpWorkerConfig HttpWorkerConfig => workerConfig;

  /// <summary>
  /// Optional default slot based rate limit length in milliseconds.
  /// </summary>
  public override long DefaultSlotbasedRateLimitLengthMs => 5000;

  /// <summary>
  /// Optional default slot based rate limit length in milliseconds specification.
  /// </summary>
  public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 4000;

  /// <summary>
  /// Optional default slot based rate limit.
  /// </summary>
  public override int? DefaultSlotbasedRateLimitSlots => 12;

  /// <summary>
  ///   Unique identifier of the group to which this discovery function belongs.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupExactDefaultId;

  /// <summary>
  ///   Name of the group to which this discovery function belongs.
  /// </summary>
  public override string DiscoveryGroupName => "Exact";

  /// <summary>
  ///   Sorting order within data discovery groups (descending).
  /// </summary>
  public override int DiscoveryGroupSortingOrder => 1000;

  /// <summary>
  ///   Resource name of the 16 pixel icon within a data discovery group.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 => "exact_online_16.png";

  /// <summary>
  ///   Resource name of the 32 pixel icon within a data discovery group.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 => "exact_online_32.png";

  /// <summary>
  ///   Sorting order within group for discovery (descending).
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 2530;

  /// <summary>
  /// Worker configuration.
  /// </summary>
  private readonly HttpWorkerConfig workerConfig = new GrippHttpWorkerConfig();

  #endregion property
  #region construction
  /// <summary>
  ///   Initializes this instance.
  /// </summary>
  /// <param name="owner">     Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  public GrippCrmProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(
      owner,
      executionOptions,
      sqlExecutionStep
      )
  { }
  #endregion construction

  /// <summary>
  /// Checks the status of the URLs used within this provider.
  /// </summary>
  /// <param name="owner">          Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  public override void CheckUrls(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // Trace entry written before the API address is set, so the log shows the provider reached URL
    // configuration.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Configure URLs of Gripp CRM provider.",
      "itgengrp013",
      LoggingLevel.Debug);

    // The address is set before the base check runs, so the base works against the Gripp endpoint
    // rather than an empty address.
    SetApiBaseUrl(
      owner,
      executionOptions,
      "https://api.gripp.com/public/");

    // Runs last so the base checks see the API address set above.
    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Gets capabilities of the link, provider and call.
  /// </summary>
  /// <param name="owner">          Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <returns>Attributes describing the metadata description.</returns>
  public override ProviderAttributes GetProviderAttributes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // The base attributes are returned unchanged.
    return base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
  }

  #region DOCUMENTATION

  /// <summary>
  ///   Name of this provider.
  /// </summary>
  public override string Name => "GrippCrm";

  /// <summary>
  ///   Display name shown in the userinferface.
  /// </summary>
  public override string DisplayName => "{res:fenladex_gripp_crm}";

  /// <summary>
  ///   Short name for the connection string.
  /// </summary>
  /// <remarks>Must be lower case.</remarks>
  public override string ShortName => "gripp";

  /// <summary>
  ///   Abbreviation for bulk and support usage.
  /// </summary>
  public override string Abbreviation => "grp";

  /// <summary>
  ///   Textual description.
  /// </summary>
  public override string Description => "{res:fenladex_grippcrm_provider_description_text}";

  /// <summary>
  ///   Link to the documentation.
  /// </summary>
  public override string Documentation => "";

  /// <summary>
  ///   Link to the technical documentation specific for the platform offering the API.
  /// </summary>
  public override string PlatformTechnicalDocumentationURL => "https://api.gripp.com/public/api3.php";

  /// <summary>
  ///   Email address for support requests; may be <code>null</code>.
  /// </summary>
  public override string PlatformTechnicalSupportEmailAddress => null;

  /// <summary>
  ///   Link users to the internet website for support requests; may be <code>null</code>.
  /// </summary>
  public override string PlatformTechnicalSupportUrl => null;

  /// <summary>
  ///   Phone number to contact for support requests; may be <code>null</code>.
  /// </summary>
  public override string PlatformTechnicalSupportPhoneNumber => null;

  /// <summary>
  ///   Link to a Discord community offering platform support; may be <code>null</code>.
  /// </summary>
  public override string PlatformTechnicalSupportDiscordCommunity => null;

  /// <summary>
  ///   Link to the functional documentation specific for the platform offering the API.
  /// </summary>
  public override string PlatformFunctionalDocumentationURL => null;

  /// <summary>
  ///   Email address for functional support requests; may be <code>null</code>.
  /// </summary>
  public override string PlatformFunctionalSupportEmailAddress => null;

  /// <summary>
  ///   Link users to the internet website for functional support requests; may be <code>null</code>.
  /// </summary>
  public override string PlatformFunctionalSupportUrl => null;

  /// <summary>
  ///   Phone number to contact for functional support requests; may be <code>null</code>.
  /// </summary>
  public override string PlatformFunctionalSupportPhoneNumber => null;

  /// <summary>
  ///   Link to a Discord community offering platform functional support; may be <code>null</code>.
  /// </summary>
  public override string PlatformFunctionalSupportDiscordCommunity => null;

  /// <summary>
  ///   Link to the market place of the supplier.
  /// </summary>
  public override string PlatformMarketplaceUrl => "https://www.gripp.com/koppelingen/";

  /// <summary>
  ///   User account name to suggest in the connection dialog, may be NULL.
  /// </summary>
  public override string DefaultUserLogonCode => null;

  /// <summary>
  ///   Default password to use in the connection dialog, may be NULL.
  /// </summary>
  [Obsolete("Please do not store passwords within the program")]
  public override string DefaultPassword => null;
  #endregion DOCUMENTATION

  #region LOGIN_DIALOG
  /// <summary>
  ///   Type of user account name way of handling within the loginform.
  /// </summary>
  public override Editability UserLogonCodeMode => Editability.Hidden;

  /// <summary>
  ///   Type of password way of handling within the loginform.
  /// </summary>
  public override Editability PasswordMode => Editability.Editable;

  /// <summary>
  ///   Global identifier of the default platform connection to use.
  /// </summary>
  /// <remarks>Must be higher than 10 million.</remarks>
  public override Guid DefaultConnectionId => new Guid("CD4C7464-C052-400C-918E-34C501F367BE");

  /// <summary>
  ///   Text to show for the user account name.
  /// </summary>
  public override string UserLogOnCodeLabel => null;

  /// <summary>
  ///   Text to show for the password.
  /// </summary>
  public override string PasswordLabel => "{res:fenladex_grp_api_key}";

  /// <summary>
  ///   Hint to show for the password.
  /// </summary>
  public override string PasswordHint => "{res:fenladex_grp_api_key_hint}";

  /// <summary>
  ///   Resource name of the 16 pixel icon to use in the login form and installation program.
  /// </summary>
  public override string IconResourceName16 => "gripp_16.png";

  /// <summary>
  ///   Resource name of the 32 pixel icon to use in the login form and installation program.
  /// </summary>
  public override string IconResourceName32 => "gripp_32.png";

  /// <summary>
  ///   Hint to show for the user account name.
  /// </summary>
  public override string UserLogonCodeHint => null;
  #endregion LOGIN_DIALOG

  #region provider characteristics
  /// <summary>
  ///   Address of the documentation with information on details for calling this provider.
  /// </summary>
  public override string DocumentationURL => "https://support.gripp.com/";

  /// <summary>
  ///   Address for details on how to download the implementation of this provider.
  /// </summary>
  public override string DownloadImplementationURL => null;

  /// <summary>
  ///   Production use allowed?
  /// </summary>
  public override bool IsProductionUseAllowed => true;

  /// <summary>
  ///   Is this data source always publicly available for everyone?
  /// </summary>
  /// <remarks>
  ///   On-premise SQL servers will always return false; e.g. as username and password are typically needed to enter
  ///   the server on a non-public address from a technical point of view.
  ///
  ///   A driver to a data source in the cloud, such as Tweakers.net, will return true.
  ///
  ///   A driver to a data source will store sensitive information like passwords, so
  ///   that this can be used to have access, will return false, e.g.
  ///      -   A social data source like Facebook, LinkedIn, Twitter or Google with an own login/password;
  ///      -   A cloud in which an own login/password is used at a non-public address.
  /// </remarks>
  public override bool IsPublicDataSource => false;

  /// <summary>
  /// Offered discretion.
  /// </summary>
  public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => global::Discretion.ColumnDiscretionLookup.DiscretionByColumn;

  /// <summary>
  ///   Is the <b>Community edition</b> of the SQL engine (<code>true</code>) or the <b>Full Edition</b> (<code>false</code>)?
  /// </summary>
  public override bool IsCommunityEdition => false;

  /// <summary>
  ///   Is the maximum number of joins a performance problem?
  /// </summary>
  public override bool IsInfluencerMaximumNumberOfJoins => true;

  /// <summary>
  /// Supported EDM version; if not a root service a <code>NULL</code>.
  /// </summary>
  public override int? SupportedEdmVersion => null;

  /// <summary>
  /// Defines the default page size.
  /// </summary>
  public override int PageSize => 250;

  /// <summary>
  /// Use the new JSON path syntax?
  /// </summary>
  protected override bool UseNewJsonPathSyntax => true;
  #endregion provider characteristics
}
