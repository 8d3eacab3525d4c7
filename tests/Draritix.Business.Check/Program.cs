using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Business.Data;
using Draritix.Data;

namespace Draritix.Business.Check
{
    /// <summary>
    /// Runs the Business data layer's jobs that need no database: a row of a Business view, as the connection manager
    /// hands it to the view's factory (its field definitions and values), is read through the entity's typed properties;
    /// the view's primary key (by which the factory reads an inserted or updated row back) and natural key are those its
    /// generated fields name. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private static int passed;
        private static int failed;

        public static int Main()
        {
            // A row of the VAT codes view, its columns in another order than the fields' and in lower case.
            var fields = new List<FieldDefinition>
            {
                new FieldDefinition("vce_name", "string", "varchar2"),
                new FieldDefinition("code", "string", "varchar2"),
                new FieldDefinition("vce_date_created", "datetime", "datetime"),
                new FieldDefinition("id", "string", "varchar2")
            };
            var created = new DateTime(2026, 3, 1, 12, 0, 0);
            var entity = DataContext.Current.BusVatCodesRFactory.CreateEntity(null, fields, new List<object> { "High rate", "H21", created, DBNull.Value });

            Check(entity.code == "H21" && entity.vce_name == "High rate", $"the row's texts are read by name: {entity.code}, {entity.vce_name}");
            Check(entity.vce_date_created == created, $"the creation date is read as a date: {entity.vce_date_created}");
            Check(entity.id == null && entity.vce_label == null, "a null value and a column the row lacks read as null");

            // The primary key, by which the factory reads an inserted or updated row back, and the natural key.
            var vatCodes = BusVatCodesRFields.Current;
            Check(vatCodes.PK?.FieldName == "ID" && vatCodes.NaturalKeyField?.FieldName == "CODE",
                  $"the primary key is ID and the natural key CODE: {vatCodes.PK?.FieldName}, {vatCodes.NaturalKeyField?.FieldName}");
            Check(vatCodes.NK.Select(field => field.FieldName).SequenceEqual(new[] { "CODE" }), "the natural key's columns are CODE alone");

            // A view whose generated fields are in another form (the periods), through its own factory.
            var period = DataContext.Current.BusGlPeriodsRFactory.CreateEntity(
                null, new List<FieldDefinition> { new FieldDefinition("gyr_code", "string", "varchar2") }, new List<object> { "2026" });
            Check(period.gyr_code == "2026" && BusGlPeriodsRFields.Current.PK?.FieldName == "ID",
                  $"a period's year code is read and its primary key is ID: {period.gyr_code}, {BusGlPeriodsRFields.Current.PK?.FieldName}");

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        private static void Check(bool condition, string description)
        {
            Console.WriteLine((condition ? "passed: " : "FAILED: ") + description);

            if (condition)
            {
                passed++;
            }
            else
            {
                failed++;
            }
        }
    }
}
