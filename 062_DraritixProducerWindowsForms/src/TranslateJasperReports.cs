/*
 * Finds literal texts in JasperReports .jrxml files under a source folder, matches them with
 * translations stored in the database, and writes copies of the reports in which chosen texts
 * become $R{key} resource references. SearchDeduplicatedTranslations lists the files into _files
 * and parses each report. It groups the contents of staticText/text and
 * textField/textFieldExpression elements into Translations, keyed by the text without surrounding
 * quotes. It then loads the database translations for the selected application and language and
 * proposes matching keys. The caller may adjust IsIncluded and ReplacementKey on the returned
 * entries; AddTranslationsToDatabase stores new keys and ReplaceTranslations rewrites each file
 * into TargetFolder. SearchDeduplicatedTranslations must run first, because GetFilesCount and
 * ReplaceTranslations work on the _files it sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Translates JasperReports documents into several languages by searching and matching current translations.
	/// </summary>
	public class TranslateJasperReports
	{
		#region Constants

		private const string XmlNsName = "http://www.w3.org/2001/XMLSchema-instance";
		/// <summary>
		/// Report elements are in this namespace, so the XPath expressions below need the "jr"
		/// prefix that each method binds to this URL in an XmlNamespaceManager; an unprefixed path
		/// would match no element.
		/// </summary>
		private const string JasperReportsNamespaceUrl = "http://jasperreports.sourceforge.net/jasperreports";
		private const string TextElementName = "text";
		private const string StaticTextElementName = "staticText";
		private const string TextFieldElementName = "textField";
		private const string TextFieldExpressionElementName = "textFieldExpression";
		/// <summary>
		/// Relative paths, evaluated from a textField or staticText container node, that select the
		/// child elements to rewrite during replacement.
		/// </summary>
		private const string XPathJasperReportTextFieldXmlNode = "jr:textField";
		private const string XPathJasperReportTextXmlNode = "jr:text";
		/// <summary>
		/// Absolute paths used in two passes: the search pass selects the text-bearing elements
		/// themselves, while the replacement pass selects their containers, because a static text
		/// is replaced by rebuilding its whole staticText element.
		/// </summary>
		private const string XPathJasperReportStaticText = "/jr:jasperReport//jr:staticText";
		private const string XPathJasperReportText = "/jr:jasperReport//jr:staticText/jr:text";
		private const string XPathJasperReportTextField = "/jr:jasperReport//jr:textField";
		private const string XPathJasperReportTextFieldExpression = "/jr:jasperReport//jr:textField/jr:textFieldExpression";
		private const string ExtensionFile = ".jrxml";
		/// <summary>
		/// Matches a JasperReports reference such as $F{amount}, $P{title} or $R{invoice_title}: a
		/// dollar sign, one of F, V, P, X or R, then braces holding no opening brace.
		/// IsTranslatableTextSegment rejects a text containing such a reference anywhere, so "Total
		/// " + $V{sum} is never offered for translation.
		/// </summary>
		private const string ResourceVariableRegex = "\\$[FVPXR]{[^{]*}";

		#endregion

		#region Fields

		/// <summary>
		/// Supplies apn_code and lge_code both for the database lookup and for the rows
		/// AddTranslationsToDatabase inserts.
		/// </summary>
		private FenladexAlePicklistREntity _selectedLanguageRecord;
		/// <summary>
		/// Built once in the constructor and shared by the search and replacement passes, so both
		/// judge translatability by the same pattern.
		/// </summary>
		private Regex _staticTextRegex;
		/// <summary>
		/// Set by SearchDeduplicatedTranslations and read later by GetFilesCount and
		/// ReplaceTranslations, which therefore work on the same file set as the search.
		/// </summary>
		private FileInfo[] _files;
		/// <summary>
		/// Total for all files in one ReplaceTranslations call; reset to zero after the result
		/// message is shown.
		/// </summary>
		private int _numberOfReplacements;
		/// <summary>
		/// Count for the file being rewritten; reset at the start of each file and added to the
		/// total only after that file is saved.
		/// </summary>
		private int _numberOfReplacementsInFile;

		#endregion

		#region Constructors

		/// <summary>
		/// Represents the translation component for Jasper Reports. 
		/// </summary> 
		/// <param name="owner"></param>
		/// <param name="executionOptions">Execution options for this operation.</param>
		public TranslateJasperReports(GlobalState owner, ExecutionOptions executionOptions, string sourcePath, string targetPath, FenladexAlePicklistREntity applicationLanguageEntity)
		{
			// All validation happens before any field is set. The catch adds the paths to the
			// exception's Data and rethrows with throw, keeping the original stack trace.
			try
			{
				if (String.IsNullOrEmpty(sourcePath))
					throw new ValidationException(owner, executionOptions, "itgentjs004", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_please_provide_direcory_for_extension_par1,
						ExtensionFile));

				// This runs before the language check below, so it is called even when
				// construction then fails for a missing language.
				FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, targetPath);

				if (applicationLanguageEntity == null)
				{
					throw new ValidationException(
						owner
						, executionOptions
						, "itgentjs011"
						, DataContext.Current.Translations.fenladex_required_specify_application_language
						, DataContext.Current.Translations.fenladex_please_provide_value
					);
				}

				SourceFolder = sourcePath;
				TargetFolder = targetPath;

				_selectedLanguageRecord = applicationLanguageEntity;

				// CultureInvariant keeps the matching of the letter class independent of the
				// current culture.
				_staticTextRegex = new Regex(ResourceVariableRegex, RegexOptions.CultureInvariant);

				// Starts empty; SearchTranslations fills it, and ReplaceTranslations may later
				// swap in the caller's edited dictionary.
				Translations = new Dictionary<string, JasperReportTranslation>();
			}
			catch (Exception e)
			{
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-path-source", sourcePath);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-path-target", targetPath);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-files-count", _files?.Length);
				throw;
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// List with translations by text.
		/// </summary>
		public Dictionary<string, JasperReportTranslation> Translations { get; private set; }

		/// <summary>
		/// List with possible translations of current language and application.
		/// </summary>
		public Dictionary<string, string> CurrentApplicationLanguageTranslations { get; private set; }

		/// <summary>
		/// Source folder that will be scanned for files with extension see <see cref="ExtensionFile"/>.
		/// </summary>
		public string SourceFolder { get; private set; }

		/// <summary>
		/// Folder where the changed JasperReports file will be placed for further inspection.
		/// </summary>
		public string TargetFolder { get; private set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the number of files from the source folder that will be analysed for translatable texts.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <returns></returns>
		/// <exception cref="DraritixSystemException"></exception>
		public int GetFilesCount(GlobalState owner, ExecutionOptions executionOptions)
		{
			// _files stays null until SearchDeduplicatedTranslations has listed the source folder,
			// so calling this earlier throws instead of returning zero.
			if (_files != null)
			{
				return _files.Count();
			}
			throw new DraritixSystemException(owner, executionOptions, "itgentjs009", "Cannot retrieve the number of JasperReports that should be analyzed for translatable text segments.");
		}

		/// <summary>
		/// Searches for unique translatable text segments within the selected directory or file and store its translations.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		public Dictionary<string, JasperReportTranslation> SearchDeduplicatedTranslations(GlobalState owner, ExecutionOptions executionOptions)
		{
			// The steps must run in this order: files are listed before they are parsed, and
			// Translations and CurrentApplicationLanguageTranslations must both be filled before
			// AddTranslationReplacements can compare them.
			try
			{
				DraritixTrace.WriteLine(
					owner
					, executionOptions
					, $"Searching for unique, translatable text segments in the directory {SourceFolder}."
					, "itgentjs020"
					, loggingLevel: LoggingLevel.Info
				);

				string searchPattern = $"*{ExtensionFile}";
				// Searches subfolders too; the array is kept in _files so the replacement pass
				// later rewrites exactly these files.
				_files = GetFilesFromDirectory(owner, executionOptions, SourceFolder, searchPattern);

				DraritixTrace.WriteLine(
					owner
					, executionOptions
					, $"There are {_files.Length:N0} files that match the search pattern '{searchPattern}' in the folder."
					, "itgentjs021"
					, quantity: _files.Length
					, loggingLevel: LoggingLevel.Info
				);

				// Throws ValidationException when no .jrxml file was found, which ends the search
				// here.
				SearchTranslations(owner, executionOptions, _files);

				// Loads resource-key-to-text pairs for the selected application and the base
				// applications in its chain.
				CurrentApplicationLanguageTranslations = GetTranslationsFromDatabase(owner, executionOptions, _selectedLanguageRecord.apn_code, _selectedLanguageRecord.lge_code);

				// Exceptions inside this call go to ApplicationErrorHelper instead of being
				// thrown, so the dictionary is still returned even if no database match could be
				// proposed.
				AddTranslationReplacements(owner, executionOptions, Translations);

				// Returns the live dictionary, so edits the caller makes to its entries are seen
				// by AddTranslationsToDatabase and ReplaceTranslations.
				return Translations;
			}
			catch (Exception e)
			{
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-path-source", SourceFolder);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-path-target", TargetFolder);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-files-count", _files?.Length);
				throw;
			}
		}

		/// <summary>
		/// Replaces translatable text segments with new resource keys.
		/// </summary>
		/// <remarks>
		/// After replacements you can add new translations for translatable text segments calling <see cref="TranslateJasperReports.AddTranslationsToDatabase"/>.
		/// </remarks>
		/// <param name="owner"></param>
		/// <param name="executionOptions">Execution options for this operation.</param>
		/// <param name="replacementTranslations"></param>
		public void ReplaceTranslations(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, JasperReportTranslation> replacementTranslations)
		{
			// Any exception, including the ValidationException thrown when the search never ran or
			// found no files, is passed to ApplicationErrorHelper.HandleUnexpectedException and is
			// not rethrown to the caller.
			try
			{
				if (replacementTranslations != null)
				{
					// Replaces the stored dictionary, so the replacement pass reads resources,
					// IsIncluded and ReplacementKey from the caller's version.
					Translations = replacementTranslations;

					ReplaceTranslations(owner, executionOptions, _files);
				}
				else
				{
					throw new DraritixSystemException(
						owner
						, executionOptions
						, "itgentjs001"
						, "Cannot replace translatable text segments because the current list is empty.");
				}
			}
			catch (Exception exception)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Reads an input directory and its subsequent directories for translatable texts.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="files"></param>
		private void SearchTranslations(GlobalState owner, ExecutionOptions executionOptions, FileInfo[] files)
		{
			try
			{
				// A null or empty file array is treated as a user error and reported with the
				// extension and the source folder.
				if (files != null && files.Length >= 1)
				{
					DraritixTrace.WriteLine(
					owner
						, executionOptions
						, $"Retrieving possible translatable text segments in {_files.Length:N0} files..."
						, "itgentjs022"
						, quantity: _files.Length
						, loggingLevel: LoggingLevel.Info);

					foreach (var file in files)
					{
						var contents = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, file.FullName);
						// Files with no content are logged and skipped instead of parsed, since
						// LoadXml throws on an empty string.
						if (!String.IsNullOrEmpty(contents))
						{
							// Only the file name is passed on, and it is used for log messages.
							FindTranslatableNodesInFileForTranslation(owner, executionOptions, contents, file.Name);
						}
						else
						{
							DraritixTrace.WriteLine(
								owner
								, executionOptions
								, $"Ignoring empty report '{file.FullName}'."
								, "itgentjs023"
								, loggingLevel: LoggingLevel.Warning
							);
						}
					}
				}
				else
				{
					throw new ValidationException(owner, executionOptions, "itgentjs007", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_extension_files_found_selected_path_please_verify_par2, ExtensionFile, SourceFolder));
				}
			}
			catch (Exception e)
			{
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-source-path", SourceFolder);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-target-path", TargetFolder);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-files-count", _files?.Length);
				throw;
			}
		}

		/// <summary>
		/// Finds translatable text segments inside a <see cref="XmlNode"/> and stores it as <see cref="JasperReportTranslation"/>.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="xml"></param>
		/// <param name="filename">Name of the processed XML document.</param>
		private void FindTranslatableNodesInFileForTranslation(GlobalState owner, ExecutionOptions executionOptions, string xml, string filename)
		{
			// A malformed report makes LoadXml throw. The exception propagates through
			// SearchTranslations and stops the whole search instead of skipping that file.
			try
			{
				if (!String.IsNullOrEmpty(xml))
				{
					XmlDocument reportDocument = new XmlDocument();
					reportDocument.LoadXml(xml);

					XmlNode reportDocumentNode = reportDocument.DocumentElement;
					// The prefixes registered here are known only to XPath queries that receive
					// this manager.
					XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(reportDocument.NameTable);
					xmlNamespaceManager.AddNamespace("xsi", XmlNsName);
					xmlNamespaceManager.AddNamespace("jr", JasperReportsNamespaceUrl);

					// Selects expression nodes under any textField and text nodes under any
					// staticText, at any depth below the root jasperReport element.
					XmlNodeList textFieldExpressionNodes = reportDocumentNode!.SelectNodes(XPathJasperReportTextFieldExpression, xmlNamespaceManager);
					XmlNodeList textNodes = reportDocumentNode.SelectNodes(XPathJasperReportText, xmlNamespaceManager);

					// Both passes add to the same Translations dictionary. A label used as static
					// text in one place and as a quoted expression in another therefore ends up
					// under one key with two resources.
					AddTranslationNodesFromXmlNodeListToTranslations(
						owner
						, executionOptions
						, textFieldExpressionNodes
						, JasperReportResourceType.TextFieldExpression
						, filename
						, _staticTextRegex);
					AddTranslationNodesFromXmlNodeListToTranslations(
						owner
						, executionOptions
						, textNodes
						, JasperReportResourceType.Text
						, filename
						, _staticTextRegex);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		/// <summary>
		/// Adds translatable text segments from an <see cref="XmlNodeList"/>.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="textNodes"></param>
		/// <param name="type"></param>
		/// <param name="filename"></param>
		/// <param name="staticTextRegex"></param>
		private void AddTranslationNodesFromXmlNodeListToTranslations(GlobalState owner, ExecutionOptions executionOptions, XmlNodeList textNodes, JasperReportResourceType type, string filename, Regex staticTextRegex)
		{
			try
			{
				// Does nothing, not even logging, when the node list or Translations is null.
				if (textNodes != null && Translations != null)
				{
					DraritixTrace.WriteLine(
						owner
						, executionOptions
						, $"Found {textNodes.Count} nodes of type '{type.ToString()}' in file '{filename}'."
						, "itgentjs024"
						, loggingLevel: LoggingLevel.Info);

					int count = 0;
					foreach (var textNode in textNodes)
					{
						var xmlNode = (XmlNode)textNode;
						// InnerText joins all text below the node, so for an expression it
						// includes the quotes of the string literal.
						string text = xmlNode?.InnerText;

						// Skips empty content and the empty string literal "", which has nothing
						// to translate.
						if (!String.IsNullOrEmpty(text) && text != "\"\"")
						{
							var isTranslatableNode = IsTranslatableTextSegment(text, type, staticTextRegex);
							string translatableText = text;

							// Add node if it is translatable.
							if (!String.IsNullOrEmpty(translatableText) && isTranslatableNode)
							{
								// Remove any surrounding " " to limit duplicates since field expressions parameters contain surrounding quotes.
								string cleansedText = translatableText.Trim();
								// Worked example: the expression "Invoice" (with quotes) becomes
								// the key Invoice, the same key as a static text Invoice. A text
								// without quotes at both ends is kept exactly as it is.
								cleansedText = translatableText.StartsWith("\"") && translatableText.EndsWith("\"") ? translatableText.Substring(1, translatableText.Length - 2).Trim() : translatableText;

								// Returns the existing entry for this key, or creates and
								// registers a new one; either way that entry receives this
								// occurrence next.
								GetOrAddTranslation(cleansedText, out JasperReportTranslation translationValue);

								translationValue.AddResource(translatableText, type);

								// Counts occurrences, not distinct keys, so a repeated label
								// raises count each time it appears.
								count++;
							}
						}
					}

					DraritixTrace.WriteLine(
						owner
						, executionOptions
						, $"Added {count:N0} translatable text segments in file '{filename}'."
						, "itgentjs025"
						, quantity: count
						, loggingLevel: LoggingLevel.Info
					);
				}
			}
			catch (Exception e)
			{
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-studio-translate-jasper-reports-add-translation-nodes-filename", filename);
				throw;
			}

			// Local function; it captures owner and executionOptions from the enclosing method for
			// AddSafe.
			bool GetOrAddTranslation(string translationKey, out JasperReportTranslation translationReportTranslation)
			{
				translationReportTranslation = null;

				if (Translations.TryGetValue(translationKey, out translationReportTranslation))
				{
					// Already loaded.
				}
				else
				{
					translationReportTranslation = new JasperReportTranslation(translationKey);

					Translations.AddSafe(
						owner
						, executionOptions
						, translationKey
						, translationReportTranslation);
				}

				return translationReportTranslation != null;
			}
		}

		/// <summary>
		/// Replaces translatable text segments of a <see cref="TranslateJasperReports.Translations"/> in a directory.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="files"></param>
		private void ReplaceTranslations(GlobalState owner, ExecutionOptions executionOptions, FileInfo[] files)
		{
			try
			{
				// Without files this throws the same ValidationException as the search pass.
				if (files != null && files.Length > 0)
				{
					foreach (FileInfo file in files)
					{
						// Each report is read again from its source path. The output is therefore
						// always derived from the unchanged originals, and repeated runs do not
						// pile up replacements.
						string contents = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, file.FullName);
						if (!string.IsNullOrEmpty(contents))
						{
							ReplaceTranslatableTextSegmentInFile(owner, executionOptions, contents, file.Name);
						}
					}

					// The total covers every file of this call; zero means that no included entry
					// with a non-empty key matched any node.
					if (this._numberOfReplacements > 0)
					{
						GenericUIHelper.ReportMessage(owner
							, executionOptions
							, null
							, $"Successfully replaced {this._numberOfReplacements} untranslated text segments by a resource. The output has been placed in the folder '{TargetFolder}'."
							, null
							, null
							, MessageType.Information
							, "itgentjs016");
					}
					else
					{
						GenericUIHelper.ReportMessage(owner
							, executionOptions
							, null
							, "Cannot replace untranslated text segments by a resource. Please verify that:" 
							+ $"{Environment.NewLine}- Untranslated text segments that should be included are selected"
							+ $"{Environment.NewLine}- The resource keys for the selected text segments have been provided."
							, null
							, null
							, MessageType.Information
							, "itgentjs017"
						);
					}
					// Reset so that a later call reports only its own replacements.
					_numberOfReplacements = 0;
				}
				else
				{
					throw new ValidationException(owner
						, executionOptions
						, "itgentjs008"
						, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_extension_files_found_selected_path_please_verify_par2,
							ExtensionFile, 
							SourceFolder)
					);
				}
			}
			catch (Exception e)
			{
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-source-path", SourceFolder);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-target-path", TargetFolder);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-files-count", _files?.Length);
				throw;
			}
		}

		/// <summary>
		/// Replaces translatable text segment of a file with a resource key provided by the user.
		/// </summary>
		/// <remarks>
		/// Saves the result in the <see cref="TargetFolder"/>.
		/// </remarks>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="xml"></param>
		/// <param name="filename">Source file.</param>
		private void ReplaceTranslatableTextSegmentInFile(GlobalState owner, ExecutionOptions executionOptions, string xml, string filename)
		{
			try
			{
				// Reset per file so the trace below shows only this file's count.
				this._numberOfReplacementsInFile = 0;

				XmlDocument reportDocument = new XmlDocument();
				reportDocument.LoadXml(xml);

				XmlElement reportDocumentNode = reportDocument.DocumentElement;

				XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(reportDocument.NameTable);
				xmlNamespaceManager.AddNamespace("xsi", XmlNsName);
				xmlNamespaceManager.AddNamespace("jr", JasperReportsNamespaceUrl);

				// Selects the container elements rather than their text children, because a static
				// text is converted by replacing its whole staticText element.
				XmlNodeList textFieldNodes = reportDocumentNode!.SelectNodes(XPathJasperReportTextField, xmlNamespaceManager);
				XmlNodeList staticTextNodes = reportDocumentNode.SelectNodes(XPathJasperReportStaticText, xmlNamespaceManager);

				// Replace <jr:text> with <jr:textfield> with <jr:textFieldExpression> nodes.
				ReplaceTranslatableTextSegmentXmlNodeList(owner
						, executionOptions
						, reportDocument
						, textFieldNodes
						, JasperReportResourceType.TextFieldExpression
						, XPathJasperReportTextFieldXmlNode
						, filename
						, xmlNamespaceManager
				);
				// Static texts are handled after the text fields, so the textField elements built
				// from them appear only after textFieldNodes was selected.
				ReplaceTranslatableTextSegmentXmlNodeList(owner
						, executionOptions
						, reportDocument
						, staticTextNodes
						, JasperReportResourceType.Text
						, XPathJasperReportTextXmlNode
						, filename
						, xmlNamespaceManager
				);

				// Only the file name is kept, so reports found in subfolders of the source are all
				// written directly into TargetFolder.
				string fullFileName = Path.Combine(TargetFolder, filename);

				DraritixTrace.WriteLine(
					owner
					, executionOptions
					, $"Save changed XML document as '{fullFileName}' with {_numberOfReplacementsInFile:N0} replacements."
					, "itgentjs026"
					, quantity: _numberOfReplacementsInFile
					, loggingLevel: LoggingLevel.Info);

				// Save writes the whole changed document and replaces any existing file of that
				// name.
				reportDocument.Save(fullFileName);

				// Added only after a successful save. If parsing or saving fails, the exception is
				// rethrown and this file adds nothing to the total.
				this._numberOfReplacements += this._numberOfReplacementsInFile;
			}
			catch (Exception exception)
			{
				exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-source-path", SourceFolder);
				exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-target-path", TargetFolder);
				throw;
			}
		}

		#region Replacement Methods

		/// <remarks>
		/// Used internally.
		/// </remarks>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="reportDocument"></param>
		/// <param name="nodelist"></param>
		/// <param name="resourceTypeToProcess"></param>
		/// <param name="xPathToSearch"></param>
		/// <param name="filename"></param>
		/// <param name="xmlNamespaceManager"></param>
		/// <returns></returns>
		private void ReplaceTranslatableTextSegmentXmlNodeList(
			GlobalState owner
			, ExecutionOptions executionOptions
			, XmlDocument reportDocument
			, XmlNodeList nodelist
			, JasperReportResourceType resourceTypeToProcess
			, string xPathToSearch
			, string filename
			, XmlNamespaceManager xmlNamespaceManager)
		{
			// For each container node, every child matched by xPathToSearch is tested with the
			// same rule used during the search. It is then looked up among the included
			// translations by its raw text, and the resource found decides how the node is
			// rewritten.
			if (nodelist != null)
			{
				Regex staticTextRegex = _staticTextRegex;

				foreach (XmlNode node in nodelist)
				{
					// Nodes without children cannot hold a text child and are skipped.
					if (node != null && node.HasChildNodes)
					{
						foreach (XmlNode childNode in node.SelectNodes(xPathToSearch, xmlNamespaceManager))
						{
							if (childNode != null)
							{
								string text = childNode.InnerText;
								string translatableText = text;

								var isTranslatableNode = IsTranslatableTextSegment(text, resourceTypeToProcess, staticTextRegex);

								// Add node if it is translatable.
								if (!String.IsNullOrEmpty(translatableText) && isTranslatableNode)
								{
									// Searches the resources of included entries only, so
									// deselected entries leave their text unchanged.
									// SingleOrDefault throws InvalidOperationException when more
									// than one included resource has this same original text.
									JasperReportTranslation.Resource resource = Translations.Values
									.Where(i => i.IsIncluded)
									.Select(j => j.Resources)
									.SelectMany(k => k.Where(l => l.OriginalText == translatableText))
									.SingleOrDefault();


									// With no included resource for this text, the loop over this
									// node's children ends and the next node is processed.
									if (resource == null)
										break;

									// An included entry without a key is logged and its text is
									// left in place; the rest of this node's children are not
									// examined either.
									if (String.IsNullOrEmpty(resource.Parent.ReplacementKey))
									{
										DraritixTrace.WriteLine(
											owner
											, executionOptions
											, $"Did not replace '{translatableText}', because the replacement resource key is empty."
											, "itgentjs028"
											, loggingLevel: LoggingLevel.Warning
										);
										break;
									}
									// Chooses the rewrite by the type recorded for the resource
									// when it was found, not by the resourceTypeToProcess of this
									// pass.
									switch (resource.OriginalResourceType)
									{
										case JasperReportResourceType.Text:
											// A static text cannot hold an expression, so the
											// whole staticText element is rebuilt as a textField
											// at the same position in its parent.
											XmlNode parentNode = node.ParentNode;

											// Get required XmlElements and namespaces
											XmlNode newTextFieldExpressionNode = reportDocument.CreateElement("textField", JasperReportsNamespaceUrl);
											XmlNode newNode = reportDocument.CreateElement("textFieldExpression", JasperReportsNamespaceUrl);
											// For the key invoice_title this gives
											// $R{invoice_title}; the tripled braces in the
											// interpolated string yield one literal brace around
											// the value on each side.
											newNode.InnerText = $"$R{{{resource.Parent.ReplacementKey}}}";

											// Insert static node with textFieldExpression node matching translation resource.
											foreach (XmlNode childNode1 in node.ChildNodes.Cast<XmlNode>().ToArray())
											{
												// ToArray takes a snapshot first, because
												// AppendChild moves each child out of node and would
												// change the collection being iterated. Children
												// keep their order, and only the matched text child
												// is swapped for the new expression element.
												if (childNode1 == childNode)
												{
													newTextFieldExpressionNode.AppendChild(newNode);
												}
												else
												{
													newTextFieldExpressionNode.AppendChild(childNode1);
												}
											}

											// Inserting before removing keeps the new element at
											// the old position among its siblings.
											parentNode.InsertBefore(newTextFieldExpressionNode, node);
											parentNode.RemoveChild(node);
											_numberOfReplacementsInFile++;
											break;
										case JasperReportResourceType.TextFieldExpression:
											// A text field already holds an expression, so only
											// its content changes: for example "Invoice" with
											// quotes becomes $R{invoice_title}.
											childNode.InnerText = $"$R{{{resource.Parent.ReplacementKey}}}";
											_numberOfReplacementsInFile++;
											break;
									}
								}
							}
						}
					}
				}
			}
		}

		#endregion
		#endregion

		#region Files Methods

		/// <summary>
		/// Returns all <see cref="FileInfo"/> for a search pattern from a given directory as <see cref="FileInfo"/>[].
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="path"></param>
		/// <param name="searchPattern">Search pattern for the file list.</param>
		/// <returns></returns>
		/// <exception cref="DraritixSystemException"></exception>
		private FileInfo[] GetFilesFromDirectory(GlobalState owner, ExecutionOptions executionOptions, string path, string searchPattern = null)
		{
			try
			{
				FileInfo[] fileInfos = null;

				// A null or empty path throws DraritixSystemException, which the catch annotates
				// with the path and pattern before rethrowing.
				if (!String.IsNullOrEmpty(path))
				{
					DirectoryInfo directoryInfo = new DirectoryInfo(path);

					// Search for a set of files in the folder and its subfolders is specified.
					if (!String.IsNullOrEmpty(searchPattern))
					{
						// Retrieve files in current folder and its subfolders.
						fileInfos = directoryInfo.EnumerateFiles(searchPattern, SearchOption.AllDirectories).AsParallel().ToArray();
					}
					// Otherwise retrieve all files from folder.
					else
					{
						// Without a pattern only the top folder is listed; with one, subfolders
						// are searched too. AsParallel without AsOrdered does not keep enumeration
						// order, so the order of the array is unspecified.
						fileInfos = directoryInfo.EnumerateFiles().AsParallel().ToArray();
					}

					DraritixTrace.WriteLine(
						owner
						, executionOptions
						, $"Found {fileInfos?.Length} '{searchPattern}' files in '{path}.'"
						, "itgentjs029"
						, loggingLevel: LoggingLevel.Info);
				}
				else
				{
					throw new DraritixSystemException(owner, executionOptions, "itgentjs003", "Path cannot be null or empty.");
				}

				return fileInfos;
			}
			catch (Exception exception)
			{
				exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-path", path);
				exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-translate-jasperreports-search-pattern", searchPattern);
				throw;
			}
		}

		#endregion

		#region Database Methods

		/// <summary>
		/// Retrieves translations items from database for an application and language.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="applicationCode">Application code used in the underlying FENLADEX environment.</param>
		/// <param name="languageCode"></param>
		/// <returns>Applicable translations as <see cref="Dictionary{TKey,TValue}"/>. TKey is translation resource key; TValue is translation text.</returns>
		/// <exception cref="ValidationException"></exception>
		/// <exception cref="DraritixSystemException"></exception>
		public Dictionary<String, String> GetTranslationsFromDatabase(GlobalState owner, ExecutionOptions executionOptions, string applicationCode, string languageCode)
		{
			try
			{
				// Validate current entity selection.
				if (String.IsNullOrEmpty(applicationCode))
					throw new ValidationException(owner, executionOptions, "itgentjs012"
						, DataContext.Current.Translations.fenladex_selected_applicationcode_empty
						, DataContext.Current.Translations.fenladex_select_valid_application_code_hints);

				// Both codes are checked before any query, since each query filters on equality
				// with them.
				if (String.IsNullOrEmpty(languageCode))
					throw new ValidationException(owner, executionOptions, "itgentjs013"
						, DataContext.Current.Translations.fenladex_selected_language_code_empty
						, DataContext.Current.Translations.fenladex_select_valid_language_code_translation_hints);

				// Retrieve translations as ENTITY.
				FenladexTranslationsVCollection translationsCollection = new FenladexTranslationsVCollection();

				// This walks a chain of application codes, so that translations from the base
				// applications are collected too. "xxballast" is replaced by "bubs", "bubs" by
				// "fenladex", and any other code ends the loop. For example, "xxballast_hr" is
				// queried, then "bubs_hr", then "fenladex_hr". Each code is queried once.
				while (!String.IsNullOrEmpty(applicationCode))
				{
					// A new query is built for each code in the chain. It fetches only the
					// resource code and text columns, filtered by language and by the current
					// application code, joined with AND.
					QueryObject queryObject = new QueryObject();
					{
						queryObject.SelectFields = new DatabaseColumnList()
						{
							FenladexTranslationsVFields.Current.tln_resource_code,
							FenladexTranslationsVFields.Current.tln_text
						};

						FilterGroup filterGroup = new FilterGroup(owner, executionOptions, LogicalOperator.And);
						filterGroup.Add(owner, executionOptions, new SimpleFilter(owner, executionOptions, FenladexTranslationsVFields.Current.lge_code, CompareOperator.Equals, languageCode));
						filterGroup.Add(owner, executionOptions, new SimpleFilter(owner, executionOptions, FenladexTranslationsVFields.Current.apn_code, CompareOperator.Equals, applicationCode));

						queryObject.FilterGroups = new FilterGroups
						{
							filterGroup
						};
					}

					// Rows for every code in the chain are appended to one collection, so base
					// application translations sit beside the add-on ones.
					var retrievedVEntities = DataContext.Current.FenladexTranslationsVFactory.FetchMulti(owner, executionOptions, queryObject);
					foreach (var retrievedVEntity in retrievedVEntities)
					{
						translationsCollection.Add(retrievedVEntity);
					}

					// Add core translations when searching for addon translations.
					if (applicationCode.Contains("xxballast"))
					{
						applicationCode = applicationCode.Replace("xxballast", "bubs");
					}
					else if (applicationCode.Contains("bubs"))
					{
						applicationCode = applicationCode.Replace("bubs", "fenladex");
					}
					else
					{
						// Setting the code to null ends the loop after querying a code that
						// contains neither marker.
						applicationCode = null;
					}
				}

				// Convert ENTITIES to objects.
				if (translationsCollection != null)
				{
					// Converts the rows into a dictionary from resource code to text; a single row
					// without a resource code aborts the whole lookup with
					// DraritixSystemException.
					var translations = new Dictionary<String, String>(translationsCollection.Count);

					foreach (var entity in translationsCollection)
					{
						string resourceKey = entity.tln_resource_code;

						if (String.IsNullOrEmpty(resourceKey))
						{
							throw new DraritixSystemException(owner, executionOptions, "itgentjs036", "Missing resource code.");
						}

						translations.AddSafe(owner,
							executionOptions,
							resourceKey,
							entity.tln_text);
					}

					DraritixTrace.WriteLine(
						owner
						, executionOptions
						, $"Retrieved {translations.Count:N0} translations from database for application '{applicationCode}', language '{languageCode}'."
						, "itgentjs030"
						, quantity: translations.Count
						, loggingLevel: LoggingLevel.Info
					);

					return translations;
				}
				else
				{
					throw new ValidationException(owner
						, executionOptions
						, "itgentjs015"
						, DataContext.Current.Translations.fenladex_id_not_find_translations_selected_application_language);
				}
			}
			catch (Exception exception)
			{
				exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-studio-translate-jasper-reports-get-from-db-application-code", applicationCode);
				exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-studio-translate-jasper-reports-get-from-db-language-code", languageCode);
				throw;
			}
		}

		/// <summary>
		/// Inserts <see cref="TranslateJasperReports.Translations"/> into database.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="jasperReportTranslations"></param>
		public void AddTranslationsToDatabase(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, JasperReportTranslation> jasperReportTranslations)
		{
			// Does nothing when no language record is held or no dictionary is given; only entries
			// still marked as included are considered.
			if (_selectedLanguageRecord != null && jasperReportTranslations != null)
			{
				int counter = 0;
				foreach (JasperReportTranslation jasperReportTranslation in jasperReportTranslations.Values)
				{
					if (jasperReportTranslation.IsIncluded)
					{
						// A row is inserted only for a new key: one that is non-empty and not
						// among the keys already found in the database for this text. Example:
						// with possible keys [invoice_title], key invoice_title is skipped while
						// key invoice_header is inserted.
						if (!String.IsNullOrEmpty(jasperReportTranslation.ReplacementKey) && !jasperReportTranslation.ReplacementPossibleKeys.Contains(jasperReportTranslation.ReplacementKey))
						{
							// The stored text is the deduplicated key, the text without
							// surrounding quotes, flagged as a resource for the selected
							// application and language.
							var translationVEntity = new FenladexTranslationsVEntity()
							{
								apn_code = _selectedLanguageRecord.apn_code,
								lge_code = _selectedLanguageRecord.lge_code,
								tln_text = jasperReportTranslation.Key,
								tln_resource_code = jasperReportTranslation.ReplacementKey,
								tln_glossary_flag = false,
								tln_language_independent_flag = false,
								tln_resource_flag = true
							};

							// A failed save only logs a warning, and the loop continues with the
							// next entry.
							if (translationVEntity.Save(owner, executionOptions))
							{
								DraritixTrace.WriteLine(
									owner
									, executionOptions
									, $"Successfully added translation #{counter:N0}: {translationVEntity.tln_resource_code}."
									, "itgentjs031"
									, quantity: counter
									, loggingLevel: LoggingLevel.Info
								);

								counter++;

								jasperReportTranslation.ReplacementKey = translationVEntity.tln_resource_code;
							}
							else
							{
								DraritixTrace.WriteLine(
									owner
									, executionOptions
									, $"Could not save translation '{translationVEntity.tln_resource_code}'."
									, "itgentjs032"
									, loggingLevel: LoggingLevel.Warning);
							}
						}

						else
						{
							DraritixTrace.WriteLine(
								owner
								, executionOptions
								, $"Skipped inserting new translation, because the provided values do not match the criteria."
								, "itgentjs033"
								, loggingLevel: LoggingLevel.Info
							);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds resource replacement for translatable text segment.
		/// </summary>
		/// <param name="owner"></param>
		/// <param name="executionOptions"></param>
		/// <param name="translations"></param>
		/// <exception cref="ValidationException"></exception>
		public void AddTranslationReplacements(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, JasperReportTranslation> translations)
		{
			try
			{
				// Requires both the found texts and the database translations; otherwise a
				// ValidationException is raised and, like any exception here, handed to
				// ApplicationErrorHelper instead of propagating.
				if (translations != null && CurrentApplicationLanguageTranslations != null)
				{
					foreach (JasperReportTranslation originalTranslation in translations.Values)
					{
						// The possible keys are all database resource codes whose text equals the
						// original text of any resource of this entry. Example: the database pairs
						// invoice_title=Invoice and doc_title=Invoice, together with a static text
						// Invoice, give both keys.
						originalTranslation.ReplacementPossibleKeys = CurrentApplicationLanguageTranslations
							.Where(i => originalTranslation.Resources.Any(j => j.OriginalText == i.Value))
							.Select(i => i.Key).ToList();

						// The first match will become the translation that will be included by default.
						if (originalTranslation.ReplacementPossibleKeys != null && originalTranslation.ReplacementPossibleKeys.Count > 0)
						{
							// Takes the first key in the dictionary's enumeration order. Entries
							// without a match keep their current ReplacementKey and IsIncluded.
							originalTranslation.ReplacementKey = originalTranslation.ReplacementPossibleKeys.FirstOrDefault();
							originalTranslation.IsIncluded = true;
						}
					}
				}
				else
				{
					throw new ValidationException(owner, executionOptions, "itgentjs014",
						DataContext.Current.Translations.fenladex_cannot_find_translation_replacements_database);
				}
			}
			catch (Exception exception)
			{
				ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
			}
		}
		#endregion

		#region JasperReports Methods

		/// <summary>
		/// Indicates if a text segment matches a regular expression and can be translated.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="jasperResourceType"></param>
		/// <param name="staticTextRegex"></param>
		/// <returns></returns>
		private bool IsTranslatableTextSegment(string text, JasperReportResourceType jasperResourceType, Regex staticTextRegex)
		{
			// Only two types can ever be translatable; ParameterDescription and any other type
			// always yield false.
			bool isTranslatableNode = false;

			switch (jasperResourceType)
			{
				// The translation needs to match ENTIRELY.
				case JasperReportResourceType.TextFieldExpression:
					{
						// The reference check comes first, so a quoted literal that also contains
						// $P{...} is rejected.
						if (staticTextRegex.IsMatch(text))
						{
							// Do not include purely variable translations.
							isTranslatableNode = false;
						}
						else if (text.Length > 2 && text.StartsWith("\"") && text.IndexOf('"', 1) == text.Length - 1)
						{
							// Accepted only when the whole expression is one string literal: the
							// first quote opens it and the next quote is the last character.
							// "Invoice" passes; "a" + "b" fails because the second quote is at
							// index 2; "" fails the length check.
							isTranslatableNode = true;
						}
						else
						{
							isTranslatableNode = false;
						}
						break;
					}
				case JasperReportResourceType.ParameterDescription:
					{
						isTranslatableNode = false;
						break;
					}
				case JasperReportResourceType.Text:
					{
						// Static text is plain content, so anything without a reference is
						// accepted, including text that contains quotes.
						if (staticTextRegex.IsMatch(text))
						{
							isTranslatableNode = false;
						}
						else
						{
							isTranslatableNode = true;
						}
						break;
					}
				default:
					{
						isTranslatableNode = false;
						break;
					}
			}

			return isTranslatableNode;
		}

		#endregion
	}
}
