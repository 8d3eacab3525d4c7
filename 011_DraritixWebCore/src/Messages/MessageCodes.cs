namespace Draritix.Web.Core.Messages;

/// <summary>
/// Messages which might be send by this product.
///
/// Messages contain the following sections:
///
/// - a common message section of 3 characters: ITG.
/// - a product identification of 2 characters: EN.
/// - a building block identification of 3 characters: DAA.
/// - a sequence number of 3 characters: 001.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Manual", null)]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class MessageCodes : Draritix.Data.Messages.MessageCodes
{
  /// <summary>
  /// Each value equals its constant name, so renaming a constant also changes the code that gets
  /// logged and looked up. Keep the name and the string in step. Every code has 11 characters: itg,
  /// en, a three-letter block and a three-digit sequence, for example itg|en|ach|081.
  /// </summary>
  public const string itgencsx001 = "itgencsx001"; // CxProvider getColumns: dropping quotation from datatypes not used by DataSet.

  /// <summary>
  /// The ach block is listed from 081 to 142 first and from 001 to 080 further down. Lookup is by
  /// value, so the order of the declarations has no effect.
  /// </summary>
  public const string itgenach081 = "itgenach081"; // Copying document '{p1}' rev '{p2}' to real estate position...
  /// <summary>
  /// This text has three placeholders, so callers pass the document, the revision and then the
  /// error text.
  /// </summary>
  public const string itgenach082 = "itgenach082"; // While copying document '{p1}' rev '{p2}': '{p3}'.
  public const string itgenach083 = "itgenach083"; // Copied.
  /// <summary>
  /// {p1} is the key of the record that was reused, not of a newly created one.
  /// </summary>
  public const string itgenach084 = "itgenach084"; // Copied re-using existing record with key '{p1}'.
  public const string itgenach085 = "itgenach085"; // Processing real estate document '{p1}' rev '{p2}'.
  public const string itgenach086 = "itgenach086"; // Updating document '{p1}' rev '{p2}'.
  public const string itgenach087 = "itgenach087"; // Updated.
  public const string itgenach088 = "itgenach088"; // Updating document '{p1}' rev '{p2}' in context '{p3}'.
  public const string itgenach089 = "itgenach089"; // Cleared document check-out for document '{p1}' rev '{p2}' in context '{p3}'.
  /// <summary>
  /// This is the failure counterpart of itgenach089 and carries one more placeholder, {p4}, for the
  /// reason.
  /// </summary>
  public const string itgenach090 = "itgenach090"; // Failed clearing document check-out the document '{p1}' rev '{p2}' in context '{p3}': {p4}.
  public const string itgenach091 = "itgenach091"; // Cleared document check-out for document '{p1}' rev '{p2}'.
  /// <summary>
  /// This is the failure counterpart of itgenach091 and has no context argument, so {p3} holds the
  /// reason.
  /// </summary>
  public const string itgenach092 = "itgenach092"; // Failed clearing document check-out the document '{p1}' rev '{p2}': {p3}.
  public const string itgenach093 = "itgenach093"; // Updating document '{p1}' rev '{p2}' for context '{p3}'.
  public const string itgenach094 = "itgenach094"; // Successfully updated '{p1}' position and '{p2}' attachment.
  public const string itgenach095 = "itgenach095"; // Processing real estate position '{p1}'.
  public const string itgenach096 = "itgenach096"; // Updating document '{p1}' rev '{p2}' in project code '{p3}'.
  public const string itgenach097 = "itgenach097"; // Failed update document '{p1}' rev '{p2}' for project '{p3}':'{p4}'.
  /// <summary>
  /// This text is identical to itgenach012 and itgenach101. The separate codes still tell apart the
  /// places that log it.
  /// </summary>
  public const string itgenach098 = "itgenach098"; // Successfully downloaded to directory '{p1}'.
  public const string itgenach099 = "itgenach099"; // Updating document '{p1}' rev '{p2}' for project '{p3}' version '{p4}'.
  public const string itgenach100 = "itgenach100"; // Updating metadata of document '{p1}' rev '{p2}'.
  public const string itgenach101 = "itgenach101"; // Successfully downloaded to directory '{p1}'.
  public const string itgenach102 = "itgenach102"; // Updating context '{p1}' attachment '{p2}'.
  public const string itgenach103 = "itgenach103"; // Updating row {p1}.
  public const string itgenach104 = "itgenach104"; // Updating row {p1} with key '{p2}'.
  /// <summary>
  /// Five placeholders in this order: document, revision, project, version and context.
  /// </summary>
  public const string itgenach105 = "itgenach105"; // Updating document '{p1}' rev '{p2}' for project '{p3}' version '{p4}' in context '{p5}'.
  public const string itgenach106 = "itgenach106"; // File to upload '{p1}'.
  public const string itgenach107 = "itgenach107"; // Uploading document '{p1}'.
  public const string itgenach108 = "itgenach108"; // Uploaded document ID '{p1}'.
  public const string itgenach109 = "itgenach109"; // Processing change document which point to document '{p1}' rev '{p2}' in context '{p3}'.
  public const string itgenach110 = "itgenach110"; // Successful update document change with document '{p1}' rev '{p2}'.
  public const string itgenach111 = "itgenach111"; // Failed update document change with document '{p1}' rev '{p2}': '{p3}'.
  public const string itgenach112 = "itgenach112"; // Successful update document change with document '{p1}' rev '{p2}' for vendor '{p3}'.
  public const string itgenach113 = "itgenach113"; // Processing change document which point to document '{p1}' rev '{p2}' by project '{p3}'.
  public const string itgenach114 = "itgenach114"; // Uploading document '{p1}' for project '{p2}' version '{p3}'.
  public const string itgenach115 = "itgenach115"; // Uploading document '{p1}' for new project '{p2}' for real estate position '{p3}'.
  /// <summary>
  /// Five placeholders: document, project, vendor, note 1 and note 2.
  /// </summary>
  public const string itgenach116 = "itgenach116"; // Uploading document '{p1}' to project '{p2}' for vendor '{p3}' note 1 '{p4}' note 2 '{p5}'.
  public const string itgenach117 = "itgenach117"; // File to upload '{p1}'.
  public const string itgenach118 = "itgenach118"; // File to upload '{p1}' at row number {p2}.
  public const string itgenach119 = "itgenach119"; // Uploading document '{p1}' for project '{p2}' version '{p3}' into context '{p4}'.
  public const string itgenach120 = "itgenach120"; // Uploading document '{p1}' for new project '{p2}' for real estate position '{p3}' into context '{p4}'.
  /// <summary>
  /// This is the context variant of itgenach116 and appends the context as {p6}.
  /// </summary>
  public const string itgenach121 = "itgenach121"; // Uploading document '{p1}' to project '{p2}' for vendor '{p3}' note 1 '{p4}' note 2 '{p5}' into context '{p6}'.
  public const string itgenach122 = "itgenach122"; // File to upload '{p1}' into context '{p2}'.
  /// <summary>
  /// {p2} is a row number and is written without quotes, unlike the quoted values.
  /// </summary>
  public const string itgenach123 = "itgenach123"; // File to upload '{p1}' at row number {p2} into context '{p3}'.
  public const string itgenach124 = "itgenach124"; // Processing context column '{p1}' with value '{p2}'.
  public const string itgenach125 = "itgenach125"; // Applying filter '{p1}' to view '{p2}'.
  public const string itgenach126 = "itgenach126"; // Applying filter '{p1}' to table '{p2}'.
  public const string itgenach127 = "itgenach127"; // Modifying vendor column...
  public const string itgenach128 = "itgenach128"; // Modifying journal number column...
  public const string itgenach129 = "itgenach129"; // Modifying journal dossier column...
  public const string itgenach130 = "itgenach130"; // Finishing modifying journal dossier column...
  public const string itgenach131 = "itgenach131"; // Selecting for journal '{p1}' dossier '{p2}' from '{p3}'...
  public const string itgenach132 = "itgenach132"; // Selected for journal '{p1}' dossier '{p2}' from '{p3}' content '{p4}'.
  public const string itgenach133 = "itgenach133"; // Processing all note applicable to journal number '{p1}' dossier '{p2}'...
  public const string itgenach134 = "itgenach134"; // Applying note modification '{p1}'..
  public const string itgenach135 = "itgenach135"; // Finished applying note modification '{p1}'..
  public const string itgenach136 = "itgenach136"; // Executing select statement '{p1}'.
  public const string itgenach137 = "itgenach137"; // Executing final datatypes statement '{p1}'.
  /// <summary>
  /// {p1} is written without quotes and appears to be a count. A caller may pass any value that
  /// formats as text.
  /// </summary>
  public const string itgenach138 = "itgenach138"; // CA_Provider - process running threads {p1}.
  public const string itgenach139 = "itgenach139"; // CA_Provider - waiting for done signal {p1}.
  public const string itgenach140 = "itgenach140"; // Processing journal number column...
  public const string itgenach141 = "itgenach141"; // CA_Provider - waiting for thread {p1} to finish.
  public const string itgenach142 = "itgenach142"; // Processing journal dossier column...
  /// <summary>
  /// The whole text is the single argument {p1}, so the caller supplies the complete message.
  /// itgenaee004, itgenack029, itgenaur002, itgencmy021, itgencmy070 and itgentmm039 follow the
  /// same pattern.
  /// </summary>
  public const string itgenaee002 = "itgenaee002"; // {p1}
  /// <summary>
  /// Five placeholders; {p4} is the file revision and {p5} is the newer one that blocked the
  /// update.
  /// </summary>
  public const string itgenaee003 = "itgenaee003"; // Document '{p1}' rev '{p2}' file '{p3}' revision '{p4}' not updated: a newer revision '{p5}' of this file exists.
  public const string itgenaee004 = "itgenaee004"; // {p1}
  public const string itgenaee005 = "itgenaee005"; // EPDM exception: {p1}.
  public const string itgenaee006 = "itgenaee006"; // Document '{p1}' rev '{p2}' file '{p3}' not found.
  public const string itgenaee007 = "itgenaee007"; // No permission to change document '{p1}'.
  /// <summary>
  /// The ach sequence starts again at 001 here, below codes 081 to 142 of the same block.
  /// </summary>
  public const string itgenach001 = "itgenach001"; // Downloading list '{p1}'.
  public const string itgenach002 = "itgenach002"; // Downloading list '{p1}' version '{p2}'.
  public const string itgenach003 = "itgenach003"; // Downloading attachment with code '{p1}'.
  public const string itgenach004 = "itgenach004"; // Downloading from SharePoint '{p1}'.
  public const string itgenach005 = "itgenach005"; // file '{p1}' exists.
  public const string itgenach006 = "itgenach006"; // Creating folder '{p1}'.
  public const string itgenach007 = "itgenach007"; // Downloading file '{p1}'.
  public const string itgenach008 = "itgenach008"; // Download started at '{p1}'.
  public const string itgenach009 = "itgenach009"; // Download ended at '{p1}'.
  public const string itgenach010 = "itgenach010"; // Update list '{p1}' version '{p2}'.
  public const string itgenach011 = "itgenach011"; // Finished processing '{p1}' files.
  public const string itgenach012 = "itgenach012"; // Successfully downloaded to directory '{p1}'.
  public const string itgenach013 = "itgenach013"; // Clearing checkout attachment '{p1}'.
  public const string itgenach014 = "itgenach014"; // Successfully cleared user check-out '{p1}'.
  public const string itgenach015 = "itgenach015"; // Failed clearing user check-out '{p1}'.
  public const string itgenach016 = "itgenach016"; // Opening checkin attachment '{p1}' file '{p2}'.
  public const string itgenach017 = "itgenach017"; // Opening checkin attachment task.
  public const string itgenach018 = "itgenach018"; // OpenLibrary '{p1}'.
  public const string itgenach019 = "itgenach019"; // Opened checkin attachment '{p1}' successfully.
  public const string itgenach020 = "itgenach020"; // Updating attachment '{p1}' file '{p2}'.
  public const string itgenach021 = "itgenach021"; // Downloading file '{p1}' successfully.
  /// <summary>
  /// The password is passed as {p2} and ends up in the message text.
  /// </summary>
  public const string itgenach022 = "itgenach022"; // Updating attachment '{p1}' with password '{p2}'.
  public const string itgenach023 = "itgenach023"; // Selecting all attachment details from '{p1}'.
  public const string itgenach024 = "itgenach024"; // Checked-in file '{p1}' successfully.
  public const string itgenach025 = "itgenach025"; // Checked-in file '{p1}' type '{p2}' successfully.
  public const string itgenach026 = "itgenach026"; // Updating metadata of attachment '{p1}'.
  public const string itgenach027 = "itgenach027"; // Executing datasheet '{p1}' checkout.
  public const string itgenach028 = "itgenach028"; // Checkout succeeded.
  public const string itgenach029 = "itgenach029"; // Checkout failed: '{p1}'.
  public const string itgenach030 = "itgenach030"; // Downloading datasheet '{p1}' to '{p2}'.
  public const string itgenach031 = "itgenach031"; // Datasheet '{p1}' downloaded successfully.
  public const string itgenach032 = "itgenach032"; // Reverting datasheet '{p1}' to checkin.
  public const string itgenach033 = "itgenach033"; // Updating datasheet '{p1}'.
  public const string itgenach034 = "itgenach034"; // Updated datasheet '{p1}' successfully.
  public const string itgenach035 = "itgenach035"; // Selecting for datasheet '{p1}' the data into '{p2}' with parameters '{p3}'.
  public const string itgenach036 = "itgenach036"; // Reverting non-selected datasheet '{p1}'.
  public const string itgenach037 = "itgenach037"; // File read '{p1}' and deleted successfully.
  /// <summary>
  /// This text is identical to itgenach038, itgenach039, itgenach077 and itgenach025. The separate
  /// codes keep the call sites apart.
  /// </summary>
  public const string itgenach038 = "itgenach038"; // Checked-in file '{p1}' type '{p2}' successfully.
  public const string itgenach039 = "itgenach039"; // Checked-in file '{p1}' type '{p2}' successfully.
  public const string itgenach040 = "itgenach040"; // Downloading all from SharePoint '{p1}'.
  public const string itgenach041 = "itgenach041"; // Enumerating all attachments to '{p1}' (category '{p2}') with filter '{p3}'.
  public const string itgenach042 = "itgenach042"; // Listing all attachment details from '{p1}'.
  /// <summary>
  /// This text is identical to itgenach045. Only the code tells which call site logged it.
  /// </summary>
  public const string itgenach043 = "itgenach043"; // Refreshing OData metadata.
  public const string itgenach044 = "itgenach044"; // OData metadata updated.
  public const string itgenach045 = "itgenach045"; // Refreshing OData metadata.
  public const string itgenach046 = "itgenach046"; // Presentigation: metadata updated.
  public const string itgenach047 = "itgenach047"; // Datasheet '{p1}' download aborted: '{p2}'.
  public const string itgenach048 = "itgenach048"; // Setting proposed document code and revision '{p1}'.
  public const string itgenach049 = "itgenach049"; // Changing document code and revision '{p1}' to '{p2}'.
  public const string itgenach050 = "itgenach050"; // Unable to change document code and revision '{p1}' to '{p2}': '{p3}'.
  public const string itgenach051 = "itgenach051"; // Uploading document '{p1}' attachment '{p2}' to SharePoint.
  public const string itgenach052 = "itgenach052"; // Uploaded document '{p1}' attachment '{p2}' to SharePoint.
  public const string itgenach053 = "itgenach053"; // Preparing upload as new SharePoint file '{p1}'.
  public const string itgenach054 = "itgenach054"; // Credentials for SharePoint site '{p1}' user '{p2}' succeeded.
  public const string itgenach055 = "itgenach055"; // User for SharePoint site '{p1}' changed from '{p2}' to '{p3}'.
  public const string itgenach056 = "itgenach056"; // Default password for SharePoint site '{p1}' user '{p2}' succeeded.
  public const string itgenach057 = "itgenach057"; // Logon credentials for SharePoint site '{p1}' user '{p2}' succeeded.
  public const string itgenach058 = "itgenach058"; // Connecting with SharePoint for '{p1}'.
  public const string itgenach059 = "itgenach059"; // Connected with SharePoint for '{p1}'.
  public const string itgenach060 = "itgenach060"; // Default credentials for SharePoint '{p1}' succeeded.
  public const string itgenach061 = "itgenach061"; // Clearing check-out lists to '{p1}'.
  public const string itgenach062 = "itgenach062"; // Downloading list '{p1}' from '{p2}'.
  public const string itgenach063 = "itgenach063"; // Clearing check-out list '{p1}'.
  public const string itgenach064 = "itgenach064"; // Setting library '{p1}' title...
  public const string itgenach065 = "itgenach065"; // Setting library '{p1}' name...
  public const string itgenach066 = "itgenach066"; // Setting library '{p1}' revision...
  public const string itgenach067 = "itgenach067"; // Setting library '{p1}' title to '{p2}'...
  public const string itgenach068 = "itgenach068"; // Setting library '{p1}' name to '{p2}'...
  public const string itgenach069 = "itgenach069"; // Setting library '{p1}' revision to '{p2}'...
  public const string itgenach070 = "itgenach070"; // Moving library '{p1}' revision to '{p2}'...
  /// <summary>
  /// Four placeholders: source document and revision, then target position and revision.
  /// </summary>
  public const string itgenach071 = "itgenach071"; // Moved document '{p1}' rev '{p2}' to real estate position '{p3}' rev '{p4}'.
  public const string itgenach072 = "itgenach072"; // Copying document '{p1}' rev '{p2}' to real estate position '{p3}' rev '{p4}'.
  public const string itgenach073 = "itgenach073"; // While moving document '{p1}' rev '{p2}': '{p3}'.
  public const string itgenach074 = "itgenach074"; // Libraries '{p1}' and '{p2}' revisions switched.
  public const string itgenach075 = "itgenach075"; // Libraries and metadata '{p1}' and '{p2}' cloned.
  public const string itgenach076 = "itgenach076"; // Updating metadata for library '{p1}'.
  public const string itgenach077 = "itgenach077"; // Checked-in file '{p1}' type '{p2}' successfully.
  public const string itgenach078 = "itgenach078"; // Processing library '{p1}'.
  public const string itgenach079 = "itgenach079"; // Downloading '{p1}' attachments into library '{p2}'.
  public const string itgenach080 = "itgenach080"; // Downloading from SharePoint for '{p1}' into '{p2}'.
  /// <summary>
  /// The ack block starts at 001 and runs to 032.
  /// </summary>
  public const string itgenack001 = "itgenack001"; // Downloading from SharePoint for content check '{p1}'.
  public const string itgenack002 = "itgenack002"; // Connecting to SharePoint '{p1}'.
  /// <summary>
  /// {p1} and {p2} name the location and the file where the machine key was set.
  /// </summary>
  public const string itgenack003 = "itgenack003"; // Performed manual machine key setting in '{p1}' in file '{p2}'.
  public const string itgenack004 = "itgenack004"; // Opening library '{p1}'.
  public const string itgenack005 = "itgenack005"; // Downloading file with content check '{p1}'.
  public const string itgenack006 = "itgenack006"; // Ambiguous situation: skipping file with content check.
  public const string itgenack007 = "itgenack007"; // Downloaded file with content check '{p1}'.
  public const string itgenack008 = "itgenack008"; // Successfully downloaded from '{p1}'.
  public const string itgenack009 = "itgenack009"; // Successfully downloaded with content check.
  /// <summary>
  /// Four placeholders in this order: error, item, source and destination.
  /// </summary>
  public const string itgenack010 = "itgenack010"; // Error '{p1}' while downloading '{p2}' from '{p3}' to '{p4}'.
  public const string itgenack011 = "itgenack011"; // Redownloading file '{p1}'.
  public const string itgenack012 = "itgenack012"; // Replacing '{p1}' into '{p2}'.
  public const string itgenack013 = "itgenack013"; // Successfully updated file '{p1}'.
  public const string itgenack014 = "itgenack014"; // Still checked-out file '{p1}'.
  public const string itgenack015 = "itgenack015"; // Selecting sequence for attachment '{p1}' file '{p2}' rev '{p3}' state '{p4}'.
  public const string itgenack016 = "itgenack016"; // Previous file is identical: cloning document to avoid outdated links.
  /// <summary>
  /// {p2} and {p3} are two versions of the same file; they differ when this message is logged.
  /// </summary>
  public const string itgenack017 = "itgenack017"; // Active file '{p1}' is different at SharePoint version '{p2}' compared to metadata version '{p3}': replacing file and updating metadata.
  /// <summary>
  /// Four placeholders; {p2} and {p3} are sizes, and {p4} is the remote location being replaced.
  /// </summary>
  public const string itgenack018 = "itgenack018"; // Active file '{p1}' is different at file size '{p2}' compared to on disk '{p3}': replacing file at remote '{p4}' and updating metadata.
  public const string itgenack019 = "itgenack019"; // Active file '{p1}' is identical: avoiding redownloading.
  /// <summary>
  /// This is logged when a tag is removed for a keyless sequence.
  /// </summary>
  public const string itgenack020 = "itgenack020"; // Removing tag '{p1}' since this is a keyless sequence.
  public const string itgenack021 = "itgenack021"; // Updating file metadata of attachment '{p1}' at path '{p2}'.
  public const string itgenack022 = "itgenack022"; // Performing manual checkin for '{p1}'.
  public const string itgenack023 = "itgenack023"; // Clearing checkout list to '{p1}'.
  public const string itgenack024 = "itgenack024"; // Downloading list '{p1}' from '{p2}'.
  public const string itgenack025 = "itgenack025"; // Clearing check-out list '{p1}'.
  public const string itgenack026 = "itgenack026"; // Downloading list from SharePoint for '{p1}' into '{p2}'.
  public const string itgenack027 = "itgenack027"; // Downloading '{p1}' from SharePoint list for '{p2}' in directory '{p3}'.
  public const string itgenack028 = "itgenack028"; // Application re-authentication forced.
  public const string itgenack029 = "itgenack029"; // {p1}
  public const string itgenack030 = "itgenack030"; // Logging on to SharePoint '{p1}'.
  public const string itgenack031 = "itgenack031"; // Listing all lists for '{p1}' into '{p2}'.
  /// <summary>
  /// This text has no {p} placeholder; "[1]" is literal text.
  /// </summary>
  public const string itgenack032 = "itgenack032"; // Deselected because not delivered lists [1].
  /// <summary>
  /// The acl block starts at 001 and runs to 013.
  /// </summary>
  public const string itgenacl001 = "itgenacl001"; // Downloading column '{p1}' from document '{p2}' and saving it into '{p3}'.
  public const string itgenacl002 = "itgenacl002"; // Requested hash algorith '{p1}'.
  public const string itgenacl003 = "itgenacl003"; // Updating distribution information '{p1}'.
  public const string itgenacl004 = "itgenacl004"; // Actively selected vendor '{p1}'.
  public const string itgenacl005 = "itgenacl005"; // Updating sequence file name '{p1}'.
  public const string itgenacl006 = "itgenacl006"; // Retrying '{p1}'...
  public const string itgenacl007 = "itgenacl007"; // Copying software from '{p1}' to '{p2}'.
  public const string itgenacl008 = "itgenacl008"; // Removing all files in '{p1}'.
  public const string itgenacl009 = "itgenacl009"; // Downloading all from SharePoint '{p1}'.
  public const string itgenacl010 = "itgenacl010"; // Checked-out list for '{p1}' contains '{p2}' rows.
  public const string itgenacl011 = "itgenacl011"; // Forced checked out became unknown because file not in target showroom.
  public const string itgenacl012 = "itgenacl012"; // Revision vendor requested: '{p1}'.
  public const string itgenacl013 = "itgenacl013"; // Sequence for '{p1}' received: '{p2}'.
  /// <summary>
  /// The acr block starts at 003 here.
  /// </summary>
  public const string itgenacr003 = "itgenacr003"; // Field '{p1}' not selected in '{p2}'.
  public const string itgenacr004 = "itgenacr004"; // Hashing column '{p1}' from document '{p2}' with HashAlgorithm '{p3}'.
  public const string itgenacr005 = "itgenacr005"; // Updating column '{p1}' for document '{p2}' in context '{p3}'.
  public const string itgenacr006 = "itgenacr006"; // Relative path '{p1}' for file '{p2}' determined as '{p3}'.
  /// <summary>
  /// {p1} is a number of seconds.
  /// </summary>
  public const string itgenacr007 = "itgenacr007"; // Waiting '{p1}' seconds because of check-out lock.
  public const string itgenacr008 = "itgenacr008"; // File '{p1}' not found.
  public const string itgenacr009 = "itgenacr009"; // Readiness check failed: {p1}.
  public const string itgenacr010 = "itgenacr010"; // Updating configuration of file path '{p1}' to '{p2}' in context '{p3}'.
  public const string itgenacs001 = "itgenacs001"; // '{p1}' is not a SharePoint library.
  /// <summary>
  /// The aer block runs from 001 to 033 and mixes exclusions, errors and certificate decisions.
  /// </summary>
  public const string itgenaer001 = "itgenaer001"; // Excluded '{p1}' because it contained already downloaded software.
  public const string itgenaer002 = "itgenaer002"; // Error encountered: '{p1}'.
  public const string itgenaer003 = "itgenaer003"; // Error encountered during real estate '{p1}' and attachment '{p2}' processing: '{p3}'.
  public const string itgenaer004 = "itgenaer004"; // Excluded '{p1}' because it contained already downloaded software with checkin status '{p2}'.
  public const string itgenaer005 = "itgenaer005"; // Please, avoid remote with local invalid character in file name '{p1}'.
  public const string itgenaer006 = "itgenaer006"; // Location for database {p1} master key retrieval instructions: {p2}.
  public const string itgenaer007 = "itgenaer007"; // Unable to access file '{p1}' for update: {p2}.
  public const string itgenaer008 = "itgenaer008"; // The remote '{p1}' instance id '{p2}' list is unknown.
  public const string itgenaer009 = "itgenaer009"; // Did not need to change remote '{p1}' instance id '{p2}' metadata '{p3}'.
  /// <summary>
  /// Four placeholders: remote, instance id, instance version and the version it was compared with.
  /// </summary>
  public const string itgenaer010 = "itgenaer010"; // Redownloading remote '{p1}' instance id '{p2}' because its instance version '{p3}' does not match '{p4}' and allowed to update.
  public const string itgenaer011 = "itgenaer011"; // Avoiding uploading remote '{p1}' instance id '{p2}' because check-in is not yet covered by document status.
  public const string itgenaer012 = "itgenaer012"; // Remote '{p1}' instance id '{p2}' is used.
  /// <summary>
  /// This code and itgenaer014, itgenaer016 and itgenaer017 together report certificate decisions
  /// for secure connections. 013, 014 and 016 are rejections; 017 is an acceptance with its reason
  /// in {p3}.
  /// </summary>
  public const string itgenaer013 = "itgenaer013"; // Rejected secure connection to '{p1}': certificate has subject '{p2}' which is not allowed.
  public const string itgenaer014 = "itgenaer014"; // Rejected secure connection to '{p1}': certificate has subject '{p2}' which is not identical to '{p3}'.
  public const string itgenaer015 = "itgenaer015"; // No suitable domain login key found for domain '{p1}': {p2}.
  /// <summary>
  /// Two placeholders; this text reports a rejection because the set of acceptable names is empty.
  /// </summary>
  public const string itgenaer016 = "itgenaer016"; // Rejected secure connection to '{p1}' certificate '{p2}' because set of acceptable names is empty.
  public const string itgenaer017 = "itgenaer017"; // Accepted secure connection to '{p1}' certificate with subject '{p2}' because '{p3}'.
  public const string itgenaer018 = "itgenaer018"; // Unable to replace document file '{p1}' with '{p2}': {p3}.
  public const string itgenaer019 = "itgenaer019"; // Could not find identity to match username '{p1}' of license file]: '{p2}'.
  /// <summary>
  /// Both placeholders end up in the message text, including the password value.
  /// </summary>
  public const string itgenaer020 = "itgenaer020"; // Set PDF password '{p1}' to '{p2}'.
  /// <summary>
  /// {p1} directly follows the word "operation" with no space, so the caller's value supplies any
  /// separator.
  /// </summary>
  public const string itgenaer021 = "itgenaer021"; // No suitable HTTP login key found for remote operation{p1}: {p2}.
  public const string itgenaer022 = "itgenaer022"; // Failed deleting all from '{p1}': '{p2}'.
  public const string itgenaer023 = "itgenaer023"; // Waiting for solving issue '{p1}'.
  public const string itgenaer024 = "itgenaer024"; // Error while checking out attachment '{p1}': '{p2}'.
  public const string itgenaer025 = "itgenaer025"; // Failed credence check to install {p1}: {p2}.
  public const string itgenaer026 = "itgenaer026"; // Setting directory with developer credentials for subsequent installation: {p1}.
  public const string itgenaer027 = "itgenaer027"; // Setting current directory to program path root {p1}.
  public const string itgenaer028 = "itgenaer028"; // No test or interim phase configured for this configuration: development and test usage not allowed.
  public const string itgenaer029 = "itgenaer029"; // Error while checking out document '{p1}': '{p2}'.
  public const string itgenaer030 = "itgenaer030"; // Failed detaching database {p1}: {p2}.
  public const string itgenaer031 = "itgenaer031"; // Unable to determine relative SharePoint library path for file '{p1}' in subdirectory of relative library path root '{p2}'.
  public const string itgenaer032 = "itgenaer032"; // Generating email and message for exception type '{p1}'.
  public const string itgenaer033 = "itgenaer033"; // No email message configured for exception type '{p1}'.
  public const string itgenagr001 = "itgenagr001"; // Filtering out directory '{p1}' because it includes a subpath which is already downloaded.
  public const string itgenagr002 = "itgenagr002"; // Processing directory '{p1}' for download from SharePoint.
  public const string itgenais001 = "itgenais001"; // Checking SharePoint credentials for: '{p1}'.
  public const string itgenais002 = "itgenais002"; // Using secure login key from username '{p1}'.
  public const string itgenais003 = "itgenais003"; // Manual normal logon credentials for SharePoint site '{p1}' username '{p2}' succeeded.
  /// <summary>
  /// {p1} is the rejected index and {p2} lists the valid options.
  /// </summary>
  public const string itgenamt001 = "itgenamt001"; // The requested administrator interface index {p1} is not a valid value. Valid options: '{p2}'.
  public const string itgenamt002 = "itgenamt002"; // The requested administrator interface is occupied by another process.
  public const string itgenasr001 = "itgenasr001"; // Canceling download attachment '{p1}' since already downloaded version {p2} does not need to be updated with version {p3}.
  /// <summary>
  /// This code has no trailing template text. Its value still has to equal its name.
  /// </summary>
  public const string itgenasr002 = "itgenasr002";
  /// <summary>
  /// The asr codes from 003 to 021 trace one lock-file protocol: recovery, waiting, backing off and
  /// unlocking.
  /// </summary>
  public const string itgenasr003 = "itgenasr003"; // Recovering lost '{p1}' lock for library '{p2}'
  public const string itgenasr004 = "itgenasr004"; // Canceling LockFile because Lock File not found
  /// <summary>
  /// {p1} is a count of other servers; the wait is fixed at one minute in the text, not passed as
  /// an argument.
  /// </summary>
  public const string itgenasr005 = "itgenasr005"; // There are already '{p1}' other servers requesting lock: waiting one minute to check '{p2}'
  public const string itgenasr006 = "itgenasr006"; // Lock File Exists and is newer: waiting '{p1}' seconds to check '{p2}'
  public const string itgenasr007 = "itgenasr007"; // Lock File Exists and is newer: IGNORING
  public const string itgenasr008 = "itgenasr008"; // Lock File Exists and is identical: waiting '{p1}' seconds to check '{p2}'
  /// <summary>
  /// Five placeholders. {p5} is the file the user is asked to delete after inspection.
  /// </summary>
  public const string itgenasr009 = "itgenasr009"; // Backing off: lock file does not remain the same for servers {p1} and {p2} comparing '{p3}' with '{p4}': user needs to delete '{p5}' after inspection
  public const string itgenasr010 = "itgenasr010"; // Unlocking '{p1}' lock
  public const string itgenasr011 = "itgenasr011"; // Unable to unlock lock files: {p1}
  public const string itgenasr012 = "itgenasr012"; // Lock file does not exist any longer
  public const string itgenasr013 = "itgenasr013"; // Lock files exist '{p1}','{p2}'
  public const string itgenasr014 = "itgenasr014"; // Checking lock file after '{p1}'
  public const string itgenasr015 = "itgenasr015"; // Yes, this is our '{p1}' lock file of session '{p2}'
  public const string itgenasr016 = "itgenasr016"; // Unable to determine time in glocked file '{p1}'
  /// <summary>
  /// {p1} is a count and {p2} names what is counted; the text marks backing off without a new lock.
  /// </summary>
  public const string itgenasr017 = "itgenasr017"; // There are already '{p1}' other '{p2}' : backing off without acquiring new lock
  public const string itgenasr018 = "itgenasr018"; // No need to acquire new lock because '{p1}' lock file exists
  /// <summary>
  /// {p1} is a number of seconds and is written without quotes.
  /// </summary>
  public const string itgenasr019 = "itgenasr019"; // Lock File: checking if opened with full access ({p1} seconds).
  public const string itgenasr020 = "itgenasr020"; // Lock File: deleting lock file.
  public const string itgenasr021 = "itgenasr021"; // Lock File: deleted lock file.
  /// <summary>
  /// The word 'boost' is fixed text, not a placeholder.
  /// </summary>
  public const string itgenasr022 = "itgenasr022"; // Used catch basin '{p1}' matches 'boost'.
  public const string itgenasr023 = "itgenasr023"; // Not opening system editor since user can work on documents in '{p1}'.
  public const string itgenasr024 = "itgenasr024"; // Not opening system editor because we are upgrading.
  public const string itgenasr025 = "itgenasr025"; // Use custom window background color '{p1}'.
  public const string itgenasr026 = "itgenasr026"; // Create desktop shortcut '{p1}'.
  public const string itgenasr027 = "itgenasr027"; // Create start menu shortcut '{p1}'.
  public const string itgenasr028 = "itgenasr028"; // Activating generated software link '{p1}'.
  public const string itgenasr029 = "itgenasr029"; // Addition password column '{p1}' requested...
  public const string itgenasr030 = "itgenasr030"; // Description '{p1}' of file '{p2}' determined by extension.
  public const string itgenasr031 = "itgenasr031"; // Description '{p1}' of file '{p2}' determined by actual content.
  public const string itgenasr032 = "itgenasr032"; // Do not close known window '{p1}'.
  public const string itgenasr033 = "itgenasr033"; // Redirect button '{p1}' clicked.
  public const string itgenasr034 = "itgenasr034"; // Closing browser window '{p1}' because window URL contains '{p2}'.
  public const string itgenasr035 = "itgenasr035"; // Execution of second phase action '{p1}'.
  public const string itgenasr036 = "itgenasr036"; // Searching for text '{p1}'.
  public const string itgenasr037 = "itgenasr037"; // Submitting report.
  public const string itgenasr038 = "itgenasr038"; // Addition password column '{p1}' not requested.
  public const string itgenasr039 = "itgenasr039"; // Adding '{p1}' since needed to {p2}.
  public const string itgenasr040 = "itgenasr040"; // Opening external URL '{p1}'.
  public const string itgenasr041 = "itgenasr041"; // File '{p1}' not found: avoid option to open it.
  public const string itgenasr042 = "itgenasr042"; // File '{p1}' found: open it.
  public const string itgenasr043 = "itgenasr043"; // Confirmation of '{p1}'.
  public const string itgenasr044 = "itgenasr044"; // Trying to update metadata '{p1}'.
  public const string itgenasr045 = "itgenasr045"; // Updated metadata '{p1}'.
  public const string itgenasr046 = "itgenasr046"; // Waiting for JavaScript '{p1}'.
  public const string itgenasr047 = "itgenasr047"; // Clicking '{p1}'.
  public const string itgenasr048 = "itgenasr048"; // Waiting for title '{p1}'.
  /// <summary>
  /// Four placeholders. {p1} and {p3} are the requested and expected presence, {p2} is the location
  /// and {p4} is the value.
  /// </summary>
  public const string itgenasr049 = "itgenasr049"; // Sky implementation freedom: requested presence '{p1}' option in '{p2}' deviates from expected presence '{p3}' value '{p4}'
  /// <summary>
  /// {p1} is a length and is written without quotes.
  /// </summary>
  public const string itgenasr050 = "itgenasr050"; // Sky cancellation sequence of length {p1}.
  public const string itgenasr051 = "itgenasr051"; // Action canceled '{p1}'.
  public const string itgenasr052 = "itgenasr052"; // Error '{p1}' summarized to '{p2}'.
  public const string itgenasr053 = "itgenasr053"; // Cancellation check of '{p1}'...
  public const string itgenasr054 = "itgenasr054"; // Conversion of '{p1}' from '{p2}' to '{p3}' done.
  public const string itgenasr055 = "itgenasr055"; // Checking windows '{p1}'...
  public const string itgenasr056 = "itgenasr056"; // From Sky cancellation is checked.
  public const string itgenasr057 = "itgenasr057"; // Determined file type data type is convertible with modifier '{p1}'.
  public const string itgenasr058 = "itgenasr058"; // Deduplicating standard file type data types '{p1}' and '{p2}'.
  public const string itgenasr059 = "itgenasr059"; // Selected because metadata has '{p1}'.
  /// <summary>
  /// The aur block has three codes; 001 and 003 differ only in whether a table is named.
  /// </summary>
  public const string itgenaur001 = "itgenaur001"; // Addition of '{p1}' columns requested...
  public const string itgenaur002 = "itgenaur002"; // {p1}
  public const string itgenaur003 = "itgenaur003"; // Addition of '{p1}' columns to table '{p2}' requested...
  /// <summary>
  /// This code has no trailing template text. Its value still has to equal its name.
  /// </summary>
  public const string itgenbtr001 = "itgenbtr001";
  /// <summary>
  /// The cmy block runs from 001 to 007 and then continues from 010.
  /// </summary>
  public const string itgencmy001 = "itgencmy001"; // Applying for query attachment '{p1}'.
  public const string itgencmy002 = "itgencmy002"; // Aggregating table '{p1}' based on access rights for real estate position '{p2}'.
  /// <summary>
  /// Three placeholders: source table, aggregated table and position.
  /// </summary>
  public const string itgencmy003 = "itgencmy003"; // Table '{p1}' aggregated to table '{p2}' based on access rights for real estate position '{p3}'.
  public const string itgencmy004 = "itgencmy004"; // Aggregating table '{p1}' based on access rights for all real estate positions.
  public const string itgencmy005 = "itgencmy005"; // Processing column '{p1}' in normalization.
  public const string itgencmy006 = "itgencmy006"; // Selecting work space '{p1}' for owner.
  public const string itgencmy007 = "itgencmy007"; // Processing purge for table Pdm_ProjectItem.
  public const string itgencmy010 = "itgencmy010"; // Getting content for attachment '{p1}'.
  public const string itgencmy011 = "itgencmy011"; // Configuring unsent email for section '{p1}' with subject '{p2}'.
  public const string itgencmy012 = "itgencmy012"; // Sending e-mail to '{p1}' with SMTP host '{p2}'.
  public const string itgencmy013 = "itgencmy013"; // Did not store e-mail history for section '{p1}'.
  public const string itgencmy014 = "itgencmy014"; // Connection message with subject '{p1}' sent.
  public const string itgencmy015 = "itgencmy015"; // Copying directory '{p1}' to '{p2}'...
  public const string itgencmy016 = "itgencmy016"; // Copying file '{p1}' from '{p2}' to '{p3}' type '{p4}'...
  public const string itgencmy017 = "itgencmy017"; // Executing PowerShell script: {p1}.
  public const string itgencmy018 = "itgencmy018"; // Connecting with Microsoft SharePoint...
  /// <summary>
  /// "site482" and "files263" are fixed words in the text; only {p1} and {p2} are substituted.
  /// </summary>
  public const string itgencmy019 = "itgencmy019"; // Connected, adding site482 '{p1}' files263 '{p2}'.
  public const string itgencmy020 = "itgencmy020"; // Both references to '{p1}'.
  public const string itgencmy021 = "itgencmy021"; // {p1}
  public const string itgencmy022 = "itgencmy022"; // Selecting JSON file '{p1}'.
  public const string itgencmy023 = "itgencmy023"; // ApiClient.BasePath: {p1}.
  public const string itgencmy024 = "itgencmy024"; // ApiClient.User-Agent: {p1}.
  public const string itgencmy025 = "itgencmy025"; // ApiClient.Accept: {p1}.
  /// <summary>
  /// This text has no placeholder.
  /// </summary>
  public const string itgencmy026 = "itgencmy026"; // Error while logging request - written to trace but not to justification.
  public const string itgencmy027 = "itgencmy027"; // Using default ApiClient.
  public const string itgencmy028 = "itgencmy028"; // No valid data: '{p1}' row received.
  public const string itgencmy029 = "itgencmy029"; // Unable to process '{p1}' in '{p2}': '{p3}'.
  public const string itgencmy030 = "itgencmy030"; // Connecting with SharePoint site '{p1}'...
  public const string itgencmy031 = "itgencmy031"; // Receiving sites items negotiated content '{p1}'...
  public const string itgencmy032 = "itgencmy032"; // Executing SharePoint query '{p1}'...
  public const string itgencmy033 = "itgencmy033"; // Ignoring site with root URL '{p1}' because not acceptable without sufficient attributes.
  public const string itgencmy034 = "itgencmy034"; // Receiving version '{p1}' of page '{p2}' of directory '{p3}'.
  public const string itgencmy035 = "itgencmy035"; // File with version '{p1}' of page '{p2}' of directory '{p3}' received.
  public const string itgencmy036 = "itgencmy036"; // Parameter initialization: {p1} {p2}.
  public const string itgencmy037 = "itgencmy037"; // Attribute initialization: {p1} {p2}.
  public const string itgencmy038 = "itgencmy038"; // Attribute files initialization: {p1} {p2}.
  public const string itgencmy039 = "itgencmy039"; // Received '{p1}'.
  public const string itgencmy040 = "itgencmy040"; // No response received because not sufficiently configured.
  public const string itgencmy041 = "itgencmy041"; // Receiving source '{p1}'.
  public const string itgencmy042 = "itgencmy042"; // Reading all bytes of attachment '{p1}' in table '{p2}'...
  /// <summary>
  /// Three placeholders; {p3} is a byte count and is written without quotes.
  /// </summary>
  public const string itgencmy043 = "itgencmy043"; // All bytes of attachment '{p1}' in table '{p2}' read in {p3} bytes.
  public const string itgencmy044 = "itgencmy044"; // Serializing received data into file '{p1}'.
  public const string itgencmy045 = "itgencmy045"; // Appears to be Base64: {p1}.
  public const string itgencmy046 = "itgencmy046"; // Access granted for '{p1}'.
  public const string itgencmy047 = "itgencmy047"; // Access denied for '{p1}' according to {p2}.
  public const string itgencmy048 = "itgencmy048"; // Result value '{p1}'.
  public const string itgencmy049 = "itgencmy049"; // Could not reload file '{p1}' to check type.
  public const string itgencmy050 = "itgencmy050"; // Failed deleting impersonation token: {p1}.
  public const string itgencmy051 = "itgencmy051"; // Error when saving decrypted '{p1}' content: {p2}.
  /// <summary>
  /// {p1} and {p2} are byte lengths. This text covers the case where the first is less than the
  /// second, and itgencmy067 covers the case where they are equal.
  /// </summary>
  public const string itgencmy052 = "itgencmy052"; // Byte length after connect {p1} less than before statement execute {p2}.
  public const string itgencmy053 = "itgencmy053"; // File '{p1}' contains outdated text before encoding conversion.
  public const string itgencmy054 = "itgencmy054"; // Error while emptying '{p1}'.
  public const string itgencmy055 = "itgencmy055"; // Response content: text/xml.
  public const string itgencmy056 = "itgencmy056"; // Converting decrypted '{p1}' content from UTF16 to UTF8.
  public const string itgencmy057 = "itgencmy057"; // '{p1}' contains outdated text: file not emptied.
  /// <summary>
  /// {p2} holds the expected leading bytes and is passed as text.
  /// </summary>
  public const string itgencmy058 = "itgencmy058"; // Did not change encoding because '{p1}' does not start with bytes '{p2}'.
  public const string itgencmy059 = "itgencmy059"; // URL '{p1}' does not respond: {p2}.
  public const string itgencmy060 = "itgencmy060"; // Converting encrypted '{p1}' content from UTF8 to UTF16.
  public const string itgencmy061 = "itgencmy061"; // Error when reading decrypted '{p1}' content: {p2}.
  /// <summary>
  /// Three placeholders: file, binary length and resulting text length.
  /// </summary>
  public const string itgencmy062 = "itgencmy062"; // Decrypted file '{p1}' converted successfully from binary with length {p2} to UTF-8 XML text with length {p3}.
  public const string itgencmy063 = "itgencmy063"; // Changing Javascript version to '{p1}'.
  public const string itgencmy064 = "itgencmy064"; // Unable to clear file '{p1}': {p2}.
  public const string itgencmy065 = "itgencmy065"; // Unable to save impersonated decrypted '{p1}': {p2}.
  public const string itgencmy066 = "itgencmy066"; // Response content: {p1}.
  public const string itgencmy067 = "itgencmy067"; // Byte length after connect {p1} equals before statement execute {p2}.
  public const string itgencmy068 = "itgencmy068"; // Knowledge base article '{p1}' language link for English updated successfully.
  /// <summary>
  /// The text ends with a colon and has no placeholder; a reason would have to be logged
  /// separately.
  /// </summary>
  public const string itgencmy069 = "itgencmy069"; // Knowledge base article '{p1}' language link for English could not be updated:
  public const string itgencmy070 = "itgencmy070"; // {p1}
  public const string itgencmy071 = "itgencmy071"; // Unable to determine data type from content of variable length data '{p1}' of table '{p2}'.
  public const string itgencmy072 = "itgencmy072"; // Did not do Replace because to '{p1}' are not equal combination.
  public const string itgencmy073 = "itgencmy073"; // Result data type from altering data type '{p1}' with value '{p2}' is '{p3}'.
  public const string itgencmy074 = "itgencmy074"; // Ignoring statement timeout override of '{p1}' seconds for metadata datasets.
  /// <summary>
  /// Both values are seconds. itgencmy079 repeats this with the tick count as {p3}.
  /// </summary>
  public const string itgencmy075 = "itgencmy075"; // Overriding statement timeout default {p1} seconds into requested {p2} seconds.
  public const string itgencmy076 = "itgencmy076"; // Selecting subset of columns to groups '{p1}'.
  public const string itgencmy077 = "itgencmy077"; // Processed file '{p1}' => revision '{p2}'.
  /// <summary>
  /// Three placeholders; {p3} is the tick value of the timeout.
  /// </summary>
  public const string itgencmy078 = "itgencmy078"; // No difference in setting data effective timeout '{p1}' seconds with statement timeout default '{p2}' seconds in ticks: '{p3}'.
  public const string itgencmy079 = "itgencmy079"; // Overriding statement timeout default {p1} seconds into requested {p2} seconds in ticks: {p3}.
  /// <summary>
  /// This is the total-data counterpart of itgencmy075. itgencmy081 adds the ticks as {p3}.
  /// </summary>
  public const string itgencmy080 = "itgencmy080"; // Overriding total data timeout default {p1} seconds into requested {p2} seconds.
  public const string itgencmy081 = "itgencmy081"; // Overriding total data timeout default {p1} seconds into requested {p2} seconds in ticks: {p3}.
  /// <summary>
  /// This text reports that an empty result is returned when no table is given.
  /// </summary>
  public const string itgencmy082 = "itgencmy082"; // No table specified: returning empty result.
  public const string itgencmy083 = "itgencmy083"; // ApiClient.Username: {p1}.
  /// <summary>
  /// The password value is passed as {p2} and ends up in the message text.
  /// </summary>
  public const string itgencnu001 = "itgencnu001"; // Setting password of '{p1}' to '{p2}'.
  public const string itgencnu002 = "itgencnu002"; // Table '{p1}' set in ADO cache.
  public const string itgencnu003 = "itgencnu003"; // Column '{p1}' not found in '{p2}' while processing '{p3}'.
  public const string itgencnu004 = "itgencnu004"; // Description '{p1}'.
  public const string itgencnu005 = "itgencnu005"; // Creating data sheet '{p1}' with generation number {p2}.
  /// <summary>
  /// Four placeholders; {p3} and {p4} are a sequence and a revision and are written without quotes.
  /// </summary>
  public const string itgencnu006 = "itgencnu006"; // Loading '{p1}' because '{p2}' is newer than requested sequence {p3} revision {p4}.
  public const string itgencnu007 = "itgencnu007"; // Requisted sequence {p1} revision {p2} attachment file basis {p3} file basis includes attachment document revision '{p4}'.
  public const string itgencnu008 = "itgencnu008"; // Refresh local datasheet '{p1}'.
  public const string itgencnu009 = "itgencnu009"; // Setting name of '{p1}' to '{p2}'.
  /// <summary>
  /// Both values are written without quotes.
  /// </summary>
  public const string itgencnu010 = "itgencnu010"; // Comparing, my data freshness: {p1}, remote freshness {p2}.
  public const string itgencnu011 = "itgencnu011"; // Purging local version of '{p1}' to '{p2}'.
  public const string itgencnu012 = "itgencnu012"; // Purging list of checked-out attachments in '{p1}'.
  public const string itgencnu013 = "itgencnu013"; // Received attachment with key '{p1}' file basis '{p2}' revision '{p3}'.
  public const string itgencnu014 = "itgencnu014"; // No results received by remote REST API.
  public const string itgencnu015 = "itgencnu015"; // Logout done.
  /// <summary>
  /// The csm block has two codes, both about world files.
  /// </summary>
  public const string itgencsm001 = "itgencsm001"; // '{p1}' is not a world file.
  public const string itgencsm002 = "itgencsm002"; // The path to world file '{p1}' leads to model anomaly '{p2}' '{p3}': ignoring file.
  /// <summary>
  /// The eli block covers licensing and wallet messages. {p1} here is passed in, not fixed in the
  /// text.
  /// </summary>
  public const string itgeneli001 = "itgeneli001"; // Consult product status page {p1} for known service issues like actual shutdown or denial of service attacks.
  public const string itgeneli002 = "itgeneli002"; // Please contact DraritixProductSupport using as subject the product license key '{p1}'.
  public const string itgeneli003 = "itgeneli003"; // The following offline license file was provided: {p1}.
  public const string itgeneli004 = "itgeneli004"; // No usable response received: unable to validate your '{p1}'.
  /// <summary>
  /// Three placeholders; {p2} and {p3} are the two alternatives and are written without quotes.
  /// </summary>
  public const string itgeneli005 = "itgeneli005"; // Only users '{p1}' can either {p2} or {p3}.
  public const string itgeneli006 = "itgeneli006"; // Contact '{p1}' with offline license request as detailed on {p2}.
  public const string itgeneli007 = "itgeneli007"; // Please contact DraritixFinancialSupport using as subject the product license key '{p1}'.
  public const string itgeneli008 = "itgeneli008"; // Visit {p1} to create your wallet.
  public const string itgeneli009 = "itgeneli009"; // Supported time credit usage: {p1}.
  public const string itgeneli010 = "itgeneli010"; // Feature '{p1}' is '{p2}'.
  public const string itgeneli011 = "itgeneli011"; // Supported value credit usage '{p1}': {p2}.
  public const string itgeneli012 = "itgeneli012"; // Now executing query supported by the wallet.
  public const string itgeneli013 = "itgeneli013"; // Offline license file successfully loaded: it does not need to be validated any longer.
  /// <summary>
  /// Four placeholders: product, version, users and features.
  /// </summary>
  public const string itgeneli014 = "itgeneli014"; // Product '{p1}' with version '{p2}' licensed for users '{p3}' features '{p4}'.
  public const string itgeneli015 = "itgeneli015"; // No license key configured.
  public const string itgeneli016 = "itgeneli016"; // Serializing offline license to file '{p1}'.
  public const string itgeneli017 = "itgeneli017"; // Validation of license key '{p1}'.
  public const string itgeneli018 = "itgeneli018"; // Serialized XML length: {p1}.
  public const string itgeneli019 = "itgeneli019"; // UI user '{p1}'.
  public const string itgeneli020 = "itgeneli020"; // Serialized license to file '{p1}' successfully.
  public const string itgeneli021 = "itgeneli021"; // WinCon user '{p1}'.
  public const string itgeneli022 = "itgeneli022"; // Linux/macOS user '{p1}'.
  public const string itgeneli023 = "itgeneli023"; // Located online license file.
  public const string itgeneli024 = "itgeneli024"; // Deserializing license file '{p1}'.
  public const string itgeneli025 = "itgeneli025"; // File length of location online license file: {p1}.
  /// <summary>
  /// Five placeholders in this order: directory, file, product, users and expiry.
  /// </summary>
  public const string itgeneli026 = "itgeneli026"; // Found in directory '{p1}' file '{p2}' product '{p3}' users '{p4}' expires '{p5}'.
  public const string itgeneli027 = "itgeneli027"; // Now sending query with a valid license.
  public const string itgeneli028 = "itgeneli028"; // Deserialized license from file '{p1}' successfully.
  public const string itgeneli029 = "itgeneli029"; // HTTP code '{p1}'.
  public const string itgeneli030 = "itgeneli030"; // Proceeding with query despite an invalid license: may fail...
  public const string itgeneli031 = "itgeneli031"; // Inner exception: {p1}
  public const string itgeneli032 = "itgeneli032"; // Validating offline license for online retrieval.
  public const string itgeneli033 = "itgeneli033"; // Unable to deserialize license file because of unknown user in file '{p1}'.
  public const string itgeneli034 = "itgeneli034"; // Sending wallet query: {p1}.
  /// <summary>
  /// This code and itgeneli036 differ in wording: "any … runtimes" for a set and "… runtime" for
  /// one. Keep the placeholder order runtime, kind, accepted value.
  /// </summary>
  public const string itgeneli035 = "itgeneli035"; // Unable to deserialize license file because of unknown runtime '{p1}': it does not match any '{p2}' runtimes '{p3}'.
  public const string itgeneli036 = "itgeneli036"; // Unable to deserialize license file because of unknown runtime '{p1}': it does not match '{p2}' runtime '{p3}'.
  public const string itgeneli037 = "itgeneli037"; // Deleted file '{p1}'.
  public const string itgeneli038 = "itgeneli038"; // Loaded XSD '{p1}' with identification type '{p2}'.
  public const string itgeneli039 = "itgeneli039"; // No local version of '{p1}' available.
  public const string itgeneli040 = "itgeneli040"; // No newer version of '{p1}' available than '{p2}'.
  public const string itgeneli041 = "itgeneli041"; // Obtained newer version of '{p1}' than '{p2}'.
  /// <summary>
  /// Three placeholders; {p1} is written without quotes.
  /// </summary>
  public const string itgeneli042 = "itgeneli042"; // Database {p1} zero-config token file '{p2}' : {p3}.
  public const string itgeneli043 = "itgeneli043"; // Found known days-till-upgrade message.
  public const string itgeneli044 = "itgeneli044"; // Wallet API error HTTP code '{p1}' reason '{p2}'.
  /// <summary>
  /// The gip block runs from 001 to 035.
  /// </summary>
  public const string itgengip001 = "itgengip001"; // Copying latest version of '{p1}'.
  public const string itgengip002 = "itgengip002"; // Copying latest version of '{p1}' including files of '{p2}'.
  public const string itgengip003 = "itgengip003"; // Skipping directory '{p1}' because relative '{p2}' does not exist.
  public const string itgengip004 = "itgengip004"; // Extracting selection from compressed file.
  public const string itgengip005 = "itgengip005"; // File '{p1}' not found.
  public const string itgengip006 = "itgengip006"; // This application and DraritixGateway are version '{p1}' : executing them together is supported.
  /// <summary>
  /// '#$itg[01]' is fixed text, not a placeholder.
  /// </summary>
  public const string itgengip007 = "itgengip007"; // Eliminate tags '#$itg[01]' from manifest.
  public const string itgengip008 = "itgengip008"; // Directory '{p1}' not found.
  public const string itgengip009 = "itgengip009"; // Installation scripts do not need to be copied into '{p1}': they are already there.
  /// <summary>
  /// Four placeholders; {p4} follows two spaces and is written without quotes.
  /// </summary>
  public const string itgengip010 = "itgengip010"; // Please update DraritixGateway from version '{p1}' into version '{p2}' to at least '{p3}' to avoid supporting the version mismatch.  {p4}
  public const string itgengip011 = "itgengip011"; // Please update from version '{p1}' into version '{p2}' to at least '{p3}' to avoid supporting the version mismatch.
  public const string itgengip012 = "itgengip012"; // Upgrade spring address setup not applicable: not on the expected URL.
  public const string itgengip013 = "itgengip013"; // Copying latest version of '{p1}' from '{p2}' for independent software vendor '{p3}'.
  public const string itgengip014 = "itgengip014"; // Setting spring address to '{p1}'.
  /// <summary>
  /// &lt;code&gt; and &lt;/code&gt; are fixed text in the template.
  /// </summary>
  public const string itgengip015 = "itgengip015"; // Eliminate tags replacing <code> and </code> etc. Meta from manifest.
  public const string itgengip016 = "itgengip016"; // Upgrade spring address setup done.
  /// <summary>
  /// Two placeholders: what is split and into what.
  /// </summary>
  public const string itgengip017 = "itgengip017"; // Spit '{p1}' into '{p2}'.
  public const string itgengip018 = "itgengip018"; // Upgrade spring address setup: configuration '{p1}' replacing '{p2}' with '{p3}'...
  public const string itgengip019 = "itgengip019"; // Upgrade spring address setup: configuration '{p1}' replaced '{p2}' with '{p3}'.
  public const string itgengip020 = "itgengip020"; // Environment text file '{p1}' deleted because ran by DraritixGateway...
  public const string itgengip021 = "itgengip021"; // New file '{p1}'.
  public const string itgengip022 = "itgengip022"; // Initializing upgrade spring address setup...
  public const string itgengip023 = "itgengip023"; // ...upgrade spring address setup ready.
  public const string itgengip024 = "itgengip024"; // Processing environment text file '{p1}'.
  public const string itgengip025 = "itgengip025"; // Renewed file '{p1}'.
  /// <summary>
  /// This code and itgengip027 are the two branches for an existing or missing folder. 027 adds the
  /// fallback path as {p2}.
  /// </summary>
  public const string itgengip026 = "itgengip026"; // AppCatalog/DraritixGateway folder '{p1}' exists: setting executable path in registry to that folder...
  public const string itgengip027 = "itgengip027"; // AppCatalog/DraritixGateway folder '{p1}' does not exist: setting executable path in registry to '{p2}'...
  public const string itgengip028 = "itgengip028"; // Skipped entry without name in JSON file '{p1}'.
  public const string itgengip029 = "itgengip029"; // Skipped entry named '{p1}' in JSON file '{p2}' because ID is invalid from '{p3}'.
  public const string itgengip030 = "itgengip030"; // Setup path to executables done.
  public const string itgengip031 = "itgengip031"; // Note that an update of the remote actions is possible via: '{p1}'.
  public const string itgengip032 = "itgengip032"; // Results on console are deleted upon start up.
  public const string itgengip033 = "itgengip033"; // Data in database '{p1}' already present in PowerShell version catalog id '{p2}'.
  public const string itgengip034 = "itgengip034"; // Setup path to executables for existing AppCatalog folder.
  public const string itgengip035 = "itgengip035"; // Setup path to executables for non-existent AppCatalog folder.
  /// <summary>
  /// Four placeholders; {p4} is the ASCII value of the character in {p3}.
  /// </summary>
  public const string itgenhlr001 = "itgenhlr001"; // Both '{p1}' and '{p2}' contain invalid character '{p3}' with ASCII value {p4}.
  public const string itgenhlr002 = "itgenhlr002"; // Auto downloading attachment with code '{p1}' revision '{p2}' unique '{p3}' name '{p4}'.
  public const string itgenhlr003 = "itgenhlr003"; // Creating datasheet '{p1}'.
  public const string itgenhlr004 = "itgenhlr004"; // Caught {p1} Layout {p2}.
  public const string itgenhlr005 = "itgenhlr005"; // Listing all attachments '{p1}'.
  public const string itgenhlr006 = "itgenhlr006"; // Requested local file '{p1}' version '{p2}'.
  /// <summary>
  /// Three placeholders from the client certificate: subject, issuing CA and serial number.
  /// </summary>
  public const string itgenhlr007 = "itgenhlr007"; // Ignored acceptance of client certificate with subject '{p1}', issued by CA '{p2}', serial number '{p3}'.
  public const string itgenhlr008 = "itgenhlr008"; // Found exact {p1} Layout {p2}.
  /// <summary>
  /// {p1} is written after a literal plus sign, so the text reads as "+n".
  /// </summary>
  public const string itgenhlr009 = "itgenhlr009"; // Sequences +{p1} from {p2} to {p3}.
  public const string itgenhlr010 = "itgenhlr010"; // Received request to download attachments in a zip file.
  public const string itgenhlr011 = "itgenhlr011"; // Download HTTP code '{p1}'.
  public const string itgenhlr012 = "itgenhlr012"; // Search '{p1}'.
  public const string itgenhlr013 = "itgenhlr013"; // Unsupported query media type '{p1}'.
  public const string itgenhlr014 = "itgenhlr014"; // Search token value '{p1}'.
  public const string itgenhlr015 = "itgenhlr015"; // First column as table name.
  public const string itgenhlr016 = "itgenhlr016"; // Selecting attachments '{p1}'.
  public const string itgenhlr017 = "itgenhlr017"; // Selected attachment with content [{p1}] discardable '{p2}' extension '{p3}' key '{p4}'.
  public const string itgenhlr018 = "itgenhlr018"; // Replacing empty revision with 'latest'.
  /// <summary>
  /// The iee block numbers rows with unquoted {p1} and puts the quoted document values after it.
  /// </summary>
  public const string itgeniee001 = "itgeniee001"; // Processing change document row {p1} which point to document '{p2}' in context context '{p3}' attachment '{p4}'.
  public const string itgeniee002 = "itgeniee002"; // Successful update document change row {p1} with document '{p2}' rev '{p3}' for vendor '{p4}'.
  /// <summary>
  /// Five placeholders; {p5} is the failure reason.
  /// </summary>
  public const string itgeniee003 = "itgeniee003"; // Failed update document change row {p1} with document '{p2}' rev '{p3}' for vendor '{p4}': '{p5}'.
  public const string itgeniee004 = "itgeniee004"; // Failed uploading document change row {p1} with document '{p2}' rev '{p3}' for vendor '{p4}': '{p5}'.
  public const string itgeniee005 = "itgeniee005"; // Generating 'set filename override' message.
  public const string itgeniee006 = "itgeniee006"; // No vendor configured and no column with name '{p1}', '{p2}' or '{p3}' found.
  /// <summary>
  /// Five placeholders. {p2}, {p3} and {p4} are the three column names that were tried.
  /// </summary>
  public const string itgeniee007 = "itgeniee007"; // No vendor select in context '{p1}' configured and no column with name '{p2}', '{p3}' or '{p4}' found in table '{p5}'.
  public const string itgeniee008 = "itgeniee008"; // Processing change document row {p1} which point to document '{p2}' by project row {p3} '{p4}' context '{p5}'.
  public const string itgeniee009 = "itgeniee009"; // Successful update document change row {p1} with document '{p2}' rev '{p3}' in context '{p4}' for vendor '{p5}'.
  /// <summary>
  /// Six placeholders; {p6} is the reason.
  /// </summary>
  public const string itgeniee010 = "itgeniee010"; // Failed update document change row {p1} with document '{p2}' rev '{p3}' in context '{p4}' for vendor '{p5}': '{p6}'.
  /// <summary>
  /// Three placeholders; {p3} is a number of days and is written without quotes.
  /// </summary>
  public const string itgeniee011 = "itgeniee011"; // Uploading digitally to DMS again the file '{p1}' as {p2} because nearly {p3} days modified secondly indicating manual modification.
  public const string itgeniee012 = "itgeniee012"; // Note that for the translation of source file '{p1}' to target file '{p2}' no command could be constructed for internal type '{p3}'.
  /// <summary>
  /// Four placeholders; {p3} is the observed result and {p4} is the minimum expected.
  /// </summary>
  public const string itgeniee013 = "itgeniee013"; // Note that for the translation of source file '{p1}' to target file '{p2}' the result '{p3}' was observed while at least result '{p4}' or higher was expected.
  public const string itgeniee014 = "itgeniee014"; // Converting file from '{p1}' to '{p2}' using command '{p3}'.
  public const string itgeniee015 = "itgeniee015"; // Error converting file from '{p1}' to '{p2}' using command '{p3}'.
  public const string itgeniee016 = "itgeniee016"; // Converting file '{p1}' from '{p2}' to '{p3}' succeeded.
  public const string itgeniee017 = "itgeniee017"; // Selecting file from '{p1}' and applying '{p2}' as encoding for '{p3}' grep lines.
  public const string itgeniee018 = "itgeniee018"; // Saving file when volatile '{p1}' file '{p2}' to '{p3}'.
  // Recs.
  public const string itgenire004 = "itgenire004"; // Searching for already downloaded software at '{p1}'.
  /// <summary>
  /// The ire block starts at 004 and runs, with jumps, up to 137.
  /// </summary>
  public const string itgenire005 = "itgenire005"; // Searching for software with revision '{p1}'.
  public const string itgenire006 = "itgenire006"; // Not found with only local data: {p1}.
  public const string itgenire007 = "itgenire007"; // Found {p1} in '{p2}'.
  public const string itgenire008 = "itgenire008"; // Searching for version preference '{p1}'...
  public const string itgenire009 = "itgenire009"; // ...not found.
  public const string itgenire010 = "itgenire010"; // Searching for version preference '{p1}'...
  public const string itgenire011 = "itgenire011"; // ...not found.
  public const string itgenire012 = "itgenire012"; // Failed contacting license server: using downloaded (including extracted from remote) version.
  /// <summary>
  /// {p1} and {p2} are the local and remote versions that were compared.
  /// </summary>
  public const string itgenire013 = "itgenire013"; // Remote only read with local serial version '{p1}' compared to remote version '{p2}'.
  public const string itgenire014 = "itgenire014"; // Retrieving remote version because version requested is prerelease and mine is '{p1}'.
  public const string itgenire015 = "itgenire015"; // Remote version '{p1}' is not equal to serial of version '{p2}' to avoid updating to minor remote version: continuing with my version.
  /// <summary>
  /// Three placeholders from the client certificate, in the same order as itgenhlr007.
  /// </summary>
  public const string itgenire016 = "itgenire016"; // Client with subject '{p1}', issued by CA '{p2}', serial number '{p3}' is not valid: exception.
  /// <summary>
  /// Three placeholders; {p2} and {p3} are seconds.
  /// </summary>
  public const string itgenire017 = "itgenire017"; // Error '{p1}' while over over read timing out after '{p2}' seconds of '{p3}' seconds wait.
  /// <summary>
  /// This code and itgenire019 and itgenire020 report three separate reasons for a redownload:
  /// hash, date and length. Each has remote first and local second.
  /// </summary>
  public const string itgenire018 = "itgenire018"; // Redownloading hash mismatch: remote '{p1}', local '{p2}'.
  public const string itgenire019 = "itgenire019"; // Redownloading version date mismatch: remote '{p1}', local '{p2}'.
  public const string itgenire020 = "itgenire020"; // Redownloading length mismatch: remote '{p1}', local '{p2}'.
  public const string itgenire021 = "itgenire021"; // Unable to optimize software update, since existing files are not apparently from Install Recs types.
  public const string itgenire022 = "itgenire022"; // Current version is a development version which will not be upgraded by the remote version.
  public const string itgenire023 = "itgenire023"; // Confirmed existence of my version.
  public const string itgenire024 = "itgenire024"; // Skipping my version download because '{p1}' version is same as requested version.
  public const string itgenire025 = "itgenire025"; // Skipping my version download because '{p1}' version is newer than requested version.
  public const string itgenire026 = "itgenire026"; // Deferred execution of remote actions due to not executing local actions for '{p1}'.
  /// <summary>
  /// This code and itgenire026 to itgenire029 name different reasons for deferring the same remote
  /// actions. The reason lives in the code, not in a placeholder.
  /// </summary>
  public const string itgenire027 = "itgenire027"; // Deferred execution of remote actions due to first consistency check run for '{p1}'.
  public const string itgenire028 = "itgenire028"; // Deferred execution of remote actions due to first installation run for '{p1}'.
  public const string itgenire029 = "itgenire029"; // Deferred execution of remote actions due to upgrade run for '{p1}'.
  public const string itgenire030 = "itgenire030"; // The software of '{p1}' is indeed identidal to the version which was previously downloaded.
  public const string itgenire031 = "itgenire031"; // Avoid reconfiguring '{p1}': software of version '{p2}' is already available at '{p3}'.
  public const string itgenire032 = "itgenire032"; // Executing local actions with order number {p1}.
  public const string itgenire033 = "itgenire033"; // Executing local actions with order number {p1} and type 'r'.
  public const string itgenire034 = "itgenire034"; // Local actions fully resolved.
  public const string itgenire035 = "itgenire035"; // Executing remote actions with order number {p1}.
  public const string itgenire036 = "itgenire036"; // Skipped remote actions with order number {p1}.
  public const string itgenire037 = "itgenire037"; // Remote actions fully resolved.
  public const string itgenire038 = "itgenire038"; // Checking client authentication for '{p1}' module.
  public const string itgenire039 = "itgenire039"; // Client authentication for '{p1}' module checked.
  public const string itgenire040 = "itgenire040"; // Executing post remote actions with order number {p1}.
  public const string itgenire041 = "itgenire041"; // Post remote actions fully resolved.
  public const string itgenire042 = "itgenire042"; // Setting up environment {p1}.
  public const string itgenire043 = "itgenire043"; // Launching remote and local actions {p1}.
  public const string itgenire044 = "itgenire044"; // Launching post remote actions {p1}.
  public const string itgenire045 = "itgenire045"; // Copy raw '{p1}'.
  public const string itgenire046 = "itgenire046"; // Confirmed existence of '{p1}'.
  public const string itgenire047 = "itgenire047"; // Error while processing '{p1}': {p2}.
  public const string itgenire048 = "itgenire048"; // Copy dir '{p1}' to '{p2}' purging {p3}.
  public const string itgenire049 = "itgenire049"; // Added path '{p1}'.
  public const string itgenire050 = "itgenire050"; // Already contained path '{p1}'.
  public const string itgenire051 = "itgenire051"; // Set service '{p1}' environment {p2}.
  /// <summary>
  /// This code and itgenire053 and itgenire054 carry a single fixed word and no placeholder.
  /// </summary>
  public const string itgenire052 = "itgenire052"; // NotDone.
  public const string itgenire053 = "itgenire053"; // OperationalWork.
  public const string itgenire054 = "itgenire054"; // OfLocalModule.
  public const string itgenire055 = "itgenire055"; // Local software update check day number {p1}.
  public const string itgenire056 = "itgenire056"; // Remote software update day number {p1}.
  /// <summary>
  /// Four placeholders: two day counts, a subject and the check result.
  /// </summary>
  public const string itgenire057 = "itgenire057"; // Every {p1} days or {p2} days depending whether '{p3}' IsNewInstallation check ({p4}).
  public const string itgenire058 = "itgenire058"; // Leap of {p1} days detected in IsSoftwareUpdate calculation.
  public const string itgenire059 = "itgenire059"; // Will check for updates every '{p1}' days.
  public const string itgenire060 = "itgenire060"; // Retrieving caught-off version of module '{p1}'.
  public const string itgenire061 = "itgenire061"; // Version of module '{p1}' is prerelease '{p2}'.
  /// <summary>
  /// {p1} and {p2} are step counts: the optimized count and the original count.
  /// </summary>
  public const string itgenire062 = "itgenire062"; // Optimizing Recs with {p1} deploy steps to perform instead of {p2} steps.
  public const string itgenire063 = "itgenire063"; // Deleted file '{p1}'.
  public const string itgenire064 = "itgenire064"; // Checking update username/password for '{p1}'.
  public const string itgenire065 = "itgenire065"; // Update username/password for '{p1}' is empty.
  public const string itgenire066 = "itgenire066"; // Setting ODBC connect string to use username '{p1}'.
  public const string itgenire067 = "itgenire067"; // Local installation depends on local user environment variable settings: username '{p1}'.
  public const string itgenire068 = "itgenire068"; // Saving module configuration '{p1}' to file '{p2}'.
  public const string itgenire069 = "itgenire069"; // Xml serialized length: {p1}.
  public const string itgenire070 = "itgenire070"; // Expire date extracted from module configuration '{p1}'.
  public const string itgenire071 = "itgenire071"; // Certificate thumbprint '{p1}'.
  public const string itgenire072 = "itgenire072"; // Certificate subject '{p1}'.
  public const string itgenire073 = "itgenire073"; // Certificate issuer '{p1}'.
  public const string itgenire074 = "itgenire074"; // Downloading failing HTTP code '{p1}' reason '{p2}' waiting until time '{p3}' and repeating...
  public const string itgenire075 = "itgenire075"; // Id length: {p1}.
  public const string itgenire076 = "itgenire076"; // Read refresh inner I/O exception message: {p1}.
  public const string itgenire077 = "itgenire077"; // Encountered error during installation.
  public const string itgenire078 = "itgenire078"; // Read refresh outer I/O exception message: {p1}.
  /// <summary>
  /// Only a length is passed here, not the password.
  /// </summary>
  public const string itgenire079 = "itgenire079"; // Silent password length: {p1}.
  public const string itgenire080 = "itgenire080"; // Checking requested version '{p1}' against '{p2}'.
  public const string itgenire081 = "itgenire081"; // Retrieving unchanged downloads from cache.
  public const string itgenire082 = "itgenire082"; // File '{p1}' download deleted all existing file '{p2}'.
  /// <summary>
  /// This code and itgenire083 to itgenire090 trace the first, second and third download attempts
  /// of one file.
  /// </summary>
  public const string itgenire083 = "itgenire083"; // File '{p1}' download started at '{p2}'.
  public const string itgenire084 = "itgenire084"; // File '{p1}' download ready with size '{p2}'.
  public const string itgenire085 = "itgenire085"; // File '{p1}' downloaded second trial started at '{p2}'.
  public const string itgenire086 = "itgenire086"; // File '{p1}' downloaded second trial ready with size '{p2}'.
  public const string itgenire087 = "itgenire087"; // Canceled waiting for date modified tags '{p1}': invalid tag data: {p2}.
  public const string itgenire088 = "itgenire088"; // No specified date in downloaded file '{p1}' for version '{p2}'.
  public const string itgenire089 = "itgenire089"; // File '{p1}' downloaded third trial started at '{p2}'.
  public const string itgenire090 = "itgenire090"; // File '{p1}' downloaded third trial ready at size '{p2}'.
  public const string itgenire091 = "itgenire091"; // Processing '{p1}'.
  public const string itgenire092 = "itgenire092"; // Executing action '{p1}' for '{p2}' (wait for user: '{p3}').
  public const string itgenire093 = "itgenire093"; // Processing download from web site.
  public const string itgenire094 = "itgenire094"; // Processing with version '{p1}' from web site setting up '{p2}' in '{p3}'.
  public const string itgenire095 = "itgenire095"; // Site complete: version '{p1}' of '{p2}' in '{p3}'
  public const string itgenire096 = "itgenire096"; // Processing with version '{p1}' from web site until '{p2}' in '{p3}'.
  public const string itgenire097 = "itgenire097"; // Site complete: version '{p1}' of '{p2}' in '{p3}'
  public const string itgenire098 = "itgenire098"; // Post processing for '{p1}'.
  /// <summary>
  /// Four placeholders: module, found count, required count and type.
  /// </summary>
  public const string itgenire099 = "itgenire099"; // Backing off for module '{p1}' because only '{p2}' of '{p3}' type '{p4}'.
  public const string itgenire100 = "itgenire100"; // Difference in version: '{p1}','{p2}'.
  public const string itgenire101 = "itgenire101"; // Difference in HTTP response length: '{p1}','{p2}'.
  public const string itgenire102 = "itgenire102"; // Difference in thumbprint '{p1}','{p2}'.
  public const string itgenire103 = "itgenire103"; // Version '{p1}' is equal to requested version '{p2}'.
  public const string itgenire104 = "itgenire104"; // Invoking '{p1}'.
  public const string itgenire105 = "itgenire105"; // Ignored hash after '{p1}' timeout with result '{p2}'.
  /// <summary>
  /// This text has one placeholder for what is used for the conversion.
  /// </summary>
  public const string itgenire106 = "itgenire106"; // Converting command line to bat with '{p1}'.
  public const string itgenire107 = "itgenire107"; // PowerShell '{p1}' replaced as '{p2}' in command line to avoid a Javascript JScript encoding conversion.
  public const string itgenire108 = "itgenire108"; // Ignoring configuration of module '{p1}' because its version is '{p2}'.
  public const string itgenire109 = "itgenire109"; // Wrong data in v9 version!  Contents '{p1}' length {p2}.
  public const string itgenire110 = "itgenire110"; // Override parameter '{p1}' to '{p2}' because of overruled effective silence.
  /// <summary>
  /// Four placeholders, all written as quoted text.
  /// </summary>
  public const string itgenire111 = "itgenire111"; // Invoking with '{p1}' '{p2}' '{p3}' '{p4}'.
  public const string itgenire112 = "itgenire112"; // No version update check since already '{p1}' '{p2}' '{p3}' processed.
  /// <summary>
  /// The password is passed as {p2} and ends up in the message text.
  /// </summary>
  public const string itgenire113 = "itgenire113"; // Getting '{p1}' with password '{p2}' arguments '{p3}'.
  public const string itgenire114 = "itgenire114"; // Concluding remote '{p1}' partly for '{p2}'.
  public const string itgenire115 = "itgenire115"; // Concluding remote '{p1}' for '{p2}'.
  public const string itgenire116 = "itgenire116"; // Next data set remote namespace '{p1}'.
  /// <summary>
  /// Three placeholders: request, mark and tolerance.
  /// </summary>
  public const string itgenire117 = "itgenire117"; // Supporting hash download requested '{p1}' mark '{p2}' tolerance '{p3}'.
  public const string itgenire118 = "itgenire118"; // Retrieving HTTP part '{p1}' index '{p2}' mark '{p3}'.
  public const string itgenire119 = "itgenire119"; // Retrieved '{p1}' bytes.
  public const string itgenire120 = "itgenire120"; // Retrieved '{p1}' bytes total of part '{p2}' index '{p3}'.
  public const string itgenire121 = "itgenire121"; // Delta '{p1}' bytes for calculating next mark.
  public const string itgenire122 = "itgenire122"; // Discovered mark at '{p1}'.
  /// <summary>
  /// The ire sequence jumps from 122 to 130 here; codes are looked up by value, so numbering need
  /// not be contiguous.
  /// </summary>
  public const string itgenire130 = "itgenire130"; // No need to copy older version '{p1}' of '{p2}' file '{p3}'.
  public const string itgenire131 = "itgenire131"; // Software of '{p1}' is already available at newer version '{p2}' (requested version '{p3}').
  public const string itgenire132 = "itgenire132"; // Downloaded file '{p1}' with size '{p2}'.
  public const string itgenire133 = "itgenire133"; // Extracting selection from compressed file (unoptimized: no zip content check).
  public const string itgenire134 = "itgenire134"; // Optimizing deployment to disk instead of downloading in memory.
  public const string itgenire135 = "itgenire135"; // Downloaded file '{p1}' with size {p2} and version {p3}.
  /// <summary>
  /// {p1} is the maximum wait in seconds.
  /// </summary>
  public const string itgenire136 = "itgenire136"; // Waiting for concluding other remote threads (maximum {p1} seconds).
  public const string itgenire137 = "itgenire137"; // Joined {p1}.
  /// <summary>
  /// The irg block has five registry codes; 004 reports that removal was not allowed.
  /// </summary>
  public const string itgenirg001 = "itgenirg001"; // No existing registry entry for '{p1}'.
  public const string itgenirg002 = "itgenirg002"; // Updating registry entry for '{p1}' to '{p2}'.
  public const string itgenirg003 = "itgenirg003"; // Removed registry entry for '{p1}'.
  public const string itgenirg004 = "itgenirg004"; // Unable to remove registry entry for '{p1}': not allowed.
  public const string itgenirg005 = "itgenirg005"; // Registry entry for '{p1}' already '{p2}'.
  /// <summary>
  /// The leading ".." continues an earlier line of output. itgenive002 is the standalone form of
  /// the same text.
  /// </summary>
  public const string itgenive001 = "itgenive001"; // ..but ignoring because '{p1}' needs upgrade compared to currently downloaded version '{p2}'.
  public const string itgenive002 = "itgenive002"; // Ignoring because '{p1}' needs upgrade compared to currently downloaded version '{p2}'.
  public const string itgenive003 = "itgenive003"; // ..and part of deferred post execution.
  public const string itgenive004 = "itgenive004"; // Environment variables set yet: skipping install environment.
  public const string itgenive005 = "itgenive005"; // Setting environment variables.
  public const string itgenive006 = "itgenive006"; // Installation may fail due to missing environment from network aware install.
  /// <summary>
  /// The mas block has two codes for finding a remote computer.
  /// </summary>
  public const string itgenmas001 = "itgenmas001"; // Searching for remote computer '{p1}'.
  public const string itgenmas002 = "itgenmas002"; // Remote computer '{p1}' not found.
  /// <summary>
  /// The mdt block traces directory creation: ignored, creating, created and failed.
  /// </summary>
  public const string itgenmdt001 = "itgenmdt001"; // Ignored existing directory '{p1}'.
  public const string itgenmdt002 = "itgenmdt002"; // Creating directory '{p1}'.
  public const string itgenmdt003 = "itgenmdt003"; // Created directory '{p1}'.
  public const string itgenmdt004 = "itgenmdt004"; // Failed creating directory '{p1}'.
  /// <summary>
  /// The mme block covers manifest, assembly and backup handling and runs up to 073.
  /// </summary>
  public const string itgenmme001 = "itgenmme001"; // '{p1}' is not a valid WinSXS manifest file.
  public const string itgenmme002 = "itgenmme002"; // '{p1}' is a configuration input file.
  public const string itgenmme003 = "itgenmme003"; // Writing '{p1}' assemblies to '{p2}'...
  public const string itgenmme004 = "itgenmme004"; // Processed '{p1}' assemblies to '{p2}'.
  public const string itgenmme005 = "itgenmme005"; // Reading manifest from '{p1}'...
  public const string itgenmme006 = "itgenmme006"; // Skipping authenticode signature working directory because '{p1}' already exists.
  public const string itgenmme007 = "itgenmme007"; // Removed file '{p1}'.
  public const string itgenmme008 = "itgenmme008"; // Writing manifest to '{p1}' using Stream...
  /// <summary>
  /// Two placeholders: file and needed length.
  /// </summary>
  public const string itgenmme009 = "itgenmme009"; // File '{p1}' needed length '{p2}' not available on Linux.
  public const string itgenmme010 = "itgenmme010"; // Written to '{p1}'.
  public const string itgenmme011 = "itgenmme011"; // Writing manifest to '{p1}' using XmlDocument...
  public const string itgenmme012 = "itgenmme012"; // Created backup from '{p1}' to '{p2}' successfully.
  public const string itgenmme013 = "itgenmme013"; // Created directory '{p1}'.
  public const string itgenmme014 = "itgenmme014"; // Backing up from '{p1}' to '{p2}'.
  public const string itgenmme015 = "itgenmme015"; // Checking wrapper '{p1}'.
  public const string itgenmme016 = "itgenmme016"; // Writing tracing to '{p1}'...
  public const string itgenmme017 = "itgenmme017"; // Checking bin '{p1}'.
  public const string itgenmme018 = "itgenmme018"; // Setup '{p1}'.
  public const string itgenmme019 = "itgenmme019"; // Wrote tracing to '{p1}' successfully (size {p2}).
  public const string itgenmme020 = "itgenmme020"; // Copying from '{p1}' to '{p2}'...
  public const string itgenmme021 = "itgenmme021"; // Copied from '{p1}' to '{p2}' successfully.
  public const string itgenmme022 = "itgenmme022"; // Unable to open manifest to add dependency assembly '{p1}' version '{p2}': {p3}.
  public const string itgenmme023 = "itgenmme023"; // Internal '{p1}' not found.
  public const string itgenmme024 = "itgenmme024"; // Unable to determine file length of '{p1}'.
  public const string itgenmme025 = "itgenmme025"; // Backing up from '{p1}' to '{p2}' failed.
  public const string itgenmme026 = "itgenmme026"; // Unable to determine version: {p1}.
  public const string itgenmme027 = "itgenmme027"; // Storing version '{p1}' for '{p2}'.
  public const string itgenmme028 = "itgenmme028"; // Written to '{p1}' successfully (size {p2}).
  public const string itgenmme029 = "itgenmme029"; // Network location not detected (remote).
  public const string itgenmme030 = "itgenmme030"; // Extracting from '{p1}'.
  public const string itgenmme031 = "itgenmme031"; // Copying assembly from '{p1}' to '{p2}'...
  public const string itgenmme032 = "itgenmme032"; // Network location detected (locale).
  /// <summary>
  /// The number 033 is not used; codes are matched by value only.
  /// </summary>
  public const string itgenmme034 = "itgenmme034"; // Network location detected with no double protocol colon in path (remote).
  public const string itgenmme035 = "itgenmme035"; // Discovering remote manifest...
  public const string itgenmme036 = "itgenmme036"; // Remote manifest discovered: '{p1}'.
  public const string itgenmme037 = "itgenmme037"; // Searching for related assemblies of root '{p1}'...
  public const string itgenmme038 = "itgenmme038"; // Found '{p1}' related assemblies of root '{p2}'.
  public const string itgenmme039 = "itgenmme039"; // Copying '{p1}' context signature information from '{p2}'.
  public const string itgenmme040 = "itgenmme040"; // Copying policy file information from '{p1}' (minimal context/signature assembly).
  public const string itgenmme041 = "itgenmme041"; // Set property '{p1}' to '{p2}'.
  public const string itgenmme042 = "itgenmme042"; // Undo-Setup '{p1}'.
  public const string itgenmme043 = "itgenmme043"; // Copying '{p1}' attributes from '{p2}'.
  public const string itgenmme044 = "itgenmme044"; // Undo-Checking wrapper '{p1}'.
  public const string itgenmme045 = "itgenmme045"; // Undo-Checking bin '{p1}'.
  public const string itgenmme046 = "itgenmme046"; // Searching assemblies for '{p1}' version '{p2}' processor architecture '{p3}'...
  public const string itgenmme047 = "itgenmme047"; // Upgrade mode: log and backup files will be created; only changed assemblies will be checked and updated.
  public const string itgenmme048 = "itgenmme048"; // Found {p1} files in {p2}.
  public const string itgenmme049 = "itgenmme049"; // Mode '{p1}'.
  public const string itgenmme050 = "itgenmme050"; // Copied attribute '{p1}' '{p2}' to '{p3}'.
  public const string itgenmme051 = "itgenmme051"; // Already existing attribute '{p1}' '{p2}' '{p3}'.
  public const string itgenmme052 = "itgenmme052"; // Malus '{p1}' => '{p2}'.
  public const string itgenmme053 = "itgenmme053"; // Schema caught '{p1}' '{p2}'.
  public const string itgenmme054 = "itgenmme054"; // Copying node '{p1}' from '{p2}'.
  public const string itgenmme055 = "itgenmme055"; // Looking for node '{p1}' '{p2}'.
  public const string itgenmme056 = "itgenmme056"; // Selecting node '{p1}' '{p2}'.
  public const string itgenmme057 = "itgenmme057"; // Did not find redirection node '{p1}' '{p2}' from '{p3}' to '{p4}'.
  public const string itgenmme058 = "itgenmme058"; // Binding redirection not found from '{p1}' to '{p2}'.
  public const string itgenmme059 = "itgenmme059"; // Found redirection node '{p1}' '{p2}' from '{p3}' to '{p4}'.
  /// <summary>
  /// This text has ten placeholders, {p1} to {p10}. Callers must pass all ten in order, with
  /// parent, inserting and replacing last.
  /// </summary>
  public const string itgenmme060 = "itgenmme060"; // Checking '{p1}' '{p2}': '{p3}', '{p4}', '{p5}', '{p6}', '{p7}', parent '{p8}', inserting '{p9}', replacing '{p10}'.
  public const string itgenmme061 = "itgenmme061"; // Set attribute with local name '{p1}' to '{p2}' on '{p3}'.
  /// <summary>
  /// Four placeholders: permission, extracted item, reference permission and its source.
  /// </summary>
  public const string itgenmme062 = "itgenmme062"; // Non-default permission '{p1}' in extracted '{p2}' deviates from '{p3}' in '{p4}'.
  public const string itgenmme063 = "itgenmme063"; // Manifest protocol '{p1}' start of location '{p2}'.
  public const string itgenmme064 = "itgenmme064"; // Source directory '{p1}' not found.
  public const string itgenmme065 = "itgenmme065"; // Source directory '{p1}' does not exist.
  public const string itgenmme066 = "itgenmme066"; // Copying assembly from in memory file to '{p1}'...
  public const string itgenmme067 = "itgenmme067"; // Copying file '{p1}' to '{p2}'.
  public const string itgenmme068 = "itgenmme068"; // Copying file '{p1}' from remote URI to '{p2}'.
  /// <summary>
  /// The number 069 is not used; codes are matched by value only.
  /// </summary>
  public const string itgenmme070 = "itgenmme070"; // Checking SHA1 hash in key '{p1}'.
  public const string itgenmme071 = "itgenmme071"; // Skipping removing '{p1}' because does not exist.
  public const string itgenmme072 = "itgenmme072"; // Removing directory '{p1}'.
  public const string itgenmme073 = "itgenmme073"; // Removing deploy directory '{p1}'/*.
  /// <summary>
  /// The mrt block traces retry decisions by file depth and by exception regex.
  /// </summary>
  public const string itgenmrt001 = "itgenmrt001"; // Retry Name '{p1}'.
  public const string itgenmrt002 = "itgenmrt002"; // Retryable File '{p1}' located at '{p2}'.
  public const string itgenmrt003 = "itgenmrt003"; // Retryable File '{p1}' inside directory '{p2}' with depth '{p3}' matches '{p4}'.
  /// <summary>
  /// {p1} is the depth and {p2} is the maximum it exceeded. itgenmrt006 uses the same pair.
  /// </summary>
  public const string itgenmrt004 = "itgenmrt004"; // Not retryable because depth '{p1}' greater than maximum '{p2}'.
  public const string itgenmrt005 = "itgenmrt005"; // Retryable File '{p1}' inside directory with depth matches '{p2}'.
  public const string itgenmrt006 = "itgenmrt006"; // Not checked because depth '{p1}' greater than maximum '{p2}'.
  public const string itgenmrt007 = "itgenmrt007"; // Retryable.
  public const string itgenmrt008 = "itgenmrt008"; // Backing off.
  public const string itgenmrt009 = "itgenmrt009"; // Retryable File '{p1}' located inside directory '{p2}' with depth '{p3}' does not match '{p4}'.
  /// <summary>
  /// This code and itgenmrt011 are the match and no-match outcomes for the same three placeholders.
  /// </summary>
  public const string itgenmrt010 = "itgenmrt010"; // Exception '{p1}' matches regex '{p2}' with message '{p3}'.
  public const string itgenmrt011 = "itgenmrt011"; // Exception '{p1}' does not match regex '{p2}' with message '{p3}'.
  public const string itgenmrt012 = "itgenmrt012"; // Checking exception '{p1}'.
  public const string itgenmrt013 = "itgenmrt013"; // Requesting application close to cancel logged in processes...
  public const string itgenmrt014 = "itgenmrt014"; // Cleared application closing request to cancel logged in processes.
  /// <summary>
  /// Four placeholders: table, context, file and text.
  /// </summary>
  public const string itgenrfg001 = "itgenrfg001"; // Retrieving from configuration table '{p1}' with context '{p2}' file '{p3}' and text '{p4}'.
  public const string itgenrfg002 = "itgenrfg002"; // Retrieving from configuration table '{p1}' with text '{p2}'.
  public const string itgenrfg003 = "itgenrfg003"; // File '{p1}' retrieved from configuration table '{p2}'.
  public const string itgenrfg004 = "itgenrfg004"; // No file retrieved from configuration table '{p1}'.
  public const string itgenrfg005 = "itgenrfg005"; // File '{p1}' retrieved from configuration table '{p2}'.
  public const string itgenrfg006 = "itgenrfg006"; // File '{p1}' contains file name '{p2}'.
  public const string itgenrfg007 = "itgenrfg007"; // Setting configuration parameter file search result '{p1}'.
  public const string itgenrfg008 = "itgenrfg008"; // Getting property from file '{p1}' caption '{p2}' line '{p3}' of total '{p4}'.
  public const string itgenrfg009 = "itgenrfg009"; // Getting property '{p1}' for file '{p2}'.
  public const string itgenrfg010 = "itgenrfg010"; // {p1}: {p2}.
  public const string itgenrfg011 = "itgenrfg011"; // Processing with key '{p1}'.
  /// <summary>
  /// Six placeholders in this order: purpose, part, category, extension, file basis and revision.
  /// </summary>
  public const string itgenrfg012 = "itgenrfg012"; // Processing with purpose '{p1}', part '{p2}', category '{p3}', file extension '{p4}', file basis '{p5}' and file revision '{p6}'.
  /// <summary>
  /// Six placeholders; {p6} is the extended revision.
  /// </summary>
  public const string itgenrfg013 = "itgenrfg013"; // Searching in context '{p1}' for file basis '{p2}' revision '{p3}' purpose '{p4}' extension '{p5}' using extended revision '{p6}'.
  public const string itgenrfg014 = "itgenrfg014"; // Found and using existing key '{p1}'.
  public const string itgenrfg015 = "itgenrfg015"; // Adding file tag for file '{p1}' with key value '{p2}'.
  public const string itgenrfg016 = "itgenrfg016"; // Retrieving next revision for file basis '{p1}' purpose '{p2}' and extension '{p3}'.
  /// <summary>
  /// Five placeholders; {p4} is the default and {p5} is the resulting revision.
  /// </summary>
  public const string itgenrfg017 = "itgenrfg017"; // Next revision for file basis '{p1}' purpose '{p2}' extension '{p3}' default '{p4}' is '{p5}'.
  public const string itgenrfg018 = "itgenrfg018"; // Caught preselected file '{p1}' from '{p2}'.
  public const string itgenrfn001 = "itgenrfn001"; // Setting hash locks to neutral to force recalculation.
  /// <summary>
  /// The rll codes from 001 to 007 trace files being sent, and those from 008 to 013 trace
  /// submitted files in the same shape.
  /// </summary>
  public const string itgenrll001 = "itgenrll001"; // File to send '{p1}'.
  public const string itgenrll002 = "itgenrll002"; // Body of file to send '{p1}'.
  public const string itgenrll003 = "itgenrll003"; // Start of chunk of file to send '{p1}'.
  public const string itgenrll004 = "itgenrll004"; // End of chunk of file to send '{p1}'.
  public const string itgenrll005 = "itgenrll005"; // End of file to send '{p1}'.
  public const string itgenrll006 = "itgenrll006"; // File length of file to send '{p1}' is {p2}.
  /// <summary>
  /// {p2} and {p3} are the chunk number and the chunk total.
  /// </summary>
  public const string itgenrll007 = "itgenrll007"; // Processed file '{p1}' chunk nr {p2} of {p3}.
  public const string itgenrll008 = "itgenrll008"; // Body of submitted file '{p1}'.
  public const string itgenrll009 = "itgenrll009"; // Start of chunk of submitted file '{p1}'.
  public const string itgenrll010 = "itgenrll010"; // End of chunk of submitted file '{p1}'.
  public const string itgenrll011 = "itgenrll011"; // End of submitted file '{p1}'.
  public const string itgenrll012 = "itgenrll012"; // File length of submitted file '{p1}' is {p2}.
  public const string itgenrll013 = "itgenrll013"; // Processed submitted file '{p1}' chunk nr {p2} of {p3}.
  /// <summary>
  /// Four placeholders; {p2} of {p3} gives the position and {p4} names the process.
  /// </summary>
  public const string itgenrll014 = "itgenrll014"; // Leased file '{p1}' nr {p2} of {p3} to process {p4}.
  /// <summary>
  /// This code and itgenrll016 and itgenrll017 carry one fixed word each and no placeholder.
  /// </summary>
  public const string itgenrll015 = "itgenrll015"; // Body.
  public const string itgenrll016 = "itgenrll016"; // Start.
  public const string itgenrll017 = "itgenrll017"; // End.
  public const string itgenrll018 = "itgenrll018"; // No more files to process for '{p1}'.
  public const string itgenrll019 = "itgenrll019"; // Emailing {p1} of body alternatives.
  public const string itgenrll020 = "itgenrll020"; // Uploaded file '{p1}' {p2} of {p3}: email detected '{p4}'.
  public const string itgenrll021 = "itgenrll021"; // To finish IMAP processing: emptying emailed set.
  public const string itgenrll022 = "itgenrll022"; // Acknowledging message '{p1}'.
  public const string itgenrll023 = "itgenrll023"; // Successfully uploaded file '{p1}' size '{p2}'.
  /// <summary>
  /// This code has no trailing template text. Its value still has to equal its name.
  /// </summary>
  public const string itgenrll024 = "itgenrll024";
  /// <summary>
  /// Five placeholders: file, chunk number, chunk total, length and position.
  /// </summary>
  public const string itgenrll025 = "itgenrll025"; // Processed chunk of downloaded submitted file '{p1}' chunk nr {p2} of {p3}, length {p4}, position {p5}.
  public const string itgenrll026 = "itgenrll026"; // Closed submitted file '{p1}'.
  public const string itgenrll027 = "itgenrll027"; // Removing submitted file '{p1}'.
  public const string itgenrll028 = "itgenrll028"; // Errors '{p1}'.
  public const string itgenrll029 = "itgenrll029"; // Processing item '{p1}'.
  public const string itgenrll030 = "itgenrll030"; // Removed submitted file '{p1}'.
  public const string itgenrll031 = "itgenrll031"; // Successfully completed {p1} with {p2}.
  public const string itgenrll032 = "itgenrll032"; // Processing side name '{p1}', ref number '{p2}', file submit date '{p3}'...
  public const string itgenrll033 = "itgenrll033"; // Processed side name '{p1}', ref number '{p2}', file submit date '{p3}'.
  public const string itgenrll034 = "itgenrll034"; // File for subprocessing part '{p1}' handed over.
  public const string itgenrll035 = "itgenrll035"; // Error while subprocessing part '{p1}'.
  public const string itgenrll036 = "itgenrll036"; // Terminated subprocessing part '{p1}'.
  public const string itgenrll037 = "itgenrll037"; // Successfully handed over file for processing.
  public const string itgenrll038 = "itgenrll038"; // Error in file handed over for processing: '{p1}'.
  public const string itgenrll039 = "itgenrll039"; // Received record number {p1}.
  public const string itgenrll040 = "itgenrll040"; // Included record number {p1}.
  public const string itgenrll041 = "itgenrll041"; // Skipping record number {p1}.
  public const string itgenrll042 = "itgenrll042"; // Continuing sequential (no parallelism) processing of documents.
  public const string itgenrll043 = "itgenrll043"; // Committed {p1} transactions.
  public const string itgenrll044 = "itgenrll044"; // Document '{p1}' does not exist or processing rights missing.
  public const string itgenrll045 = "itgenrll045"; // Document '{p1}' does not exist or processing rights missing.
  public const string itgenrll046 = "itgenrll046"; // Granted rights for document '{p1}'.
  public const string itgenrll047 = "itgenrll047"; // Revoked rights for document '{p1}'.
  public const string itgenrll048 = "itgenrll048"; // Document '{p1}' does not exist.
  public const string itgenrll049 = "itgenrll049"; // Reason '{p1}'.
  public const string itgenrll050 = "itgenrll050"; // Document id is '{p1}'.
  public const string itgenrll051 = "itgenrll051"; // Granted rights to '{p1}' (user ID '{p2}').
  public const string itgenrll052 = "itgenrll052"; // Revoked rights to '{p1}' (user ID '{p2}').
  /// <summary>
  /// Five placeholders in this order: reference, document, data, filename and vendor order.
  /// </summary>
  public const string itgenrll053 = "itgenrll053"; // Emailed file: reference '{p1}', document '{p2}', data '{p3}', filename '{p4}', vendor order '{p5}'.
  /// <summary>
  /// This text is identical to itgenrll045. The separate codes keep the call sites apart.
  /// </summary>
  public const string itgenrll054 = "itgenrll054"; // Successful download with file name '{p1}' length '{p2}'.
  /// <summary>
  /// This code carries the URI as {p1}, so the name and length shift to {p2} and {p3}.
  /// </summary>
  public const string itgenrll055 = "itgenrll055"; // Successful download from URI '{p1}' with file name '{p2}' length '{p3}'.
  public const string itgenrll056 = "itgenrll056"; // Did not store '{p1}': warning mode.
  /// <summary>
  /// Four placeholders: status code, reason, content type and content length.
  /// </summary>
  public const string itgenrll057 = "itgenrll057"; // Responded HTTP code '{p1}' with reason '{p2}' and content-type '{p3}' and content-length '{p4}'.
  public const string itgenrll058 = "itgenrll058"; // Cancel subprocesses.
  public const string itgenrll059 = "itgenrll059"; // Processing '{p1}' rule file '{p2}'.
  public const string itgenrll060 = "itgenrll060"; // Failed uploading request action '{p1}' to attachment '{p2}': {p3}.
  /// <summary>
  /// Three placeholders: file, client certificate identification and ACCEPT header value.
  /// </summary>
  public const string itgenrll061 = "itgenrll061"; // No extension match for new incoming file '{p1}' from client certificate identification '{p2}' with ACCEPT header value '{p3}'.
  public const string itgenrll062 = "itgenrll062"; // Setting download status '{p1}' on datasheet '{p2}' with encoded exception '{p3}'.
  /// <summary>
  /// Four placeholders; {p2} and {p3} are shown without a separator word.
  /// </summary>
  public const string itgenrll063 = "itgenrll063"; // Document '{p1}', '{p2}' '{p3}' context '{p4}' does not have resource.
  public const string itgenrll064 = "itgenrll064"; // Ignored insufficent rights to proceed.
  /// <summary>
  /// The shp block runs from 001 to 014 and continues with 015 and 016 further down.
  /// </summary>
  public const string itgenshp001 = "itgenshp001"; // Downloading from SharePoint list into '{p1}'.
  public const string itgenshp002 = "itgenshp002"; // Downloaded attribute '{p1}' with value '{p2}' length '{p3}'.
  public const string itgenshp003 = "itgenshp003"; // Downloaded attachment ID '{p1}' with value '{p2}' length '{p3}'.
  public const string itgenshp004 = "itgenshp004"; // File '{p1}' downloaded from SharePoint in {p2}.
  public const string itgenshp005 = "itgenshp005"; // Succesfully uploaded attribute '{p1}' value '{p2}' length '{p3}'.
  public const string itgenshp006 = "itgenshp006"; // No file '{p1}' in SharePoint present to lock.
  public const string itgenshp007 = "itgenshp007"; // Successfully locked.
  public const string itgenshp008 = "itgenshp008"; // Downloaded and save as length '{p1}'.
  public const string itgenshp009 = "itgenshp009"; // URI for action '{p1}'.
  public const string itgenshp010 = "itgenshp010"; // Succesfully uploaded attachment ID '{p1}' value '{p2}' length '{p3}'.
  public const string itgenshp011 = "itgenshp011"; // Revsert checkout list to '{p1}'.
  public const string itgenshp012 = "itgenshp012"; // Done commiting to SharePoint '{p1}'.
  public const string itgenshp013 = "itgenshp013"; // Downloading from SharePoint list for '{p1}' in library'{p2}'.
  public const string itgenshp014 = "itgenshp014"; // Updating version of attachment '{p1}' via file '{p2}'.
  public const string itgenshy001 = "itgenshy001"; // Downloaded from SharePoint '{p1}' into '{p2}'.
  public const string itgenshy002 = "itgenshy002"; // Downloading from SharePoint '{p1}' into '{p2}'.
  /// <summary>
  /// Two placeholders. This text records a skip when the attachment is unexpired and its rights are
  /// unchanged.
  /// </summary>
  public const string itgenshy003 = "itgenshy003"; // Skipping already downloaded attachment '{p1}' at location '{p2}' since unexpired and rights are not changed.
  public const string itgenshy004 = "itgenshy004"; // Clearing too old checkout.
  public const string itgenshy005 = "itgenshy005"; // Rights changed for attachment '{p1}'.
  public const string itgenshy006 = "itgenshy006"; // Version {p1} already existing at {p2} due to {p3}.
  public const string itgenshy007 = "itgenshy007"; // Auto downloading version {p1} already existing at {p2} without server check.
  /// <summary>
  /// Two placeholders; the rest of the text is fixed.
  /// </summary>
  public const string itgenshy008 = "itgenshy008"; // Visualization version {p1} not present and scantily activated at {p2}: no Draritix Office activation will be tried, continuing on normal download path.
  public const string itgenshy009 = "itgenshy009"; // Version {p1} not present at {p2} while needed {p3}.
  public const string itgenshy010 = "itgenshy010"; // Skipping because already scantily activated.
  public const string itgenshy011 = "itgenshy011"; // Local for ignore update check: '{p1}'.
  public const string itgenshy012 = "itgenshy012"; // Remote: '{p1}' {p2} {p3} {p4}.
  public const string itgenshy013 = "itgenshy013"; // Setting instance identifier to '{p1}' because both local and remote have that.
  /// <summary>
  /// This code adds the shared value as {p2}. itgenshy013 omits it.
  /// </summary>
  public const string itgenshy014 = "itgenshy014"; // Setting instance identifier to '{p1}' because both local and remote have '{p2}'.
  public const string itgenshy015 = "itgenshy015"; // Local length {p1}.
  public const string itgenshy016 = "itgenshy016"; // Skipping because abscence causes an unnecessary error.
  public const string itgenshy017 = "itgenshy017"; // Remote length {p1}.
  public const string itgenshy018 = "itgenshy018"; // Redownloading version '{p1}' despite revision locally the same by user condition {p2}.
  /// <summary>
  /// This code and itgenshy020 are single-word outcome texts with no placeholder.
  /// </summary>
  public const string itgenshy019 = "itgenshy019"; // Complete.
  public const string itgenshy020 = "itgenshy020"; // Failed.
  public const string itgensur001 = "itgensur001"; // Doing legacy automatic check updates.
  /// <summary>
  /// This code and itgented002 are the two outcomes for one exception; 002 adds the reason.
  /// </summary>
  public const string itgented001 = "itgented001"; // Not raising exception '{p1}'.
  public const string itgented002 = "itgented002"; // Raising exception '{p1}' because '{p2}'.
  /// <summary>
  /// The ten block traces remote branches, clicks, value setting and process launches.
  /// </summary>
  public const string itgenten001 = "itgenten001"; // Terminating remote branch '{p1}'.
  public const string itgenten002 = "itgenten002"; // Terminating configuration {p1}.
  public const string itgenten003 = "itgenten003"; // Terminated remote branch '{p1}' successfully.
  public const string itgenten004 = "itgenten004"; // Clicked '{p1}' successfully.
  public const string itgenten005 = "itgenten005"; // Setting value '{p1}' successfully.
  public const string itgenten006 = "itgenten006"; // Clicking link '{p1}'.
  public const string itgenten007 = "itgenten007"; // Closing branch '{p1}'.
  public const string itgenten008 = "itgenten008"; // Closed branch '{p1}' successfully.
  public const string itgenten009 = "itgenten009"; // Setting value '{p1}'.
  public const string itgenten010 = "itgenten010"; // Setting empty value successfully.
  public const string itgenten011 = "itgenten011"; // Setting value '{p1}' successfully.
  public const string itgenten012 = "itgenten012"; // Launching process '{p1}' with parameters '{p2}'.
  public const string itgenten013 = "itgenten013"; // Running as '{p1}'.
  public const string itgenten014 = "itgenten014"; // Skip on first launch.
  public const string itgenten015 = "itgenten015"; // Executed process '{p1}' successfully.
  public const string itgenten016 = "itgenten016"; // Clicking link '{p1}' successfully.
  public const string itgenten017 = "itgenten017"; // Waiting for frame '{p1}'.
  public const string itgenten018 = "itgenten018"; // Searching for button '{p1}'.
  public const string itgenten019 = "itgenten019"; // Checking not existing secret for '{p1}'.
  public const string itgenten020 = "itgenten020"; // Checked not existing secret for '{p1}' successfully.
  /// <summary>
  /// {p2} directly follows the closing quote, so the caller's value supplies any separator.
  /// </summary>
  public const string itgenthr001 = "itgenthr001"; // Recovering from error while cleaning up in directory '{p1}'{p2}.
  public const string itgenthr002 = "itgenthr002"; // Run uninstall program failed error '{p1}'{p2}.
  public const string itgenthr021 = "itgenthr021"; // Cleaning up in directory '{p1}'.
  /// <summary>
  /// The tmm block runs from 001 to 079 and then 082.
  /// </summary>
  public const string itgentmm001 = "itgentmm001"; // Retrieving from SharePoint '{p1}' files into '{p2}'.
  public const string itgentmm002 = "itgentmm002"; // Skipping root wide need for clearing checkout for initial revision.
  public const string itgentmm003 = "itgentmm003"; // Clearing checkout rights for all users on list '{p1}'.
  public const string itgentmm004 = "itgentmm004"; // Evaluating statuses '{p1}'.
  public const string itgentmm005 = "itgentmm005"; // Purging from database '{p1}'.
  public const string itgentmm006 = "itgentmm006"; // Clearing checkout for user '{p1}'.
  public const string itgentmm007 = "itgentmm007"; // Ignored environment set setting (effective) silence '{p1}'.
  public const string itgentmm008 = "itgentmm008"; // Generating automated message for vendor '{p1}' and order number '{p2}'.
  /// <summary>
  /// This text has one placeholder, the identifier value.
  /// </summary>
  public const string itgentmm009 = "itgentmm009"; // Set instance identifier to '{p1}'.
  public const string itgentmm010 = "itgentmm010"; // Updating for '{p1}' searching '{p2}' version '{p3}'...
  public const string itgentmm011 = "itgentmm011"; // Updated for '{p1}' searching '{p2}' version '{p3}'.
  public const string itgentmm012 = "itgentmm012"; // Comparing dates to determine whether optimization of install rec software is needed.
  public const string itgentmm013 = "itgentmm013"; // My date for be optimized: '{p1}'.
  public const string itgentmm014 = "itgentmm014"; // Did not create '{p1}' because user environment reserved for VS.
  public const string itgentmm015 = "itgentmm015"; // Did not create '{p1}' because in system context.
  public const string itgentmm016 = "itgentmm016"; // Creating '{p1}'.
  public const string itgentmm017 = "itgentmm017"; // Created '{p1}' bat in temp folder '{p2}' to optimize.
  public const string itgentmm018 = "itgentmm018"; // End of '{p1}' to be optimized.
  /// <summary>
  /// Four placeholders; {p3} is the limit in days and {p4} is the actual age in days.
  /// </summary>
  public const string itgentmm019 = "itgentmm019"; // '{p1}' was created at '{p2}' which is more than {p3} days ({p4} days).
  public const string itgentmm020 = "itgentmm020"; // Remaining time in queue of '{p1}'.
  public const string itgentmm021 = "itgentmm021"; // Not downloading script for '{p1}' since my version '{p2}' is the latest available version.
  public const string itgentmm022 = "itgentmm022"; // Message type '{p1}': {p2}.
  /// <summary>
  /// This code and itgentmm024 contain a doubled apostrophe in "Didn''t". The template text keeps
  /// it as written.
  /// </summary>
  public const string itgentmm023 = "itgentmm023"; // Didn''t need to match IIS authenticated username '{p1}' with '{p2}'.
  public const string itgentmm024 = "itgentmm024"; // Didn''t need to match IIS authenticated username '{p1}' with '{p2}': originally '{p3}'.
  /// <summary>
  /// Three placeholders: the name used, the name discarded and the certificate subject.
  /// </summary>
  public const string itgentmm025 = "itgentmm025"; // Impersonating IIS authenticated username '{p1}' discarding '{p2}' based on certificate with subject '{p3}'.
  public const string itgentmm026 = "itgentmm026"; // No metadata received from service '{p1}'.
  public const string itgentmm027 = "itgentmm027"; // Waiting until target '{p1}' is deleted after closing and check every {p2} seconds.
  /// <summary>
  /// Four placeholders: subject, issuing CA, serial and hash.
  /// </summary>
  public const string itgentmm028 = "itgentmm028"; // Client with subject '{p1}', issued by CA '{p2}', serial '{p3}', hash '{p4}' is valid.
  public const string itgentmm029 = "itgentmm029"; // Configuration '{p1}' contained marker '{p2}'.
  public const string itgentmm030 = "itgentmm030"; // Secure application access security certificate validation error: {p1}.
  public const string itgentmm031 = "itgentmm031"; // Unable to push PDF document automatically to printer, because '{p1}' exception encountered: '{p2}'.
  public const string itgentmm032 = "itgentmm032"; // Login credentials integration mode not specified.
  public const string itgentmm033 = "itgentmm033"; // No administrator rights, hence no logon user as administrator.
  public const string itgentmm034 = "itgentmm034"; // Cleared temporary directory '{p1}' using pattern '{p2}'.
  public const string itgentmm035 = "itgentmm035"; // Added {p1}
  /// <summary>
  /// Four placeholders. itgentmm040 is the reverse direction with the same order of enumeration
  /// value and revision.
  /// </summary>
  public const string itgentmm036 = "itgentmm036"; // Setting constructor from value '{p1}' string value to enumeration '{p2}' for enumeration value '{p3}' with JSON specification revision '{p4}'.
  /// <summary>
  /// This is logged when the fallback is used because 'FromValue' returned no value.
  /// </summary>
  public const string itgentmm037 = "itgentmm037"; // Setting constructor from value '{p1}' to enumeration '{p2}' for enumeration value '{p3}' using fallback method because the 'FromValue' method did not return a value.
  public const string itgentmm038 = "itgentmm038"; // No IIS authenticated credentials received through NTLM or SPNEGO.
  public const string itgentmm039 = "itgentmm039"; // {p1}
  public const string itgentmm040 = "itgentmm040"; // Setting constructor from enumeration '{p1}' to string value '{p2}' for enumeration value '{p3}' with JSON specification revision '{p4}'.
  public const string itgentmm041 = "itgentmm041"; // Decisive knowledge base article number '{p1}'.
  public const string itgentmm042 = "itgentmm042"; // Decisive for title '{p1}'.
  public const string itgentmm043 = "itgentmm043"; // Not admin user.
  public const string itgentmm044 = "itgentmm044"; // Boost start: internal '{p1}' changed to external '{p2}' URL.
  public const string itgentmm045 = "itgentmm045"; // Git port software requested file '{p1}'.
  public const string itgentmm046 = "itgentmm046"; // About to copy {p1} and all its folders and subfolders to '{p2}'.
  public const string itgentmm047 = "itgentmm047"; // JavaScript press '{p1}' indexOf '{p2}'.
  public const string itgentmm048 = "itgentmm048"; // Git port software requested root path '{p1}'.
  public const string itgentmm049 = "itgentmm049"; // Default credentials are in effect.
  public const string itgentmm050 = "itgentmm050"; // Apparent user name '{p1}'.
  public const string itgentmm051 = "itgentmm051"; // Using configured process designation '{p1}' in context ('{p2}').
  public const string itgentmm052 = "itgentmm052"; // Processing as {p1}.
  public const string itgentmm053 = "itgentmm053"; // Not present in local and not longer present on web site.
  public const string itgentmm054 = "itgentmm054"; // On web site {p1} match was found at position {p2}.
  public const string itgentmm055 = "itgentmm055"; // Anonymous object '{p1}' with value '{p2}' and preprocess option '{p3}'.
  public const string itgentmm056 = "itgentmm056"; // Did not come across any file.
  public const string itgentmm057 = "itgentmm057"; // Did not come across any file: '{p1}'.
  public const string itgentmm058 = "itgentmm058"; // Did not come across any file: '{p1}' which are not compatible with '{p2}'.
  public const string itgentmm059 = "itgentmm059"; // Easy instance according to host name '{p1}' is '{p2}'.
  public const string itgentmm060 = "itgentmm060"; // Deployed entry with name '{p1}' was not installed: skip.
  public const string itgentmm061 = "itgentmm061"; // Processing column '{p1}' with value '{p2}'.
  public const string itgentmm062 = "itgentmm062"; // Processed column '{p1}' with value '{p2}'.
  public const string itgentmm063 = "itgentmm063"; // URL '{p1}' file name '{p2}'.
  public const string itgentmm064 = "itgentmm064"; // Json file '{p1}' contains {p2}.
  public const string itgentmm065 = "itgentmm065"; // Save to database using list '{p1}' of '{p2}' total version '{p3}'.
  public const string itgentmm066 = "itgentmm066"; // Referencing table '{p1}' with key value '{p2}'.
  public const string itgentmm067 = "itgentmm067"; // Column with '{p1}' name '{p2}' configured as data type '{p3}'.
  public const string itgentmm068 = "itgentmm068"; // Va with prefixed '{p1}' and suffixed '{p2}'.
  public const string itgentmm069 = "itgentmm069"; // Family file found at '{p1}'.
  public const string itgentmm070 = "itgentmm070"; // Not from '{p1}' but from '{p2}'.
  public const string itgentmm071 = "itgentmm071"; // Called directly.
  public const string itgentmm072 = "itgentmm072"; // Called interactively.
  public const string itgentmm073 = "itgentmm073"; // Boost start started {p1}.
  public const string itgentmm074 = "itgentmm074"; // Successfully sent email to '{p1}'.
  public const string itgentmm075 = "itgentmm075"; // Guid '{p1}' valid: not regenerating.
  public const string itgentmm076 = "itgentmm076"; // Guid '{p1}' not valid: regenerating.
  public const string itgentmm077 = "itgentmm077"; // Not clicked '{p1}'.
  public const string itgentmm078 = "itgentmm078"; // Not clicked '{p1}': '{p2}'.
  public const string itgentmm079 = "itgentmm079"; // Clicked '{p1}'.
  /// <summary>
  /// The tmm sequence jumps from 079 to 082; codes are matched by value only.
  /// </summary>
  public const string itgentmm082 = "itgentmm082"; // Deleted old log file '{p1}'.
  /// <summary>
  /// This is the hre counterpart of itgenrll025 with the same five placeholders.
  /// </summary>
  public const string itgenhre001 = "itgenhre001"; // Received chunk of submitted file '{p1}' chunk nr {p2} of {p3}, length {p4}, position {p5}.
  public const string itgentre001 = "itgentre001"; // Setting up trace principal to use directory '{p1}' for target process '{p2}'.
  /// <summary>
  /// The tte block covers client authentication, TLS checks and license settings.
  /// </summary>
  public const string itgentte001 = "itgentte001"; // Copied content type '{p1}' source '{p2}' target '{p3}'.
  public const string itgentte002 = "itgentte002"; // Testing client authentication against received certificate.
  public const string itgentte003 = "itgentte003"; // Client access granted.
  /// <summary>
  /// The password value is passed as {p1} and ends up in the message text.
  /// </summary>
  public const string itgentte004 = "itgentte004"; // Password '{p1}'.
  public const string itgentte005 = "itgentte005"; // Unable to determine identity for client certificate with subject '{p1}', issued by CA '{p2}', serial '{p3}', hash '{p4}'.
  /// <summary>
  /// Five placeholders; {p5} is the reason for denial.
  /// </summary>
  public const string itgentte006 = "itgentte006"; // Client access denied for certificate with subject '{p1}', issued by CA '{p2}', serial '{p3}', hash '{p4}': reason '{p5}'.
  public const string itgentte007 = "itgentte007"; // Client service account anonymous access '{p1}': '{p2}'.
  public const string itgentte008 = "itgentte008"; // Client service account IIS Authorized impersonation access '{p1}': '{p2}'.
  public const string itgentte009 = "itgentte009"; // Normal client access '{p1}': '{p2}'.
  public const string itgentte010 = "itgentte010"; // Logon name: {p1}.
  public const string itgentte011 = "itgentte011"; // Make sure that DraritixGateway is stopped.
  public const string itgentte012 = "itgentte012"; // Unable to obtain lock due to lock file above cooling around {p1} seconds with age {p2} seconds: skipping test.
  public const string itgentte013 = "itgentte013"; // Skipping second trace: lock down.
  /// <summary>
  /// Five placeholders: expected code and reason, received code and reason, then the request.
  /// </summary>
  public const string itgentte014 = "itgentte014"; // Expecting HTTP code '{p1}' '{p2}' received '{p3}' '{p4}' for request {p5}.
  public const string itgentte015 = "itgentte015"; // Length of content '{p1}' is {p2}.
  /// <summary>
  /// {p1} is a number of seconds and {p2} an age in seconds; the test is skipped when the lock
  /// cannot be obtained.
  /// </summary>
  public const string itgentte016 = "itgentte016"; // Length of file '{p1}' is {p2}.
  public const string itgentte017 = "itgentte017"; // Connection string: '{p1}'.
  public const string itgentte018 = "itgentte018"; // Missing HTTP header field '{p1}' received value '{p2}'.
  /// <summary>
  /// The access token is passed as {p2} and ends up in the message text.
  /// </summary>
  public const string itgentte019 = "itgentte019"; // Got request after logging in as '{p1}' with access token '{p2}'.
  /// <summary>
  /// The text starts with "200;" as fixed content. itgentte022 has the same shape.
  /// </summary>
  public const string itgentte020 = "itgentte020"; // 200;One connection string row.
  public const string itgentte021 = "itgentte021"; // Saved refresh token '{p1}' successfully.
  public const string itgentte022 = "itgentte022"; // 200;One user settings row.
  public const string itgentte023 = "itgentte023"; // CMY License settings: no result returned: {p1} result.
  public const string itgentte024 = "itgentte024"; // CMY License settings result: {p1}.
  public const string itgentte025 = "itgentte025"; // No valid settings set check not an admin: {p1}.
  public const string itgentte026 = "itgentte026"; // Checking TLS 1.2 enforcement.
  public const string itgentte027 = "itgentte027"; // Skipping TLS 1.2 enforcement.
  public const string itgentte028 = "itgentte028"; // Skipping TLS 1.3 enforcement due to source environment option.
  public const string itgentte029 = "itgentte029"; // Checking TLS 1.2/1.3 enforcement.
  /// <summary>
  /// This code and itgentte033, itgentte034 and itgentte035 pair each TLS outcome with whether it
  /// was expected.
  /// </summary>
  public const string itgentte030 = "itgentte030"; // TLS 1.2 not supported (expected).
  public const string itgentte031 = "itgentte031"; // Non-TLS 1.2 disallowed http code '{p1}' reason '{p2}' response '{p3}'.
  public const string itgentte032 = "itgentte032"; // Other '{p1}'.
  public const string itgentte033 = "itgentte033"; // TLS 1.2 supported (not expected).
  public const string itgentte034 = "itgentte034"; // TLS 1.3 supported (expected).
  public const string itgentte035 = "itgentte035"; // TLS 1.3 not supported on server because needed for certificate trust chain check.
  public const string itgentte036 = "itgentte036"; // Unable to verify TLS certificate.
  public const string itgentte037 = "itgentte037"; // Client access denied due to no service account anonymous access or IIS impersonation, reason '{p1}' received '{p2}'.
  public const string itgentte038 = "itgentte038"; // Calling recognized service password '{p1}'.
  public const string itgentte039 = "itgentte039"; // Recognized service password '{p1}' and new password is '{p2}'.
  public const string itgentte040 = "itgentte040"; // No rows in license settings table.
  public const string itgentte041 = "itgentte041"; // Unrecognized request and no anonymous/IIS impersonation allowed and no valid username/password.
  /// <summary>
  /// Five placeholders; {p5} is a bit index and {p3}..{p4} is a range.
  /// </summary>
  public const string itgenuhs001 = "itgenuhs001"; // {p1} non specified segment(s) of length {p2} reserved for AV {p3}..{p4} starting at bit index {p5}.
  /// <summary>
  /// She uhs block has 27 codes covering columns, JSON reads, purge and retries.
  /// </summary>
  public const string itgenuhs002 = "itgenuhs002"; // Expr '{p1}'.
  public const string itgenuhs003 = "itgenuhs003"; // Intercepted duplicate column name '{p1}'.
  public const string itgenuhs004 = "itgenuhs004"; // Suffix '{p1}' for data type '{p2}' differs from type '{p3}' drive '{p4}'.
  public const string itgenuhs005 = "itgenuhs005"; // Json array '{p1}' with format '{p2}' num columns {p3} num frames {p4} disk size {p5}.
  public const string itgenuhs006 = "itgenuhs006"; // Newly allocated edge list {p1}.
  public const string itgenuhs007 = "itgenuhs007"; // Renamed '{p1}' type TEXT into TEXT8.
  public const string itgenuhs008 = "itgenuhs008"; // Searching {p1} goodness.
  public const string itgenuhs009 = "itgenuhs009"; // Parsing text '{p1}'.
  public const string itgenuhs010 = "itgenuhs010"; // For '{p1}' selecting the string '{p2}' characters.
  public const string itgenuhs011 = "itgenuhs011"; // Setting master key override to '{p1}'.
  public const string itgenuhs012 = "itgenuhs012"; // Setting password of '{p1}'.
  public const string itgenuhs013 = "itgenuhs013"; // Applying compression, search results differ.
  public const string itgenuhs014 = "itgenuhs014"; // Assembling with key '{p1}'.
  public const string itgenuhs015 = "itgenuhs015"; // Setting datasheet property extension loaded by effective overriding {p1}.
  public const string itgenuhs016 = "itgenuhs016"; // Read json sentence '{p1}'.
  public const string itgenuhs017 = "itgenuhs017"; // Array read complete.
  public const string itgenuhs018 = "itgenuhs018"; // Array read aborted full column retrieval.
  public const string itgenuhs019 = "itgenuhs019"; // Loading complete json {p1}.
  public const string itgenuhs020 = "itgenuhs020"; // Setting Enums language to '{p1}'.
  /// <summary>
  /// {p1} is the mask and {p2} is the index where the bit is set.
  /// </summary>
  public const string itgenuhs021 = "itgenuhs021"; // Storing TRUE bit for qty mask {p1} at index {p2}.
  public const string itgenuhs022 = "itgenuhs022"; // Synchronizing occupied data with tag key '{p1}' with data-freshness US-ASCII tag '{p2}'.
  public const string itgenuhs023 = "itgenuhs023"; // Checking goodness of dataset {p1} length {p2}.
  public const string itgenuhs024 = "itgenuhs024"; // Starting purge thread/task.
  public const string itgenuhs025 = "itgenuhs025"; // Did not delete file '{p1}' due to in directory '{p2}' which is excluded.
  public const string itgenuhs026 = "itgenuhs026"; // Retrying file '{p1}' repeat {p2}...
  public const string itgenuhs027 = "itgenuhs027"; // Closing file '{p1}'.
  public const string itgenwst001 = "itgenwst001"; // Getting credentials.
  /// <summary>
  /// cid={p1} is written without quotes.
  /// </summary>
  public const string itgenwst002 = "itgenwst002"; // Connecting as user cid={p1}.
  public const string itgenwst003 = "itgenwst003"; // Connecting user cid={p1} to '{p2}'.
  public const string itgenwst004 = "itgenwst004"; // database {p1} zero-config is '{p2}'.
  public const string itgenwst005 = "itgenwst005"; // Getting credentials for {p1}.
  public const string itgenwst006 = "itgenwst006"; // Database url {p1}.
  public const string itgenwst007 = "itgenwst007"; // Exception for connection string '{p1}': {p2}.
  public const string itgenwst008 = "itgenwst008"; // Exception for username '{p1}' URI '{p2}': '{p3}'.
  public const string itgenpqy001 = "itgenpqy001"; // Stale decrypted conversion due to replacing mutation mask '{p1}' with '{p2}'.
  /// <summary>
  /// The pqy block has two codes. This one has four placeholders, with the failure reason last.
  /// </summary>
  public const string itgenpqy002 = "itgenpqy002"; // Unable to delete database properties file '{p1}' matching path '{p2}' relative from '{p3}', because: {p4}.
  /// <summary>
  /// Texts that start with [V] carry that prefix as fixed text.
  /// </summary>
  public const string itgenshp015 = "itgenshp015"; // [V] ODATA from MT format {p1}.
  public const string itgenshp016 = "itgenshp016"; // [V] ODATA last successful {p1}.
  public const string itgeneli450 = "itgeneli450"; // [V] Checked UI invocation for system protected software '{p1}'.
  public const string itgenwed513 = "itgenwed513"; // [V] You are currently running version '{p1}'.

  /// <summary>
  /// The wtl block has one code here.
  /// </summary>
  public const string itgenwtl001 = "itgenwtl001"; // Requested existing directory '{p1}'.

  // Web access.
  public const string itgenwea001 = "itgenwea001"; // Received response: encoding '{p1}' media type '{p2}' for gzip blocking '{p3}', html blocking '{p4}'.
  /// <summary>
  /// Per the template text, a gzip response alone does not decide access denial and a further check
  /// follows.
  /// </summary>
  public const string itgenwea002 = "itgenwea002"; // Gzip is not a definite access denial reason: further check required.
  public const string itgenwea003 = "itgenwea003"; // Response is not HTML media type '{p1}'.
  public const string itgenwea004 = "itgenwea004"; // HTML with no known blocking content detected.
  public const string itgenwea005 = "itgenwea005"; // Connecting to '{p1}'...
  /// <summary>
  /// The wea block traces one response check from connect, through gzip and HTML blocking, to
  /// streaming copy.
  /// </summary>
  public const string itgenwea006 = "itgenwea006"; // Did not ask for encoding.
  public const string itgenwea007 = "itgenwea007"; // Received blocking content in HTML.
  public const string itgenwea008 = "itgenwea008"; // Gzip check skipped: no body and header needed.
  public const string itgenwea009 = "itgenwea009"; // Un-Gzipping result from '{p1}'.
  /// <summary>
  /// This code and itgenwea011 mark the start and end of the copy and take one unquoted value each.
  /// </summary>
  public const string itgenwea010 = "itgenwea010"; // Received response streaming copy start {p1}.
  public const string itgenwea011 = "itgenwea011"; // Received response streaming copy end {p1}.

  /// <summary>
  /// The bsc block covers scripting, version info and cache saving.
  /// </summary>
  public const string itgenbsc001 = "itgenbsc001"; // File '{p1}' is not a valid jScript file with extension 'js'.
  public const string itgenbsc002 = "itgenbsc002"; // Active Scripting COM DLL '{p1}' was found in both '{p2}' and '{p3}'.
  public const string itgenbsc003 = "itgenbsc003"; // Please run '{p1}' to register this COM DLL.
  public const string itgenbsc004 = "itgenbsc004"; // Register altered COM DLL
  public const string itgenbsc005 = "itgenbsc005"; // Registered.
  /// <summary>
  /// Three placeholders; two inputs that map to the same file name in {p3}.
  /// </summary>
  public const string itgenbsc006 = "itgenbsc006"; // C# provider and type '{p1}' and '{p2}' both lead to file name '{p3}'.
  public const string itgenbsc007 = "itgenbsc007"; // Waiting '{p1}' seconds before repeating to retrieve file version info.
  public const string itgenbsc008 = "itgenbsc008"; // Reading portable executable from file '{p1}'.
  public const string itgenbsc009 = "itgenbsc009"; // Unable to determine version from file name and/or version info of '{p1}' because: {p2}.
  public const string itgenbsc010 = "itgenbsc010"; // Writing to '{p1}': open.
  /// <summary>
  /// The closing quote follows {p2}, so both values appear inside one pair of quotes.
  /// </summary>
  public const string itgenbsc011 = "itgenbsc011"; // Unable to save LRU cache '{p1}: {p2}'.
  /// <summary>
  /// Three placeholders; {p3} is a size and is written without quotes.
  /// </summary>
  public const string itgenbsc012 = "itgenbsc012"; // Saved to file '{p1}' cache '{p2}' with size {p3}.
  public const string itgenbsc013 = "itgenbsc013"; // Writing to '{p1}': completed writing.
}
