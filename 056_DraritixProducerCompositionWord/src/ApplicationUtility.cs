/*
 * Stores a product repository inside a Word document and carries out the document-level operations
 * of the shared Utility base for Word. The repository XML lives in a custom XML part, and a string
 * custom document property holds that part's Id; a second, numeric custom property holds a
 * version. Every public override converts its argument with GetDocumentAsWordDocument and then
 * reads or writes these properties through late-bound COM calls. Creating a repository must come
 * before saving to it, because content is written only when the Id property already exists.
 * PublishWorkProcedure fills a destination document from a source through ParserHelper, writes
 * evaluated properties, strips the repository and saves the result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Office = Microsoft.Office.Core;
using Microsoft.Office.Core;
using System.ComponentModel;
using System.Windows.Forms;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using FileInfo = System.IO.FileInfo;
using Microsoft.Office.Interop.Word;
using Document = Microsoft.Office.Interop.Word.Document;

namespace Draritix.Producer.Composition.Word
{
    /// <summary>
    /// Word adapter of Utility, reached as a process-wide single instance through Current; the
    /// private constructor means no other code can create a second one.
    /// </summary>
    public class ApplicationUtility : Utility
    {
        /// <summary>
        /// Registers, under the "document-product-properties" key of SystemParameters, one entry
        /// per Word built-in property plus one for custom properties, each pairing a translation
        /// key with a plain text value.
        /// </summary>
        private ApplicationUtility() : base()
        {
        // Voor vba in word
            Tree<string, SystemParameterWrapper>
                branch;

            // When an earlier utility already created this branch, the Word entries are appended
            // to it instead of adding the key a second time.
            if (!SystemParameters.TryGetValue("document-product-properties", out branch))
            {
                // The branch root carries only a translation key; its value text is left empty.
                branch =
                 new Tree<string, SystemParameterWrapper>(
                    new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_document, "")
                   );

                SystemParameters.Add("document-product-properties", branch);
            }

            // Each value is stored as literal text naming a Word property path; nothing here reads
            // the property or checks the text.
            var q0 = branch.Add("word-application", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_application, "Word"));
            var q1 = branch.Add("word-author", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_author, "BuiltInDocumentProperties.Author"));
            var q2 = branch.Add("word-byte-count", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_byte_count, "BuiltInDocumentProperties.ByteCount"));
            var q3 = branch.Add("word-category", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_category, "BuiltInDocumentProperties.Category"));
            var q4 = branch.Add("word-character-count", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_character_count, "BuiltInDocumentProperties.CharacterCount"));
            var q5 = branch.Add("word-character-count-with-spaces", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_character_count_with_spaces, "BuiltInDocumentProperties.CharacterCountWithSpaces"));
            var q6 = branch.Add("word-comments", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_comments, "BuiltInDocumentProperties.Comments"));
            var q7 = branch.Add("word-company", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_company, "BuiltInDocumentProperties.Company"));
            var q8 = branch.Add("word-keywords", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_keywords, "BuiltInDocumentProperties.Keywords"));
            var q9 = branch.Add("word-last-author", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_last_author, "BuiltInDocumentProperties.LastAuthor"));
            var q10 = branch.Add("word-line-count", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_line_count, "BuiltInDocumentProperties.LineCount"));
            var q11 = branch.Add("word-manager", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_manager, "BuiltInDocumentProperties.Manager"));
            var q12 = branch.Add("word-notes", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_notes, "BuiltInDocumentProperties.Notes"));
            var q13 = branch.Add("word-page-count", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_page_count, "BuiltInDocumentProperties.PageCount"));
            var q14 = branch.Add("word-paragraph-count", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_paragraph_count, "BuiltInDocumentProperties.ParagraphCount"));
            var q15 = branch.Add("word-revision", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_revision, "BuiltInDocumentProperties.Revision"));
            var q16 = branch.Add("word-security", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_security, "BuiltInDocumentProperties.Security"));
            var q17 = branch.Add("word-subject", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_subject, "BuiltInDocumentProperties.Subject"));
            var q18 = branch.Add("word-template", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_template, "BuiltInDocumentProperties.Template"));
            var q19 = branch.Add("word-time-created", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_time_created, "BuiltInDocumentProperties.TimeCreated"));
            var q20 = branch.Add("word-time-last-printed", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_time_last_printed, "BuiltInDocumentProperties.TimeLastPrinted'"));
            var q21 = branch.Add("word-time-last-saved", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_time_last_saved, "BuiltInDocumentProperties.TimeLastSaved'"));
            var q22 = branch.Add("word-title", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_title, "BuiltInDocumentProperties.Title"));
            var q23 = branch.Add("word-vba-total-edits", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_vba_total_edits, "BuiltInDocumentProperties.VBATotalEdits"));
            var q24 = branch.Add("word-word-count", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_word_count, "BuiltInDocumentProperties.WordCount"));

            // The value keeps a braced placeholder, and this constructor does not substitute it.
            var q30 = branch.Add("word-document-property", new SystemParameterWrapper(DataContext.Current.TranslationKeys.fenladex_document_property, " CustomDocumentProperties instructions{property_name}"));
    }

        // Called after .Current creation.
        public void Startup()
        {
        }

        /// <summary>
        /// Lazily creates the single instance on first access and returns it cast to this type; the
        /// cast throws InvalidCastException if Utility.Current already holds a different Utility
        /// subclass.
        /// </summary>
        public static new ApplicationUtility Current
        {
            get {
                // The user interaction is set only on this first-creation path, so it exists
                // before the constructor runs.
                if (Utility.Current == null)
                {
                    // UtilityBase takes the user interaction that the program registered before it creates its utility.
                    GenericUIHelper.UserInteraction = new UserInteraction(owner, executionOptions, GetMasterApplication());
                    // Stored in the base class's static slot, so Utility.Current and
                    // ApplicationUtility.Current return the same object afterwards.
                    Utility.Current = new ApplicationUtility();
                }

                return (ApplicationUtility) Utility.Current;
            }
        }

        /// <summary>
        /// Reports whether the repository Id property exists and has a non-empty value; for
        /// example, a missing property yields default(string), which is null, so the method returns
        /// false.
        /// </summary>
        public override bool HasRepository(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            // The local name means "is empty", which is why the return value is negated.
            var result = string.IsNullOrEmpty(GetDocumentPropertyValue<string>(entity, Utility.REPOSITORY_PROPERTY_NAME));
            
            return !result;
        }

        /// <summary>
        /// Stamps the model with the user, host and current time, then writes the serialized
        /// settings into the repository XML part; nothing is written unless the cache, its Settings
        /// and its Model are all present.
        /// </summary>
        public override void SaveRepository(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            // The cache is looked up with the caller's object rather than the converted Word
            // document.
            var modelCache = Utility.Current.GetModelCache(document);

            Debug.Assert(modelCache != null);

            Debug.Assert(
                modelCache == null ||
                modelCache.Settings != null
            );

            if (modelCache != null &&
                modelCache.Settings != null &&
                modelCache.Model != null)
            {
                modelCache.Model.mdl_last_updated_by = Utility.Current.UserNameWithDomain;
                modelCache.Model.mdl_last_updated_on = Utility.Current.FullHostName;
                modelCache.Model.mdl_date_last_updated = DateTime.Now;
                // SetRepositoryContents replaces the XML part only when the Id property already
                // exists, so CreateRepository must have run first or this write has no effect.
                SetRepositoryContents(entity, modelCache.Settings.Serialize());
            }
        }

        /// <summary>
        /// Creates the two repository properties and then lets the base upgrade logic run against a
        /// document that already has both.
        /// </summary>
        public override void CreateRepository(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            // Adds a new XML part and records its Id only when the property is absent; an existing
            // repository keeps its part and content.
            SetCustomDocumentProperty(entity, Utility.REPOSITORY_PROPERTY_NAME, "");
            // The version starts at 0, and CreateDocumentProperty leaves an existing version value
            // unchanged.
            CreateDocumentProperty(entity, Utility.VERSION_PROPERTY_NAME, MsoDocProperties.msoPropertyTypeNumber, 0);

            Utility.Current.UpgradeRepository(document);
        }

        /// <summary>
        /// Creates an additional document property of the product to the document. 
        /// </summary>
        /// <param name="entity">Document to add the property to.</param>
        /// <param name="name">Name of the property.</param>
        /// <param name="msoDocProperties">Type of the document property.</param>
        /// <param name="value">Property value.</param>
        private void CreateDocumentProperty(Document entity, string name, MsoDocProperties msoDocProperties, object value)
        {
            // Precondition checks only in debug builds; release builds pass null or empty names on
            // to the COM lookup.
            Debug.Assert(entity != null);
            Debug.Assert(!string.IsNullOrEmpty(name));

            // Existing properties are left alone, so this method never changes a value;
            // CreateOrUpdateDocumentProperty is the path that overwrites.
            object docprop = GetDocumentProperty(entity, name);

            if (docprop == null)
            {
                // CustomDocumentProperties is exposed as a plain object, so Add is called through
                // reflection with the positional arguments name, LinkToContent, type and value.
                object o = (object)entity.CustomDocumentProperties;
                Type Custom = o.GetType();
                Custom.InvokeMember("Add", BindingFlags.InvokeMethod, null, o, new object[] {
                        name,
                        false, // manual value assignment
                        msoDocProperties,
                        value});
            }
        }

        /// <summary>
        /// Creates or updates an additional document property of the product to the document. 
        /// </summary>
        /// <param name="entity">Document to add the property to.</param>
        /// <param name="name">Name of the property.</param>
        /// <param name="msoDocProperties">Type of the document property.</param>
        /// <param name="value">Property value.</param>
        private void CreateOrUpdateDocumentProperty(Document entity, string name, MsoDocProperties msoDocProperties, object value)
        {
            Debug.Assert(entity != null);
            Debug.Assert(!string.IsNullOrEmpty(name));

            object docprop = GetDocumentProperty(entity, name);

            // An existing property keeps its original type, and the msoDocProperties argument is
            // used only when a new property is created.
            if (docprop != null)
            {
                UpdateDocumentProperty(entity, name, value);
            }
            else
            {
                CreateDocumentProperty(entity, name, msoDocProperties, value);
            }
        }

        /// <summary>
        /// Updates a document property.
        /// </summary>
        /// <param name="entity">Document containing the property.</param>
        /// <param name="name">Property.s name.</param>
        /// <param name="value">New property value.</param>
        private void UpdateDocumentProperty(Document entity, string name, object value)
        {
            Debug.Assert(entity != null);
            Debug.Assert(!string.IsNullOrEmpty(name));

            // A missing property makes this a silent no-op, which SetRepositoryVersion inherits
            // when no version property exists.
            object docprop = GetDocumentProperty(entity, name);

            if (docprop != null)
            {
                Type targetType = docprop.GetType();
                // The late-bound Value setter lets one method serve string, number and Id values
                // alike.
                targetType.InvokeMember("Value",
                            BindingFlags.SetProperty,
                            null,
                            docprop,
                            new object[] { value });
            }
        }

        /// <summary>
        /// Deletes a document property.
        /// </summary>
        /// <param name="entity">Document containing the property.</param>
        /// <param name="name">Property's name.</param>
        private void DeleteDocumentProperty(Document entity, string name)
        {
            // A missing name is ignored, so RemoveRepository can call this on documents that never
            // had a repository.
            object docprop = GetDocumentProperty(entity, name);

            if (docprop != null)
            {
                Type targetType = docprop.GetType();
                // Delete takes no arguments, hence the empty argument array.
                targetType.InvokeMember("Delete",
                            BindingFlags.InvokeMethod,
                            null,
                            docprop,
                            new object[0]);
            }
        }

        /// <summary>
        /// Sets the string value of a custom document property.
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        private void SetCustomDocumentProperty(Document entity, string name, string value)
        {
            // Unlike the other helpers, this one uses the typed Office interface and a linear scan
            // that compares names exactly and case-sensitively.
            Office.DocumentProperties properties = (Office.DocumentProperties)entity.CustomDocumentProperties;
            DocumentProperty property = properties.Cast<DocumentProperty>().Where(dp => dp.Name == name).FirstOrDefault();

            // Only a missing property triggers creation; an existing one is neither checked
            // against the value nor given a new XML part.
            if (property == null)
            {
                // The value text becomes a new custom XML part, and the property stores that
                // part's Id rather than the text itself, which is the link later followed by
                // GetCustomXmlDocumentPart.
                CustomXMLPart xmlPart = entity.CustomXMLParts.Add(value);
                property = properties.Add(Name: name, LinkToContent: false, Type: MsoDocProperties.msoPropertyTypeString, Value: xmlPart.Id);
            }
        }

        /// <summary>
        /// Returns the generic value of a document property.
        /// </summary>
        /// <typeparam name="T">Type of the document property.</typeparam>
        /// <param name="entity">Document with the property.</param>
        /// <param name="name">Property's name.</param>
        /// <returns></returns>
        private T GetDocumentPropertyValue<T>(Document entity, string name)
        {
            // Missing properties return default(T), so a missing version read as int becomes 0.
            object docprop = GetDocumentProperty(entity, name);

            if (docprop != null)
            {
                Type targetType = docprop.GetType();
                // When T is a value type this cast unboxes, so the stored value's runtime type
                // must match T exactly or an InvalidCastException is thrown.
                return (T) targetType.InvokeMember("Value", BindingFlags.GetProperty, null, docprop, new object[0]);
            }
            else
            {
                return default(T);
            }
        }

        /// <summary>
        /// Returns a document property.
        /// </summary>
        /// <param name="entity">Document word object.</param>
        /// <param name="name">Property name.</param>
        /// <returns>If exists the properties, otherwise <c>null</c>.</returns>
        private object GetDocumentProperty(Document entity, string name)
        {
            try
            {
                // The dynamic indexer resolves the name on the COM collection at run time.
                return ((dynamic)entity.CustomDocumentProperties)[name];
            }
            catch (ArgumentException)
            {
                // ArgumentException is treated as "no such property", which every caller relies on
                // to detect absence.
                return null;
            }
            catch (Exception)
            {
                // Any other failure propagates unchanged to the caller.
                throw;
            }
        }

        /// <summary>
        /// Follows the chain from property name to stored Id to XML part; a missing or empty Id
        /// gives null without querying the parts collection.
        /// </summary>
        private CustomXMLPart GetCustomXmlDocumentPart(Document entity, string name)
        {
            string idDocumentProperty = GetDocumentPropertyValue<string>(entity, name);

            if (!string.IsNullOrEmpty(idDocumentProperty))
            {
                // SelectByID may still find no part when the Id is stale, and callers check the
                // result for null.
                return entity.CustomXMLParts.SelectByID(idDocumentProperty);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the whole part as XML text, or an empty string when no part is linked.
        /// </summary>
        private string GetCustomXmlDocumentPartAsXmlString(Document entity, string name)
        {
            CustomXMLPart part = GetCustomXmlDocumentPart(entity, name);

            if (part != null)
            {
                return part.XML;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Replaces the part instead of editing it: the old part is deleted, a new one is added
        /// from the text, and the property is repointed to the new Id.
        /// </summary>
        private void UpdateCustomXmlDocumentPartAsXmlString(Document entity, string name, string xmlString)
        {
            string idDocumentProperty = GetDocumentPropertyValue<string>(entity, name);

            // Nothing is written when the Id property is missing or empty, so content cannot be
            // stored before CreateRepository.
            if (!string.IsNullOrEmpty(idDocumentProperty))
            {
                var part = entity.CustomXMLParts.SelectByID(idDocumentProperty);
                // A stale Id whose part is already gone still leads to a fresh part being added
                // below.
                if (part != null)
                {
                    part.Delete();
                }

                part = entity.CustomXMLParts.Add(xmlString);

                // The property is updated last, after the new part exists, so it never holds the
                // Id of a part that has not been created.
                UpdateDocumentProperty(entity, name, part.Id);
            }
        }

        protected override String GetRepositoryContents(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);
            // Returns an empty string for documents with no linked part.
            return GetCustomXmlDocumentPartAsXmlString(entity, REPOSITORY_PROPERTY_NAME);
        }

        [Obsolete("This method must be integrated with GetIntegratedVersionNumber after 01-01-2014. It is only used for conversion purposes yet.")]
        protected override Int64 GetRepositoryVersion(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            string contents = GetRepositoryContents(document);

            Int64 result;
            if (Utility.Current.GetIntegratedVersionNumber(contents, out result))
            {
                return result;
            }

            return GetDocumentPropertyValue<int>(entity, VERSION_PROPERTY_NAME);
        }

        protected override void SetRepositoryContents(object document, String contents)
        {
            Debug.Assert(document != null);
            // Empty contents are rejected only by this debug assertion; release builds pass them
            // on to CustomXMLParts.Add.
            Debug.Assert(!string.IsNullOrEmpty(contents));

            Document entity = Current.GetDocumentAsWordDocument(document);
            UpdateCustomXmlDocumentPartAsXmlString(entity, REPOSITORY_PROPERTY_NAME, contents);
        }

        protected override void SetRepositoryVersion(object document, Int64 version)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);
            // The Int64 is assigned through the late-bound setter, and nothing happens when the
            // version property does not exist.
            UpdateDocumentProperty(entity, VERSION_PROPERTY_NAME, version);
        }

        public override String GetDocumentPath(object document)
        {
            Debug.Assert(document != null);

            Document documentAsWord = Current.GetDocumentAsWordDocument(document);

            // FullName is the complete path Word reports for the document.
            return documentAsWord.FullName;
        }

        /// <summary>
        /// Does not change Word's own document protection; it only turns on EditMode in the model
        /// cache, and a document without a cache is left untouched.
        /// </summary>
        public override void UnprotectDocument(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            ModelCache modelCache = Utility.Current.GetModelCache(entity);

            if (modelCache != null)
            {
                modelCache.EditMode = true;
            }
        }

        /// <summary>
        /// Counterpart of UnprotectDocument: it turns EditMode off in the cache and leaves Word
        /// protection as it is.
        /// </summary>
        public override void ProtectDocument(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            ModelCache modelCache = Utility.Current.GetModelCache(entity);

            if (modelCache != null)
            {
                modelCache.EditMode = false;
            }
        }

        /// <summary>
        /// Removes all repository traces: the XML part, the Id property and the version property.
        /// </summary>
        public override void RemoveRepository(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            // Verwijderen XML file
            CustomXMLPart part = GetCustomXmlDocumentPart(entity, REPOSITORY_PROPERTY_NAME);
            // The part is deleted before the Id property because the part is found through that
            // Id; deleting the property first would leave the part without a link.
            if (part != null)
            {
                part.Delete();
            }

            // Verwijderen custom user prpoperty van name door verwijzing xml file.
            DeleteDocumentProperty(entity, REPOSITORY_PROPERTY_NAME);

            // Verwijderen custom user prpoperty van versie.
            DeleteDocumentProperty(entity, VERSION_PROPERTY_NAME);
        }

        public override void HideRepository(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);
            throw new NotImplementedException();
        }

        public override void ShowRepository(object document)
        {
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);
            throw new NotImplementedException();
        }

        public override void RegisterVbaReference(object document, String fileName)
        {
            Debug.Assert(document != null);
            Debug.Assert(!string.IsNullOrEmpty(fileName));

            Document entity = Current.GetDocumentAsWordDocument(document);

            throw new NotImplementedException();
        }

        public override void ExecuteMacro(object document, String macro)
        {
            Debug.Assert(document != null);
            Debug.Assert(!string.IsNullOrEmpty(macro));

            Document entity = Current.GetDocumentAsWordDocument(document);
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the object for the active VSTO document.
        /// </summary>
        /// <param name="document">The active VSTO document.</param>
        /// <returns>The specific document object for the Word application.</returns>
        public Document GetDocumentAsWordDocument(object document)
        {
            // Converts with the as operator, so any object that is not a Word Document yields null
            // instead of an exception.
            Debug.Assert(document != null);

            Document entity = document as Document;

            if (entity != null)
            {
                Debug.Assert(entity != null);
            }

            return entity;
        }

        /// <summary>
        /// Saves in place through Word's Save and returns true whenever that call does not throw.
        /// </summary>
        public override Boolean SaveDocument(object document)
        {
            Debug.Assert(document != null);

            Document entity = document as Document;

            if (entity != null)
            {
                Debug.Assert(entity != null);
            }

            entity.Save();

            return true;
        }

        /// <summary>
        /// Writes a copy of the document into the application's temporary model directory and
        /// returns the path written.
        /// </summary>
        public override String SaveDocumentToTemp(object document)
        {
            Debug.Assert(document != null);

            Document entity = document as Document;

            if (entity != null)
            {
                Debug.Assert(entity != null);
            }


            // File name in product format.
            var destinationFileName = GetNonExistingFileName(Utility.Current.ApplicationTempModelDirectory, GetExtensionForDocument(document), System.IO.Path.GetFileNameWithoutExtension(entity.FullName));

            // The caller's raw object is queried for IPersistFile, the COM interface that can save
            // to an explicit path.
            System.Runtime.InteropServices.ComTypes.IPersistFile pFile = document as System.Runtime.InteropServices.ComTypes.IPersistFile;

            // With fRemember false the copy is written without Word switching the document to the
            // new file, so its name and location stay as they were.
            pFile.Save(destinationFileName, false);

            return destinationFileName;
        }

        /// <summary>
        /// File extension based on saveformat.
        /// </summary>
        /// <param name="document">Word document</param>
        /// <returns>File extension without leading period.</returns>
        public override String GetExtensionForDocument(object document)
        {
            // Returns an extension without its leading period, and an empty string for any object
            // that is not a Word Document.
            Document entity = document as Document;

            if (entity == null)
            {
                return "";
            }

            string fileExtension;
            // SaveFormat is an int, so it is cast to WdSaveFormat before the cases are matched.
            switch ((Microsoft.Office.Interop.Word.WdSaveFormat) entity.SaveFormat )
            {
                case WdSaveFormat.wdFormatDocument:
                    fileExtension = "doc";
                    break;

                case WdSaveFormat.wdFormatTemplate:
                    fileExtension = "dot";
                    break;

                // All plain-text variants, whether line-break or encoding flavours, share the txt
                // extension.
                case WdSaveFormat.wdFormatText:
                case WdSaveFormat.wdFormatTextLineBreaks:
                case WdSaveFormat.wdFormatDOSText:
                case WdSaveFormat.wdFormatDOSTextLineBreaks:
                case WdSaveFormat.wdFormatUnicodeText:
                    fileExtension = "txt";
                    break;

                case WdSaveFormat.wdFormatRTF:
                    fileExtension = "rtf";
                    break;

                case WdSaveFormat.wdFormatHTML:
                    fileExtension = "htm";
                    break;

                case WdSaveFormat.wdFormatWebArchive:
                    fileExtension = "mht";
                    break;

                // Filtered HTML shares htm with full HTML, so the extension alone cannot tell the
                // two apart.
                case WdSaveFormat.wdFormatFilteredHTML:
                    fileExtension = "htm";
                    break;

                case WdSaveFormat.wdFormatXML:
                    fileExtension = "xml";
                    break;

                case WdSaveFormat.wdFormatXMLDocument:
                    fileExtension = "docx";
                    break;

                case WdSaveFormat.wdFormatXMLDocumentMacroEnabled:
                    fileExtension = "docm";
                    break;

                case WdSaveFormat.wdFormatXMLTemplate:
                    fileExtension = "dotx";
                    break;

                case WdSaveFormat.wdFormatXMLTemplateMacroEnabled:
                    fileExtension = "dotm";
                    break;

                // The default format maps to docx, the same as wdFormatXMLDocument.
                case WdSaveFormat.wdFormatDocumentDefault:
                    fileExtension = "docx";
                    break;

                case WdSaveFormat.wdFormatPDF:
                    fileExtension = "pdf";
                    break;

                case WdSaveFormat.wdFormatXPS:
                    fileExtension = "xps";
                    break;

                // The flat XML formats get an empty extension, the same result as the default
                // branch.
                case WdSaveFormat.wdFormatFlatXML:
                case WdSaveFormat.wdFormatFlatXMLMacroEnabled:
                case WdSaveFormat.wdFormatFlatXMLTemplate:
                case WdSaveFormat.wdFormatFlatXMLTemplateMacroEnabled:
                    fileExtension = "";
                    break;

                case WdSaveFormat.wdFormatOpenDocumentText:
                    fileExtension = "odt";
                    break;

                default:
                    fileExtension = "";
                    break;
            }

            return fileExtension;
        }


        /// <summary>
        /// True only when Word reports no protection of any kind; this is separate from the
        /// EditMode flag that ProtectDocument and UnprotectDocument toggle.
        /// </summary>
        public override Boolean CanDocumentBeEdited(object document)
        {
            Debug.Assert(document != null);

            Document entity = document as Document;

            if (entity != null)
            {
                Debug.Assert(entity != null);
            }

            return entity.ProtectionType == WdProtectionType.wdNoProtection;
        }

        public override void CloseDocument(object document)
        {
            Debug.Assert(document != null);

            Document entity = document as Document;

            if (entity != null)
            {
                Debug.Assert(entity != null);
            }

            // Close is called without arguments, so Word's defaults and current alert settings
            // decide how unsaved changes are handled.
            entity.Close();
        }
 
        /// <summary>
        /// Builds the published destination from the source on a BackgroundWorker thread. It quiets
        /// both Word applications, runs ParserHelper with the model parameters, writes evaluated
        /// custom properties, removes the repository, saves, optionally closes the source, and
        /// restores the view state in finally.
        /// </summary>
        public override void PublishWorkProcedure(   object sourceDocument
                                                   , object destinationDocument
                                                   , Boolean closeSourceDocument
                                                   , object sender
                                                   , BackgroundWorker backgroundWorker
                                                   , DoWorkEventArgs e)
        {
            Debug.Assert(sourceDocument != null);
            Debug.Assert(destinationDocument != null);
            Debug.Assert(backgroundWorker != null);
            Debug.Assert(e != null);

            Document entitySource      = Current.GetDocumentAsWordDocument(sourceDocument);
            Document entityDestination = Current.GetDocumentAsWordDocument(destinationDocument);

            Debug.Assert(entitySource != null);
            Debug.Assert(entityDestination != null);

            // Set only after the source has really been closed, so finally can tell a closed
            // source apart from one that was never there.
            Boolean bClosedSource = false;

            // Old location?
            ModelCache modelCache;

            // Both originals are read from the source's Application and window, and finally
            // applies them to both documents.
            WdAlertLevel originalDisplayAlertsSource      = default(WdAlertLevel);
            WdViewType   originalViewType                 = default(WdViewType);

            // A little speedup.
            try
            {
                if (   entitySource      != null
                    && entityDestination != null)
                {
                    // Suppress events for speed.
                    Utility.Current.SystemCurrentlyWorking = true;

                    originalDisplayAlertsSource      = entitySource.Application.DisplayAlerts;
                    originalViewType = entitySource.ActiveWindow.View.Type;

                    // https://msdn.microsoft.com/en-us/library/microsoft.office.interop.word.wdalertlevel.aspx
                    entitySource.Application.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                    entitySource.Application.ScreenUpdating = false;

                    entityDestination.Application.DisplayAlerts = WdAlertLevel.wdAlertsNone;
                    entityDestination.Application.ScreenUpdating = false;



                    modelCache = Utility.Current.GetModelCache(entityDestination);

                    // Without a cache or settings on the destination, no parsing, property writing
                    // or saving happens, yet finally still restores the view state.
                    if (!(modelCache == null || modelCache.Settings == null))
                    { 
                    Dictionary<string, object> parameters = new Dictionary<string, object>();

                    // Parameter codes become dictionary keys; Dictionary.Add throws
                    // ArgumentException on a repeated prr_code, which aborts the publish and goes
                    // through finally.
                    using (List<icn_parameters_v>.Enumerator parametersEnumerator = Utility.Current.GetParameters(modelCache.Settings).GetEnumerator())
                    {
                    while (parametersEnumerator.MoveNext())
                    {
                        icn_parameters_v parameter = parametersEnumerator.Current;
                        parameters.Add(parameter.prr_code, parameter.prr_value);
                    }
                    }

                    // The parser receives the parameter map together with both documents.
                    ParserHelper parser = new ParserHelper(parameters, entitySource, entityDestination);
                    // Forwards the parser's percentage and state to the BackgroundWorker so the
                    // caller's progress display keeps updating.
                    ProgressChangedEventHandler handler = delegate(object worker, ProgressChangedEventArgs ge)
                    {
                        backgroundWorker.ReportProgress(ge.ProgressPercentage, ge.UserState);
                    };

                    parser.ProgressChanged += handler;

                    try
                    {
                        parser.Process();
                    }
                    finally
                    {
                        // Unsubscribing in finally keeps the parser from holding a reference to
                        // this worker after Process returns or throws.
                        parser.ProgressChanged -= handler;
                    }

                    var blockIdMaximum = 0L;

                    List<icn_blocks_v> blocks = Utility.Current.GetBlocks(modelCache.Settings);
                    if (blocks.Count > 0)
                    {
                       blockIdMaximum = blocks.Max(v => v.blk_id);
                    }

                    using (List<icn_properties_v>.Enumerator properties = Utility.Current.GetProperties(modelCache.Settings).GetEnumerator())
                    {
                    while (properties.MoveNext())
                    {
                        icn_properties_v property = properties.Current;

                        // Each configured expression is evaluated against the destination, and the
                        // result is stored as a string property, created or overwritten.
                        Current.CreateOrUpdateDocumentProperty(entityDestination, property.ppy_name, MsoDocProperties.msoPropertyTypeString, Utility.Current.EvaluateExpression(destinationDocument, property.ppy_expression, ValueOfCasing.Normal));
                    }
                    }

                    // Runs after the properties are written, so the saved destination keeps the
                    // evaluated values but has no repository part or version property.
                    Utility.Current.RemoveRepository(destinationDocument);

                    // Document is on disk as fast as can be for this product.
                    // Saving to disk after update (not just to the repository) reduces the number of
                    // files in turnover (which can be substantial when save frequency is high).
                    entityDestination.Save();

                    if (closeSourceDocument)
                    {
                        // When the sender is a Form, the close is marshalled onto its UI thread
                        // with Invoke; otherwise it runs on the worker thread.
                        Form form = sender as Form;

                        if (form != null)
                        {
                           form.Invoke((MethodInvoker)delegate {
                                   // Close the source document.
                                   entitySource.Close();
                                   // Set inside the delegate right after Close returns, so an
                                   // exception thrown by Close leaves both the flag and the
                                   // reference unchanged.
                                   bClosedSource = true;

                                   // No reference to the document anymore.
                                   entitySource = null;
                              }
                           );
                        }
                        else
                        {
                             // If release to production fails, just close it as it better be closed.

                             // Close the source document.
                             entitySource.Close();
                             bClosedSource = true;

                             // No reference to the document anymore.
                             entitySource = null;
                        }
                    }
                }
                }
            }
            catch (Exception)
            {
                // Rethrows without changes; the catch exists only to pair with finally.
                throw;
            }
            finally
            {
                // If the source document still exists, this generation is not successful.
                if (   (entitySource != null
                    || bClosedSource)
                    && entityDestination != null)
                {
                    // Enable events again.
                    Utility.Current.SystemCurrentlyWorking = false;
                }

                // Only a source that was not closed is activated and restored, including turning
                // its screen updating back on.
                if (entitySource != null)
                {
                    entitySource.Activate();

                    entitySource.Application.ScreenUpdating = true;
                    entitySource.ActiveWindow.View.Type = originalViewType;
                    entitySource.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekMainDocument;
                }

                if (entityDestination != null)
                {
                    entityDestination.Activate();
                    entityDestination.ActiveWindow.View.Type = originalViewType;
                    entityDestination.ActiveWindow.ActivePane.View.SeekView = WdSeekView.wdSeekMainDocument;
                    // Alerts are restored through the destination's Application using the value
                    // read from the source's Application.
                    entityDestination.Application.DisplayAlerts = originalDisplayAlertsSource;
                }
            }

            // Reached only when no exception escaped; the destination is activated and its
            // selection moved before screen updating is turned back on.
            if (entityDestination != null)
            {
                 entityDestination.Activate();

                 Object oBookmarkID = WdGoToItem.wdGoToBookmark;     
                 Object oByBookmarkID = WdGoToDirection.wdGoToFirst; 
                 Object oMissing = Type.Missing;                     
                 Object oBookmarkName = Type.Missing;

                 // GoTo is asked for the first bookmark with no name given, and the returned range
                 // is not used further.
                 Microsoft.Office.Interop.Word.Range rMainDoc = entityDestination.Application.Selection.GoTo(ref oBookmarkID, ref oByBookmarkID, ref oMissing, ref oBookmarkName);

                 // Screen updating is turned back on last, after the selection has moved.
                 entityDestination.Application.ScreenUpdating = true;
            }
        }

        private Object GetDocumentProperty(Document entity, WdBuiltInProperty builtInProperty)
        {
            try
            {
                if (entity != null)
                {
                    return ((dynamic)entity.BuiltInDocumentProperties)[builtInProperty].Value;
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            { }

            return null;
        }

        /// <summary>
        /// Returns the document properties. Do not use for other document formats as Excel and Outlook.
        /// </summary>
        /// <param name="document">The active document.</param>
        /// <returns>The document properties found.</returns>
        public override Dictionary<string, Object> GetDocumentProperties(object document)
        {
            // Builds a name-to-value map for a Word document: built-in properties first, then a
            // file-name entry, then custom properties. A non-Word argument yields an empty map.
            Debug.Assert(document != null);

            Document entity = Current.GetDocumentAsWordDocument(document);

            Dictionary<string, Object> properties = new Dictionary<string, object>();

            if (entity != null)
            {
                 foreach (object builtInProperty in (IEnumerable)entity.BuiltInDocumentProperties)
                {
                    // Properties are read through dynamic because the enumerated COM items are
                    // untyped.
                    dynamic name = builtInProperty;

                    string propertyName = (string)name.Name;

                    Object value;

                    // Some built-in properties throw an exception when their value is read.
                    try
                    {
                        value = name.Value;
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        Trace.WriteLine(ex.ToString());

                        value = null;
                    }

                    // The shared helper is given the same owner and execution options fields that
                    // Current passes to UserInteraction.
                    Draritix.Basics.ExtensionMethods.AddOrReplaceUntyped(properties, owner, executionOptions, propertyName, value);
                 }
                // Dictionary.Add throws ArgumentException if a built-in property already used this
                // key; the value is only the file name, for example "Report.docx" for a path
                // ending in Report.docx.
                properties.Add(Utility.Current.FILE_NAME_DOCUMENT_PROPERTY, Path.GetFileName(GlobalsHandler.Current.GetFileNameOfDocument(document)));

                foreach (object customProperty in (IEnumerable)entity.CustomDocumentProperties)
                {
                    dynamic name = customProperty;

                    string propertyName = (string)name.Name;
                    // Custom property values are read without a try block, so a COMException here
                    // propagates out of the method.
                    Object value = name.Value;

                    Draritix.Basics.ExtensionMethods.AddOrReplaceUntyped(properties, owner, executionOptions, propertyName, value);
                 }


            }

            return properties;
        }


    }
}
