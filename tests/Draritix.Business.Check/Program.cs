using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Office;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Business.Check
{
    /// <summary>
    /// Runs the Business data layer's jobs that need no database: a row of a Business view, as the connection manager
    /// hands it to the view's factory (its field definitions and values), is read through the entity's typed properties;
    /// the view's primary key (by which the factory reads an inserted or updated row back) and natural key are those its
    /// generated fields name; the Office add-in library hides the ribbon's containers that have nothing left to click. Prints
    /// each check and "N passed, N failed".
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

            // The Office add-in library (013): after the privileges hid buttons, a menu or split button with nothing left
            // to click is hidden with it; a split button's enabled lead counts, a dynamic menu counts as itself.
            var factory = new RibbonFactory();
            var owner = GlobalState.ForAuto("Check", "ribbon");
            var staticMenu = factory.CreateRibbonMenu();
            staticMenu.Items.Add(Button(factory, false));
            staticMenu.Items.Add(Button(factory, false));
            var splitButton = factory.CreateRibbonSplitButton();
            splitButton.ButtonEnabled = false;
            splitButton.Items.Add(Button(factory, false));
            splitButton.Items.Add(Button(factory, true));
            var group = factory.CreateRibbonGroup();
            group.Items.Add(staticMenu);
            group.Items.Add(splitButton);
            int visible = OfficeUtility.MaintainVisibilityRibbonGroup(owner, null, group);
            Check(!staticMenu.Visible && splitButton.Visible && visible == 1,
                  $"a menu of hidden buttons is hidden, a split button with one visible item stays: {staticMenu.Visible}, {splitButton.Visible}, {visible}");

            splitButton.ButtonEnabled = true;
            splitButton.Items[1].Visible = false;
            var dynamicMenu = factory.CreateRibbonMenu();
            dynamicMenu.Dynamic = true;
            group.Items.Add(dynamicMenu);
            visible = OfficeUtility.MaintainVisibilityRibbonGroup(owner, null, group);
            Check(splitButton.Visible && dynamicMenu.Visible && visible == 2,
                  $"an enabled split button lead and a dynamic menu count: {splitButton.Visible}, {dynamicMenu.Visible}, {visible}");

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        private static RibbonButton Button(RibbonFactory factory, bool visible)
        {
            var button = factory.CreateRibbonButton();
            button.Visible = visible;
            return button;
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
