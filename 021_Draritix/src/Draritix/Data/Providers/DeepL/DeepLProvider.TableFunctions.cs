/*
 * Registers eight table functions on the DeepL provider: translation of one text and of a text
 * list, language detection for both shapes, and rephrasing and correction for both shapes. Each
 * function is built in the same way. A parameter list is filled, CreateODataObjectDefinition ties
 * it to a category, an operation value, an SQL name, a request path and a description, and
 * AddField plus the shared helpers then attach the result fields to that definition. The global
 * state, execution options and execution step are passed unchanged to every call.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL
{
	public partial class DeepLProvider : JsonProviderFromHttpBase
	{
		/// <summary>
		/// Fields are added to a definition in call sequence, so every definition must be created
		/// before its fields. The helper calls decide which shared columns each function carries.
		/// </summary>
		private void DefineTableFunctions(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata)
		{
			TableFunctionParameterList textParameters = new TableFunctionParameterList(22);
			// For a single text, target_lang is passed true at the same position where the list
			// variant passes false. Only the list variant has per-element languages to fall back
			// on.
			textParameters.Add(new TableFunctionParameter(globalState, executionOptions, "text", "string", "varchar2", true, (object)null, "The text to translate.", default(DataFormat?), (object)null, null, false));
			textParameters.Add(new TableFunctionParameter(globalState, executionOptions, "target_lang", "string", "varchar2", true, (object)null, "The language to translate into, such as NL, DE or EN-GB.", default(DataFormat?), (object)null, null, false));
			// Translation options shared with the list variant are appended after the two leading
			// parameters, so text and target_lang stay first in both functions.
			AddTranslationParameters(globalState, executionOptions, textParameters);
			ODataObjectDefinition translationsByText = CreateODataObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata, "Translate", "TranslationsByText", global::BusinessData.DeepLOperation.Value7, "fenladex_dpl_translations_by_text", "/v2/translate", (string)null, (string[])null, textParameters, false, false, false, "The translation of one text. Billed per character on every execution.");
			// Translation result fields come last. The single-text function gets no key or
			// per-element columns.
			AddTranslationFields(globalState, executionOptions, sqlExecutionStep, translationsByText);

			// The list variant takes a clob rather than a varchar2, because one JSON array holds
			// many texts.
			TableFunctionParameterList textListParameters = new TableFunctionParameterList(22);
			textListParameters.Add(new TableFunctionParameter(globalState, executionOptions, "text_list", "string", "clob", true, (object)null, "JSON array of texts, or of objects with text and optionally key, target_lang, source_lang, glossary_id and context.", default(DataFormat?), (object)null, null, false));
			// This is the fallback language, used for any element whose object form names no
			// target_lang of its own.
			textListParameters.Add(new TableFunctionParameter(globalState, executionOptions, "target_lang", "string", "varchar2", false, (object)null, "The language to translate into, for every element that names none of its own.", default(DataFormat?), (object)null, null, false));
			AddTranslationParameters(globalState, executionOptions, textListParameters);
			ODataObjectDefinition translationsByTextList = CreateODataObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata, "Translate", "TranslationsByTextList", global::BusinessData.DeepLOperation.Value8, "fenladex_dpl_translations_by_text_list", "/v2/translate", (string)null, (string[])null, textListParameters, false, false, false, "The translation of a list of texts, in as few requests as the request size of DeepL allows. Billed per character on every execution.");
			// List fields go on first, ahead of the per-element language fields and the shared
			// translation fields. That keeps each result row tied to the element it came from.
			AddTextListFields(globalState, executionOptions, sqlExecutionStep, translationsByTextList);
			AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)translationsByTextList, "target_lang", "string", false, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "The target language of the element.");
			// This column carries the element's source_lang as it was requested. The detected
			// language, if any, arrives through the translation fields added next.
			AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)translationsByTextList, "source_lang", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "The source language of the element as requested.");
			AddTranslationFields(globalState, executionOptions, sqlExecutionStep, translationsByTextList);

			// Detection builds its single parameter through CreateSourceTextParameterList and
			// skips AddTranslationParameters, so none of the translation options apply. Both
			// detection variants call the v3 path rather than a v2 one.
			ODataObjectDefinition detectionsByText = CreateODataObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata, "Translate", "LanguageDetectionsByText", global::BusinessData.DeepLOperation.Value9, "fenladex_dpl_language_detections_by_text", "/v3/detect/language", (string)null, (string[])null, CreateSourceTextParameterList(globalState, executionOptions, "text", "The text whose language is to be detected."), false, false, false, "The language of one text. A beta of DeepL that needs an opt-in per account.");
			// Only the two detection columns are added here. The single-text variant has no list
			// fields.
			AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)detectionsByText, "detected_language", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "The detected language; only when the status is success.");
			AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)detectionsByText, "detection_status", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "success, insufficient_confidence, unsupported_language or no_language_detected.");

			// Both detection variants share this path. They differ in operation value, SQL name,
			// parameter name and the list fields added below.
			ODataObjectDefinition detectionsByTextList = CreateODataObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata, "Translate", "LanguageDetectionsByTextList", global::BusinessData.DeepLOperation.Value10, "fenladex_dpl_language_detections_by_text_list", "/v3/detect/language", (string)null, (string[])null, CreateSourceTextParameterList(globalState, executionOptions, "text_list", "JSON array of texts, or of objects with text and optionally key."), false, false, false, "The language of a list of texts, 50 texts per request. A beta of DeepL that needs an opt-in per account.");
			// The list fields match those of the translation list, so callers join results back to
			// their input the same way.
			AddTextListFields(globalState, executionOptions, sqlExecutionStep, detectionsByTextList);
			AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)detectionsByTextList, "detected_language", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "The detected language; only when the status is success.");
			AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)detectionsByTextList, "detection_status", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "success, insufficient_confidence, unsupported_language or no_language_detected.");

			// The four Write functions differ only in the tuple values. isList picks text_list
			// (clob) or text (varchar2), and isImprovement adds the style and tone options and
			// picks the descriptions. Rephrase and correct each serve a single-text and a list
			// variant, and resultField names the output column.
			foreach ((string tableName, global::BusinessData.DeepLOperation operation, string sqlName, string path, string resultField, bool isList, bool isImprovement) in new[]{("TextImprovementsByText", global::BusinessData.DeepLOperation.Value11, "fenladex_dpl_text_improvements_by_text", "/v2/write/rephrase", "improved_text", false, true), ("TextImprovementsByTextList", global::BusinessData.DeepLOperation.Value12, "fenladex_dpl_text_improvements_by_text_list", "/v2/write/rephrase", "improved_text", true, true), ("TextCorrectionsByText", global::BusinessData.DeepLOperation.Value13, "fenladex_dpl_text_corrections_by_text", "/v2/write/correct", "corrected_text", false, false), ("TextCorrectionsByTextList", global::BusinessData.DeepLOperation.Value14, "fenladex_dpl_text_corrections_by_text_list", "/v2/write/correct", "corrected_text", true, false) })
			{
				// The capacity of 4 matches the largest count added in this loop: one text
				// parameter, target_lang, writing_style and tone. Corrections stop at two.
				TableFunctionParameterList writeParameters = new TableFunctionParameterList(4){
					isList ? new TableFunctionParameter(globalState, executionOptions, "text_list", "string", "clob", true, null, "JSON array of texts, or of objects with text and optionally key.", default(DataFormat?), null, null, false) : new TableFunctionParameter(globalState, executionOptions, "text", "string", "varchar2", true, null, "The text to improve.", default(DataFormat?), null, null, false)
				};
				// target_lang is optional here for both shapes. Without it the result stays in the
				// language of the text.
				writeParameters.Add(new TableFunctionParameter(globalState, executionOptions, "target_lang", "string", "varchar2", false, null, "The language of the result, such as en-GB or de; when absent the language of the text.", default(DataFormat?), null, null, false));
				if (isImprovement)
				{
					// Only rephrasing accepts style and tone. Correction tuples never reach this
					// branch.
					writeParameters.Add(new TableFunctionParameter(globalState, executionOptions, "writing_style", "string", "varchar2", false, null, "academic, business, casual, default or simple, optionally prefixed by prefer_.", default(DataFormat?), null, null, false));
					writeParameters.Add(new TableFunctionParameter(globalState, executionOptions, "tone", "string", "varchar2", false, null, "confident, default, diplomatic, enthusiastic or friendly, optionally prefixed by prefer_.", default(DataFormat?), null, null, false));
				}
				string tableDescription = isImprovement ? "The text rewritten for fluency, optionally in a writing style or tone. Billed per character on every execution." : "The text with spelling and grammar corrected, with as few changes as possible. Billed per character on every execution.";
				// The category here is "Write" rather than "Translate", and the tuple supplies the
				// table name, operation, SQL name and path.
				ODataObjectDefinition writeDefinition = CreateODataObjectDefinition(globalState, executionOptions, sqlExecutionStep, metadata, "Write", tableName, operation, sqlName, path, (string)null, (string[])null, writeParameters, false, false, false, tableDescription);
				if (isList)
				{
					// Only list variants get the list fields, placed before the result column as
					// in the translation and detection lists.
					AddTextListFields(globalState, executionOptions, sqlExecutionStep, writeDefinition);
				}

				string resultDescription = isImprovement ? "The improved text." : "The corrected text.";
				// The column name comes from the tuple, so improvements yield improved_text and
				// corrections yield corrected_text.
				AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)writeDefinition, resultField, "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), resultDescription);

				// Both languages are added to all four Write functions, after the result column.
				AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)writeDefinition, "detected_source_language", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "The language detected in the text.");
				AddField(globalState, executionOptions, sqlExecutionStep, (ObjectDefinition)writeDefinition, "target_language", "string", true, null, default(int?), default(TextPadding?), null, default(DataFormat?), null, null, (JsonGetValueDelegate)null, true, default(int?), "The language of the result.");
			}
		}
	}
}
