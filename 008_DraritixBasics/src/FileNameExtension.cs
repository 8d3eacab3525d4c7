namespace Draritix.Basics;

/// <summary>
///     Definition of file name extensions (previously known as "suffixes").
/// </summary>
public static class FileNameExtension
{
	/// <summary>
	///     Database script.
	/// </summary>
	public const string Sql = "sql";

	/// <summary>
	///     Actually a DLL.
	/// </summary>
	public const string Assembly = "dll";

	/// <summary>
	///     Executable program.
	/// </summary>
	public const string Executable = "exe";

	/// <summary>
	///     Zip file.
	/// </summary>
	public const string Zip = "zip";

	/// <summary>
	///     Database descriptor.
	/// </summary>
	public const string FoxproDbt = "dbt";

	/// <summary>
	///     Memo field.
	/// </summary>
	public const string FoxproFpt = "fpt";

	/// <summary>
	///     Image in PNG format.
	/// </summary>
	public const string ImagePng = "png";

	/// <summary>
	///     Session dump.
	/// </summary>
	public const string Dump = "dmp";

	/// <summary>
	///     Control file, e.g. XSLT.
	/// </summary>
	public const string Control = "ctl";

	/// <summary>
	///     Log file.
	/// </summary>
	public const string Log = "log";

	/// <summary>
	///     Browser readable file.
	/// </summary>
	public const string Html = "html";
    
    /// <summary>
    ///     Browser readable file, a short version.
    /// </summary>
    public const string HtmlShort = "htm";

    /// <summary>
    /// Generic text.
    /// </summary>
    public const string Text = "txt";
    
    /// <summary>
    /// Generic data.
    /// </summary>
    public const string Data = "dat";
    
    /// <summary>
    /// JavaScript source.
    /// </summary>
    public const string JavaScript = "js";

    /// <summary>
    /// Cascading Style Sheet.
    /// </summary>
    public const string Css = "css";

    /// <summary>
    ///     Normal XML file.
    /// </summary>
    public const string Xml = "xml";
    
    /// <summary>
    ///     Oracle SQL trigger definition file.
    /// </summary>
    public const string SqlTrigger = "trg";

	/// <summary>
	///     Oracle SQL procedure definition file.
	/// </summary>
	public const string SqlProcedure = "prc";

	/// <summary>
	///     Oracle SQL function definition file.
	/// </summary>
	public const string SqlFunction = "fnc";

	/// <summary>
	///     Oracle SQL package body definition file.
	/// </summary>
	public const string SqlPackageBody1 = "bod";

	/// <summary>
	///     Oracle SQL package body definition file.
	/// </summary>
	public const string SqlPackageBody2 = "pkb";

	/// <summary>
	///     Oracle SQL package specification definition file.
	/// </summary>
	public const string SqlPackageSpecification1 = "spc";

	/// <summary>
	///     Oracle SQL package specification definition file.
	/// </summary>
	public const string SqlPackageSpecification2 = "pks";
    
    /// <summary>
    ///     PostgreSQL script file.
    /// </summary>
    public const string Psql = "psql";
    
    /// <summary>
    /// Microsoft Word Document.
    /// </summary>
    public const string WordDocx = "docx";
    
    /// <summary>
    /// Adobe Portable Document Format.
    /// </summary>
    public const string AdobePdf = "pdf";
    
    /// <summary>
    /// Microsoft XPS File.
    /// </summary>
    public const string MicrosoftXps = "xps";
    
    /// <summary>
    /// Rich Text Format.
    /// </summary>
    public const string Rtf = "rtf";
    
    /// <summary>
    /// Text.
    /// </summary>
    public const string Tbx = "tbx";
}
