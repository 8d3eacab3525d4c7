/*
 * Holds fixed label texts for the older view details screen as internal string constants. Nothing
 * here translates them, so each text is shown exactly as written.
 */
namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// The labels of the fields of the older view details screen, in the plain text of their names.
    /// </summary>
    internal static class OPTXTxt
    {
        internal const string Application = "Application";

        internal const string Name = "Name";

        internal const string Label = "Label";

        /// <summary>
        /// Singular and plural labels come in pairs, one pair for accounts and one for cats.
        /// </summary>
        internal const string AccountLabelSingular = "Account label singular";

        internal const string AccountLabelPlural = "Account label plural";

        internal const string CatLabelSingular = "Cat label singular";

        internal const string CatLabelPlural = "Cat label plural";

        /// <summary>
        /// These labels keep only their first word capitalised, like every other text in this
        /// class.
        /// </summary>
        internal const string AdditionalWhereClause = "Additional where clause";

        internal const string AdditionalSelectClause = "Additional select clause";

        internal const string OrderBy = "Order by";

        internal const string Create = "Create";

        internal const string CreateTempTable = "Create temp table";

        /// <summary>
        /// The text is two words, "Hard coded", though the member name writes it as one.
        /// </summary>
        internal const string Hardcoded = "Hard coded";

        internal const string OptimizerHint = "Optimizer hint";

        internal const string ViewDefinition = "View definition";

        internal const string ExampleStatement = "Example statement";

        internal const string Documentation = "Documentation";

        /// <summary>
        /// There is one grant label for each of select, insert, update and delete, in that order.
        /// </summary>
        internal const string GrantSelect = "Grant select";

        internal const string GrantInsert = "Grant insert";

        internal const string GrantUpdate = "Grant update";

        internal const string GrantDelete = "Grant delete";

        /// <summary>
        /// The text spells out the member name with a space, as "Icon URL".
        /// </summary>
        internal const string IconURL = "Icon URL";

        /// <summary>
        /// There are sixteen numbered definition labels. This first one has no number, and the rest
        /// carry 2 to 16 in both the name and the text.
        /// </summary>
        internal const string HardCodedDefinition = "Hard coded definition";

        internal const string HardCodedDefinition2 = "Hard coded definition 2";

        internal const string HardCodedDefinition3 = "Hard coded definition 3";

        internal const string HardCodedDefinition4 = "Hard coded definition 4";

        internal const string HardCodedDefinition5 = "Hard coded definition 5";

        internal const string HardCodedDefinition6 = "Hard coded definition 6";

        internal const string HardCodedDefinition7 = "Hard coded definition 7";

        internal const string HardCodedDefinition8 = "Hard coded definition 8";

        internal const string HardCodedDefinition9 = "Hard coded definition 9";

        internal const string HardCodedDefinition10 = "Hard coded definition 10";

        internal const string HardCodedDefinition11 = "Hard coded definition 11";

        internal const string HardCodedDefinition12 = "Hard coded definition 12";

        internal const string HardCodedDefinition13 = "Hard coded definition 13";

        internal const string HardCodedDefinition14 = "Hard coded definition 14";

        internal const string HardCodedDefinition15 = "Hard coded definition 15";

        internal const string HardCodedDefinition16 = "Hard coded definition 16";

        internal const string View = "View";
    }
}
