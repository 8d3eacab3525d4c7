using System;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;

namespace Draritix.Producer.Composition.Check
{
    /// <summary>
    /// Stores a composition model (a model with a block, its fields, a parameter, a property, a resource and a hook) in a
    /// Word document's repository XML as the Word add-in keeps it (a custom XML part, and a document property holding the
    /// part's id), reads it back through the repository classes, and checks that nothing is lost; XML that is no
    /// repository is refused. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private const string RepositoryProperty = "repository";

        public static int Main()
        {
            int passed = 0, failed = 0;
            void Check(bool condition, string what)
            {
                Console.WriteLine((condition ? "PASS " : "FAIL ") + what);
                if (condition)
                {
                    passed++;
                }
                else
                {
                    failed++;
                }
            }

            var repository = new icn_database_v();
            repository.models.Add(new icn_models_v { mdl_id = 1, mdl_code = "INVOICE", mdl_name = "Invoice", mdl_date_last_updated = new DateTime(2026, 12, 1, 8, 30, 0), mdl_repository_version = 3, mdl_lock_name = true });
            repository.blocks.Add(new icn_blocks_v { blk_id = 10, mdl_id = 1, blk_code = "LINES", blk_select_clause = "select item, amount from invoice_lines", blk_select_ordering_clause = "item", blk_active_flag = true });
            repository.fields.Add(new icn_fields_v { fid_id = 100, blk_id = 10, mdl_id = 1, fid_name = "item", fid_max_length = 40 });
            repository.fields.Add(new icn_fields_v { fid_id = 101, blk_id = 10, mdl_id = 1, fid_name = "amount", fid_precision = 12, fid_scale = 2 });
            repository.parameters.Add(new icn_parameters_v { prr_id = 5, mdl_id = 1, prr_code = "CUSTOMER", prr_value = "42", prr_display_flag = true });
            repository.properties.Add(new icn_properties_v { ppy_id = 6, mdl_id = 1, ppy_name = "Title", ppy_expression = "'Invoice ' || :CUSTOMER" });
            repository.resources.Add(new icn_resources_v { rse_id = 7, mdl_id = 1, rse_code = "GREETING", rse_value = "Geachte klant", rse_language = icn_resources_vRse_language.nl });
            repository.hooks.Add(new icn_hooks_v { hok_id = 8, mdl_id = 1, hok_code = "AFTER", hok_language = icn_hooks_vHok_language.CSharp, hok_languageSpecified = true, hok_content = Encoding.UTF8.GetBytes("return 0;") });

            // Stored as the Word add-in keeps it: the XML in a custom part, the part's id in a document property.
            var document = new Document { Name = "Invoice.docx" };
            CustomXMLPart stored = document.CustomXMLParts.Add(repository.Serialize());
            ((DocumentProperties)document.CustomDocumentProperties).Add(Name: RepositoryProperty, LinkToContent: false, Type: MsoDocProperties.msoPropertyTypeString, Value: stored.Id);

            string partId = (string)((DocumentProperties)document.CustomDocumentProperties)[RepositoryProperty].Value;
            bool read = icn_database_v.Deserialize(document.CustomXMLParts.SelectByID(partId).XML, out icn_database_v back, out Exception error);
            Check(read && error == null, "the repository XML in the document reads back: " + error?.Message);
            icn_models_v model = back?.models.SingleOrDefault();
            Check(model != null && model.mdl_code == "INVOICE" && model.mdl_date_last_updated == new DateTime(2026, 12, 1, 8, 30, 0)
                  && model.mdl_document_id == null && model.mdl_lock_name && !model.mdl_lock_code,
                  "the model reads back with its dates, its empty central model link and its locks");
            Check(back != null && back.blocks.Single().blk_select_clause == "select item, amount from invoice_lines"
                  && back.fields.Where(f => f.blk_id == 10).Select(f => f.fid_name).SequenceEqual(new[] { "item", "amount" })
                  && back.fields[0].fid_max_length == 40 && back.fields[0].fid_scale == null && back.fields[1].fid_scale == 2,
                  "the block reads back with its select and its fields in order, with their sizes");
            Check(back != null && back.parameters.Single().prr_value == "42" && back.properties.Single().ppy_expression == "'Invoice ' || :CUSTOMER"
                  && back.resources.Single().rse_language == icn_resources_vRse_language.nl,
                  "the parameter, the property and the resource (with its language) read back");
            icn_hooks_v hook = back?.hooks.SingleOrDefault();
            Check(hook != null && hook.hok_language == icn_hooks_vHok_language.CSharp && Encoding.UTF8.GetString(hook.hok_content) == "return 0;"
                  && hook.hok_document_id == null,
                  "the hook reads back with its language and content");

            // XML that is no repository is refused, with the reason.
            read = icn_database_v.Deserialize("<icn_hooks_v><hok_id>1</hok_id></icn_hooks_v>", out back, out error);
            Check(!read && back == null && error is InvalidOperationException, "XML that is no repository is refused");

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }
    }
}
