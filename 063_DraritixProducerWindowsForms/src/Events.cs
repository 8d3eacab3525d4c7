/*
 * Supplies grid group-by evaluators, event-argument types and the definition model for search
 * panels. The three evaluators sort grid rows into groups: booleans go into translated yes/no
 * groups, date-times are grouped by calendar day, and delimited strings are grouped by their first
 * segment. Each evaluator pairs a GetGroupByValue with a DoesGroupContainRow test that applies the
 * same normalisation. Search layouts nest from the outside in: SearchCellDefinitionCollection
 * (groups by key, starting with a default group), then SearchGroupDefinition (a list of columns),
 * then SearchColumnDefinition (a dictionary of SearchFieldDefinition entries). Each level numbers
 * its children from its own counter, and its Clone copies those counters together with the
 * content. StartupDocument holds a document name and its parameters in a shape the XmlSerializer
 * can write and read.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using Draritix.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Group-by evaluator that folds any cell value into one of two groups, captioned with the
    /// translated yes and no texts.
    /// </summary>
    public class BooleanGroupByEvaluator : IGroupByEvaluator
    {
        public BooleanGroupByEvaluator()
        {
        }

        /// <summary>
        /// The group caption is taken from the group row's value, not from the row passed in. For
        /// example, a value of false becomes the translated "no" text.
        /// </summary>
        public object GetGroupByValue(UltraGridGroupByRow groupbyRow, UltraGridRow row)
        {
            var rowValue = GetValue(groupbyRow.Value);

            return
                rowValue
                    ? DataContext.Current.Translations.fenladex_yes
                    : DataContext.Current.Translations.fenladex_no;
        }

        /// <summary>
        /// Reduces a cell value to a bool. A bool is returned as is. A string is parsed
        /// case-insensitively, so "False" gives false, while an unparsable string such as "x" gives
        /// true. Null and every other type fall through to the final branch and also count as true.
        /// </summary>
        private bool GetValue(object o)
        {
            if (o is bool)
            {
                return (bool)o;
            }
            else if (o is bool?)
            {
                return ((bool?)o) ?? default(bool);
            }
            else if (o is string)
            {
                var value = (string)o;

                bool result;
                // A string that does not parse is deliberately treated as true, the same as the
                // non-string fallback below.
                return
                    bool.TryParse(value, out result)
                        ? result
                        : true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The group row's value is expected to be the caption string produced by GetGroupByValue.
        /// The row belongs to the group when its normalised cell value agrees with whether that
        /// caption is the "yes" text. For example, a null cell returns true from GetValue and
        /// therefore joins the "yes" group.
        /// </summary>
        public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)
        {
            var groupbyValue = (string)groupbyRow.Value;

            var value1 = string.Equals(groupbyValue, DataContext.Current.Translations.fenladex_yes);
            var value2 = GetValue(row.Cells[groupbyRow.Column].Value);

            return value1 == value2;
        }
    }

    /// <summary>
    /// Group-by evaluator that ignores the time of day, so all values falling on the same calendar
    /// day share one group.
    /// </summary>
    public class DateTimeGroupByEvaluator : IGroupByEvaluator
    {
        public DateTimeGroupByEvaluator()
        {
        }

        /// <summary>
        /// Strips the time part from the group value, so 09:15 and 17:40 on the same day both yield
        /// midnight of that day. A null value gives a null group.
        /// </summary>
        public object GetGroupByValue(UltraGridGroupByRow groupbyRow, UltraGridRow row)
        {
            var value = (DateTime?)groupbyRow.Value;

            return
                value == null
                    ? null
                    : (object)value.Value.Date;
        }

        /// <summary>
        /// Both values are cast to DateTime?, so the cells of the grouped column must hold DateTime
        /// values or null.
        /// </summary>
        public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)
        {
            var date1 = (DateTime?)row.Cells[groupbyRow.Column].Value;
            var date2 = (DateTime?)groupbyRow.Value;

            // Null belongs only with null, which gives empty cells a group of their own.
            if (date1 == null && date2 == null)
            {
                return true;
            }

            if (date1 == null || date2 == null)
            {
                return false;
            }
            else
            {
                // Only the date parts are compared, which mirrors the truncation done in
                // GetGroupByValue.
                return DateTime.Compare(date1.Value.Date, date2.Value.Date) == 0;
            }
        }
    }

    /// <summary>
    /// Group-by evaluator that groups string cells by the text in front of the first occurrence of
    /// the configured delimeter.
    /// </summary>
    public class GroupedValueGroupByEvaluator : IGroupByEvaluator
    {
        /// <summary>
        /// Separator given to the constructor and used when splitting every cell value.
        /// </summary>
        private string delimeter;

        public GroupedValueGroupByEvaluator(string delimeter)
        {
            this.delimeter = delimeter;
        }

        /// <summary>
        /// An empty or null first segment becomes a null group value, so all such rows end up in
        /// the same group.
        /// </summary>
        public object GetGroupByValue(UltraGridGroupByRow groupbyRow, UltraGridRow row)
        {
            var result = GetValue(groupbyRow.Value);

            return
                result == null || result.Length == 0
                    ? null
                    : (object)result;
        }

        /// <summary>
        /// Returns the first non-empty segment of a string value. With a delimeter of "/", the
        /// value "A/B/C" gives "A", and "/A" also gives "A" because empty entries are removed by
        /// the split. Non-string values, null and strings made up only of delimiters give null.
        /// </summary>
        private string GetValue(object o)
        {
            if (o == null)
            {
                return null;
            }

            if (!(o is string))
            {
                return null;
            }

            var value = (string)o;

            var splitDelimiters = new string[1];
            splitDelimiters[0] = delimeter;

            // RemoveEmptyEntries means leading delimiters never produce an empty first segment.
            var result = value.Split(splitDelimiters, StringSplitOptions.RemoveEmptyEntries);

            if (result == null || result.Length == 0)
            {
                return null;
            }

            return result[0];
        }

        /// <summary>
        /// The group value is compared with the cell's first segment using ordinal string equality.
        /// A cell with no segment gives null, which matches a group whose value is null.
        /// </summary>
        public bool DoesGroupContainRow(UltraGridGroupByRow groupbyRow, UltraGridRow row)
        {
            var groupbyValue = (string)groupbyRow.Value;
            var value = GetValue(row.Cells[groupbyRow.Column].Value);

            return string.Equals(groupbyValue, value);
        }
    }

    /// <summary>Gebeurtenis voor button click</summary>
    public class CustomButtonClickEventArgs : EventArgs
    {
        /// <summary>Constructor</summary>
        /// <param name="key">Sleutel</param>
        public CustomButtonClickEventArgs(string key)
        {
            // The key is fixed at construction; handlers can only read it.
            this.key = key;
        }

        /// <summary>
        /// Backing field for Key, set only by the constructor.
        /// </summary>
        private string key;

        /// <summary>Sleutel</summary>
        public string Key { get { return key; } }
    }

    /// <summary>Gebeurtenis voor controle tonen</summary>
    public class CheckTabShowEventArgs : EventArgs
    {
        /// <summary>Constructor</summary>
        /// <param name="control">Besturingselement</param>
        public CheckTabShowEventArgs(IGenericUIComponent control)
        {
            // The component is fixed at construction and exposed read-only.
            this.control = control;
        }

        /// <summary>
        /// Backing field for Control, set only by the constructor.
        /// </summary>
        private IGenericUIComponent control;

        /// <summary>Besturingselement</summary>
        public IGenericUIComponent Control { get { return control; } }
    }

    /// <summary>
    /// Arguments for asking for a filter object for one entity field of a list. Both values are
    /// fixed at construction.
    /// </summary>
    public class GetListFilterObjectEventArgs : EventArgs
    {
        public GetListFilterObjectEventArgs(IListBase listBase, EntityField entityField)
        {
            this.ListBase = listBase;
            this.EntityField = entityField;
        }

        public IListBase ListBase { get; private set; }

        public EntityField EntityField { get; private set; }
    }

    /// <summary>
    /// Arguments for deciding whether a group on a details-edit component should be shown.
    /// </summary>
    public class CheckDetailsEditGroupShowEventArgs : EventArgs
    {
        public CheckDetailsEditGroupShowEventArgs(IDetailsEditBase detailsEditBase)
        {
            this.DetailsEditBase = detailsEditBase;
        }

        public IDetailsEditBase DetailsEditBase { get; private set; }
    }

    /// <summary>
    /// Arguments for deciding whether a group on a details component should be shown.
    /// </summary>
    public class CheckDetailsGroupShowEventArgs : EventArgs
    {
        public CheckDetailsGroupShowEventArgs(IDetailsBase detailsBase)
        {
            this.DetailsBase = detailsBase;
        }

        public IDetailsBase DetailsBase { get; private set; }
    }

    /// <summary>
    /// Arguments for deciding whether a search group should be shown. They carry the search panel
    /// the group belongs to.
    /// </summary>
    public class CheckSearchGroupShowEventArgs : EventArgs
    {
        public CheckSearchGroupShowEventArgs(ISearchPanelBase searchPanelBase)
        {
            this.SearchPanelBase = searchPanelBase;
        }

        public ISearchPanelBase SearchPanelBase { get; private set; }
    }

    /// <summary>Gebeurtenis voor het selecteren van een item</summary>
    public class ItemSelectedEventArgs : EventArgs
    {
        /// <summary>Constructor</summary>
        /// <param name="item">Item</param>
        public ItemSelectedEventArgs(IEntity item, string tableShortKey, string naturalKeyValue)
        {
            // Unlike most of the event args in this namespace, all three properties have public
            // setters, so handlers can replace the values after construction.
            this.Item = item;
            this.TableShortKey = tableShortKey;
            this.NaturalKey = naturalKeyValue;
        }

        /// <summary>Item</summary>
        public IEntity Item { get; set; }

        /// <summary>
        /// Short key of the table the selected item belongs to.
        /// </summary>
        public string TableShortKey { get; set; }

        /// <summary>
        /// Filled from the constructor's naturalKeyValue argument.
        /// </summary>
        public string NaturalKey { get; set; }
    }

    /// <summary>Gebeurtenis voor inhoud opvragen</summary>
    public class GetContentEventArgs : EventArgs
    {
        /// <summary>Constructor</summary>
        /// <param name="panelHeight">Hoogte paneel</param>
        public GetContentEventArgs(int panelHeight)
        {
            // The height is fixed at construction and exposed through the read-only PanelHeight.
            this.panelHeight = panelHeight;
        }

        /// <summary>
        /// Backing field for PanelHeight, set only by the constructor.
        /// </summary>
        private int panelHeight;

        /// <summary>Hoogte paneel</summary>
        public int PanelHeight { get { return panelHeight; } }
    }

    /// <summary>Gebeurtenis voor het opvragen van een filterobject</summary>
    public class GetFilterObjectEventArgs : EventArgs
    {
        /// <summary>Constructor</summary>
        /// <param name="control">Besturingselement</param>
        /// <param name="entityField">Entiteit-kolom</param>
        /// <param name="name">Naam</param>
        public GetFilterObjectEventArgs(IGenericUIComponent control, EntityField entityField, string name)
        {
            // All three values have private setters, so they cannot change after construction.
            Control = control;
            EntityField = entityField;
            Name = name;
        }

        /// <summary>Besturingselement</summary>
        public IGenericUIComponent Control { get; private set; }
        /// <summary>Entiteit-kolom</summary>
        public EntityField EntityField { get; private set; }
        /// <summary>Naam</summary>
        public string Name { get; private set; }
    }

    /// <summary>
    /// Arguments raised when the text of a search component changes. They carry the component and
    /// the entity field it searches on.
    /// </summary>
    public class SearchBaseTextChangedEventArgs : EventArgs
    {
        public SearchBaseTextChangedEventArgs(ISearchBase searchBase, EntityField entityField)
        {
            this.SearchBase = searchBase;
            this.EntityField = entityField;
        }

        public ISearchBase SearchBase { get; private set; }

        public EntityField EntityField { get; private set; }
    }

    /// <summary>
    /// One column of a search group, mapping each unique field name to its definition. Position is
    /// the column's index within its group. The two counters number added fields and empty
    /// placeholders independently of each other.
    /// </summary>
    public class SearchColumnDefinition : Dictionary<string, SearchFieldDefinition>, ICloneable
    {
        public SearchColumnDefinition()
        {
        }

        /// <summary>
        /// Used by SearchGroupDefinition.Add, which passes the group's running column counter as
        /// the position.
        /// </summary>
        public SearchColumnDefinition(int position)
        {
            Position = position;
        }

        public int Position { get; private set; }

        /// <summary>
        /// The next field position. It is incremented on every Add, including an Add whose name
        /// later had to be changed.
        /// </summary>
        private int fieldPosition = 0;
        /// <summary>
        /// The next suffix for placeholder names created by AddEmpty.
        /// </summary>
        private int emptyItemsCounter = 0;

        /// <summary>
        /// Builds a definition from the arguments and stores it under a unique name. The
        /// definition's position comes from the running counter, and its name comes from the
        /// definition's own fallback rules. If the name is already taken, a numeric suffix is
        /// added. For example, adding "Amount" three times yields the keys "Amount", "Amount-0" and
        /// "Amount-1".
        /// </summary>
        public SearchFieldDefinition Add(EntityField entityField, string label = null, string name = null, string displayControl = null, IGenericUIComponentOptions controlOptions = null, SearchFieldOptions options = SearchFieldOptions.None, int? width = null, int? height = null, string format = null, string postText = null, GetContentEventHandler getContent = null, GetDataSourceEventHandler getDataSource = null, SearchBaseTextChangedEventHandler textChanged = null, GetFilterObjectEventHandler getCustomFilterObject = null)
        {
            var searchFieldDefinition = new SearchFieldDefinition(entityField, label, name, displayControl, controlOptions, options, width, height, fieldPosition++, format, postText, getContent, getDataSource, textChanged, getCustomFilterObject);

            var counter = 0;
            // The name settled by the definition's constructor, that is the given name, the field
            // name or "Field", is used as the base for any suffixes.
            var originalName = name = searchFieldDefinition.Name;

            while (true)
            {
                SearchFieldDefinition existing;

                // A free name ends the search, and so does a key that is present but mapped to
                // null; that key is then reused.
                if (!this.TryGetValue(name, out existing))
                    break;
                if (existing == null)
                    break;

                // The counter starts at 0 for every call and is not stored, so the suffixes are
                // found again by probing each time.
                name = string.Format(
                    "{0}-{1:N0}", 
                    originalName, 
                    counter++);
            }

            // The name on the definition is kept equal to its dictionary key.
            searchFieldDefinition.Name = name;

            // A rename is only reported to the trace output; the caller still receives the stored
            // definition with its new name.
            if (!string.Equals(name, originalName))
                Trace.WriteLine(
                    string.Format(
                        "Conflicting definition for '{0}'; using '{1}'."
                        , originalName
                        , name));

            this.AddSafe(name, searchFieldDefinition);

            return searchFieldDefinition;
        }

        /// <summary>
        /// Adds a spacer entry with no entity field and an empty label, which makes IsEmpty true
        /// for it. It does not use fieldPosition, so its Position stays 0.
        /// </summary>
        public SearchFieldDefinition AddEmpty()
        {
            var searchFieldDefinition = new SearchFieldDefinition();
            // Each placeholder gets a distinct key, such as "?empty_search_item_0" and then
            // "?empty_search_item_1", so several spacers can share one column.
            searchFieldDefinition.Name = string.Format("?empty_search_item_{0:N0}", emptyItemsCounter++);
            searchFieldDefinition.Label = string.Empty;
            this.AddSafe(searchFieldDefinition.Name, searchFieldDefinition);

            return searchFieldDefinition;
        }

        /// <summary>
        /// Collects the entity field of each definition in the order the dictionary enumerates its
        /// values. Placeholders contribute a null EntityField to the Append call.
        /// </summary>
        public List<EntityField> GetFields()
        {
            var result = new List<EntityField>();

            foreach (var searchFieldDefinition in Values)
            {
                DataUtility.Append(result, new EntityField[] { searchFieldDefinition.EntityField });
            }

            return result;
        }

        /// <summary>
        /// The clone keeps this column's Position and both counters, so fields added to the copy
        /// continue the same numbering. Each definition is cloned under its existing key.
        /// </summary>
        public SearchColumnDefinition Clone()
        {
            var result = new SearchColumnDefinition();
            result.Position = Position;
            result.emptyItemsCounter = this.emptyItemsCounter;
            result.fieldPosition = this.fieldPosition;

            foreach (var field in this)
            {
                result.AddSafe(field.Key, field.Value.Clone());
            }

            return result;
        }

        /// <summary>
        /// Explicit ICloneable implementation that forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>Definitie element van zoeken</summary>
    public class SearchFieldDefinition : ICloneable
    {
        /// <summary>Constructor</summary>
        public SearchFieldDefinition()
        {
        }

        /// <summary>Constructor</summary>
        /// <param name="entityField">Entiteit-kolom</param>
        /// <param name="label">Label</param>
        /// <param name="name">Naam</param>
        /// <param name="displayControl">Tonen besturingselement</param>
        /// <param name="controlOptions">Opties besturingselement</param>       
        /// <param name="options">Opties</param>
        /// <param name="width">Breedte</param>
        /// <param name="height">Hoogte</param>
        /// <param name="position">Rangschikking</param>
        /// <param name="format">Формат</param>
        /// <param name="postText">Aanvullende tekst</param>
        /// <param name="getContent">Event handler voor het ophalen van content</param>
        /// <param name="getDataSource">Event handler voor het ophalen van een data bron</param>
        /// <param name="textChanged">Event handler voor wijziging van de tekst</param>
        /// <param name="getCustomFilterObject">Event handler voor het ophalen van een aangepast filter object</param>
        public SearchFieldDefinition(
             EntityField entityField
            , string label
            , string name
            , string displayControl
            , IGenericUIComponentOptions controlOptions
            , SearchFieldOptions options
            , int? width
            , int? height
            , int position
            , string format
            , string postText
            , GetContentEventHandler getContent
            , GetDataSourceEventHandler getDataSource
            , SearchBaseTextChangedEventHandler textChanged
            , GetFilterObjectEventHandler getCustomFilterObject)
        {
            // The arguments are stored first because the defaulting below reads back the
            // EntityField, Label and DisplayControl properties.
            this.EntityField = entityField;
            this.Label = label;

            // When no display control is given and a field exists, the field's own DisplayControl
            // is used, with the textbox search control as the fallback. Without a field, the given
            // value is kept even if it is empty.
            if (string.IsNullOrEmpty(displayControl))
            {
                // This type test is true exactly when EntityField is not null.
                if (EntityField is EntityField)
                {
                    if (string.IsNullOrEmpty(entityField.DisplayControl))
                    {
                        displayControl = IntegrationConstants.SEARCHCONTROL_TEXTBOX;
                    }
                    else
                    {
                        displayControl = entityField.DisplayControl;
                    }
                }
            }

            this.DisplayControl = displayControl;

            // Label defaulting applies only when a field exists and no label was given.
            if (EntityField is EntityField)
            {
                if (string.IsNullOrEmpty(Label))
                {
                    // For date, datetime and integer controls, only the prefix is used as the
                    // label; these controls are the only case in which the singular label is
                    // dropped.
                    if (!string.IsNullOrEmpty(EntityField.LabelSingularPrefix) && (string.Equals(DisplayControl, IntegrationConstants.SEARCHCONTROL_DATE) || string.Equals(DisplayControl, IntegrationConstants.SEARCHCONTROL_DATETIME) || string.Equals(DisplayControl, IntegrationConstants.SEARCHCONTROL_INTEGER)))
                    {
                        Label = EntityField.LabelSingularPrefix;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(EntityField.LabelSingular))
                        {
                            if (!string.IsNullOrEmpty(EntityField.LabelSingularPrefix))
                            {
                                // Otherwise prefix and singular label are joined by a space. For
                                // example, the prefix "Start" and the singular label "amount" give
                                // "Start amount".
                                Label = string.Format("{0} {1}", EntityField.LabelSingularPrefix, EntityField.LabelSingular);
                            }
                            else
                            {
                                Label = EntityField.LabelSingular;
                            }
                        }
                        else
                        {
                            // When there is no singular label, the raw field name is used as the
                            // label even if a prefix exists.
                            Label = EntityField.FieldName;
                        }
                    }
                }
            }
            else
            {
                // Without a field, the label stays exactly as passed, null included.
                Label = label;
            }

            // Name precedence is the explicit name, then the field name, then the literal "Field".
            // SearchColumnDefinition.Add later adds a suffix when this name collides with an
            // existing key.
            if (!string.IsNullOrEmpty(name))
            {
                Name = name;
            }
            else if (EntityField is EntityField)
            {
                Name = EntityField.FieldName;
            }
            else
            {
                Name = "Field";
            }

            ControlOptions = controlOptions;
            Options = options;
            Width = width;
            Height = height;
            Position = position;
            Format = format;
            PostText = postText;
            GetContent = getContent;
            GetDataSource = getDataSource;
            TextChanged = textChanged;
            GetCustomFilterObject = getCustomFilterObject;
        }

        /// <summary>Entiteit-kolom</summary>
        public EntityField EntityField { get; private set; }
        /// <summary>Naam</summary>
        public string Name { get; set; }
        /// <summary>Label</summary>
        public string Label { get; set; }
        /// <summary>Tonen besturingselement</summary>
        public string DisplayControl { get; private set; }
        /// <summary>Opties</summary>
        public SearchFieldOptions Options { get; private set; }
        /// <summary>Breedte</summary>
        public int? Width { get; private set; }
        /// <summary>Hoogte</summary>
        public int? Height { get; private set; }
        /// <summary>Rangschikking</summary>
        public int Position { get; private set; }
        /// <summary>Формат</summary>
        public string Format { get; private set; }
        /// <summary>Aanvullende tekst</summary>
        public string PostText { get; set; }
        /// <summary>Event handler voor het ophalen van content</summary>
        public GetContentEventHandler GetContent { get; private set; }
        /// <summary>Event handler voor het ophalen van een data bron</summary>
        public GetDataSourceEventHandler GetDataSource { get; private set; }
        /// <summary>Weergavelid pikklijst</summary>
        public string PickListDisplayMember { get; private set; }
        /// <summary>Waardelid pikklijst</summary>
        public string PickListValueMember { get; private set; }
        /// <summary>Event handler voor het ophalen van een aangepast filter object</summary>
        public GetFilterObjectEventHandler GetCustomFilterObject { get; private set; }
        /// <summary>Event handler voor wijziging van de tekst</summary>
        public SearchBaseTextChangedEventHandler TextChanged { get; private set; }
        /// <summary>Besturingselement</summary>
        public Control Control { get; set; }
        /// <summary>Opties besturingselement</summary>
        public IGenericUIComponentOptions ControlOptions { get; private set; }

        /// <summary>Leeg element?</summary>
        public bool IsEmpty
        {
            // True for spacer entries: there is no field to filter on, no content handler and no
            // custom filter handler. A definition with any one of these three counts as real.
            get { return EntityField == null && GetContent == null && GetCustomFilterObject == null; }
        }

        /// <summary>
        /// Copies every property except Control, so the copy starts without a bound control.
        /// EntityField, ControlOptions and the handler delegates are reference assignments and are
        /// shared with the original.
        /// </summary>
        public SearchFieldDefinition Clone()
        {
            var result = new SearchFieldDefinition();
            result.ControlOptions = this.ControlOptions;
            result.DisplayControl = this.DisplayControl;
            result.EntityField = this.EntityField;
            result.Format = this.Format;
            result.GetContent = this.GetContent;
            result.GetCustomFilterObject = this.GetCustomFilterObject;
            result.GetDataSource = this.GetDataSource;
            result.Height = this.Height;
            result.Label = this.Label;
            result.Name = this.Name;
            result.Options = this.Options;
            result.PickListDisplayMember = this.PickListDisplayMember;
            result.PickListValueMember = this.PickListValueMember;
            result.Position = this.Position;
            result.PostText = this.PostText;
            result.TextChanged = this.TextChanged;
            result.Width = this.Width;

            return result;
        }

        /// <summary>
        /// Explicit ICloneable implementation that forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>Verzameling rijen van een zoek panel</summary>
    public class SearchGroupDefinition : List<SearchColumnDefinition>, ICloneable
    {
        /// <summary>Constructor</summary>
        public SearchGroupDefinition()
        {
        }

        /// <summary>Constructor</summary>
        /// <param name="position">Rangschikking</param>
        /// <param name="key">Sleutel</param>
        /// <param name="name">Naam</param>
        /// <param name="collapsed">Ingeklapt?</param>
        /// <param name="checkGroupShow">Event handler om te controleren of de groep moet worden getoond</param>
        public SearchGroupDefinition(
             int position
            , string key
            , string name
            , bool collapsed
            , CheckSearchGroupShowEventHandler checkGroupShow)
        {
            // All five values come from SearchCellDefinitionCollection.Add, which assigns the
            // position from its own counter.
            Position = position;
            Key = key;
            Name = name;
            Collapsed = collapsed;
            CheckGroupShow = checkGroupShow;
        }

        /// <summary>Rangschikking</summary>
        public int Position { get; private set; }
        /// <summary>Sleutel</summary>
        public string Key { get; set; }
        /// <summary>Naam</summary>
        public string Name { get; set; }
        /// <summary>Ingeklapt?</summary>
        public bool Collapsed { get; set; }
        /// <summary>Event handler om te controleren of de groep moet worden getoond</summary>
        public CheckSearchGroupShowEventHandler CheckGroupShow { get; set; }

        /// <summary>
        /// The next column position handed out by the parameterless Add.
        /// </summary>
        private int fieldPosition = 0;

        /// <summary>Nieuwe kolom</summary>
        public SearchColumnDefinition Add()
        {
            // Columns are numbered in the order they are added, starting at 0.
            var result = new SearchColumnDefinition(fieldPosition++);

            base.Add(result);

            return result;
        }

        /// <summary>
        /// Concatenates the fields of every column, column by column in list order.
        /// </summary>
        public List<EntityField> GetFields()
        {
            var result = new List<EntityField>();

            foreach (var column in this)
            {
                result.AddRange(column.GetFields());
            }

            return result;
        }

        /// <summary>Standaard groep?</summary>
        public bool IsDefault
        {
            // Identifies the group created by the SearchCellDefinitionCollection constructor, by
            // comparing its key with the default-group constant.
            get { return string.Equals(Key, IntegrationConstants.SEARCHGROUP_DEFAULT); }
        }

        /// <summary>
        /// The cloned columns are appended through the base List.Add. This keeps their original
        /// positions, and the copied fieldPosition lets further Add calls on the clone continue the
        /// numbering. Null columns are skipped.
        /// </summary>
        public SearchGroupDefinition Clone()
        {
            var result = new SearchGroupDefinition();
            result.CheckGroupShow = this.CheckGroupShow;
            result.Collapsed = this.Collapsed;
            result.fieldPosition = this.fieldPosition;
            result.Key = this.Key;
            result.Name = this.Name;
            result.Position = this.Position;

            foreach (var column in this)
            {
                if (column != null)
                    result.Add(column.Clone());
            }

            return result;
        }

        /// <summary>
        /// Explicit ICloneable implementation that forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>Verzameling definities van zoek elementen</summary>
    public class SearchCellDefinitionCollection : Dictionary<string, SearchGroupDefinition>, ICloneable
    {
        /// <summary>
        /// Public key constant. The collection itself keys its default group with
        /// IntegrationConstants.SEARCHGROUP_DEFAULT.
        /// </summary>
        public const string DEFAULT_GROUP_KEY = "DEFAULT";

        /// <summary>
        /// The next group position. The default group created in the constructor takes 0.
        /// </summary>
        private int position;

        /// <summary>Constructor</summary>
        public SearchCellDefinitionCollection()
        {
            // Every new collection, including the one built inside Clone, starts with the default
            // group: it is collapsed and named with the general translation key.
            var grouping = Add(IntegrationConstants.SEARCHGROUP_DEFAULT, DataContext.Current.TranslationKeys.fenladex_general, true);
        }

        /// <summary>Toevoegen</summary>
        /// <param name="key">Sleutel</param>
        /// <param name="name">Naam</param>
        /// <param name="collapsed">Ingeklapt?</param>
        /// <param name="checkGroupShow">Event handler om te controleren of de groep moet worden getoond</param>
        public SearchGroupDefinition Add(
             string key
            , string name = null
            , bool collapsed = false
            , CheckSearchGroupShowEventHandler checkGroupShow = null)
        {
            // A group without a name is named after its key.
            if (string.IsNullOrEmpty(name))
            {
                name = key;
            }

            // Groups are numbered in the order they are added, which keeps that order available
            // even though they are stored in a dictionary.
            var searchGroupDefinition = new SearchGroupDefinition(position++, key, name, collapsed, checkGroupShow);

            this.AddSafe(key, searchGroupDefinition);

            return searchGroupDefinition;
        }       

        /// <summary>Standaard groep</summary>
        public SearchGroupDefinition DefaultGroup
        {
            // Uses the dictionary indexer, so reading this property after the default entry has
            // been removed raises KeyNotFoundException.
            get { return this[IntegrationConstants.SEARCHGROUP_DEFAULT]; }
            // Private setter, used by Clone to replace the default group created by the
            // constructor.
            private set { this[IntegrationConstants.SEARCHGROUP_DEFAULT] = value; }
        }

        /// <summary>
        /// Concatenates the fields of every group in the order the dictionary enumerates its
        /// values.
        /// </summary>
        public List<EntityField> GetFields()
        {
            var result = new List<EntityField>();

            foreach (var group in Values)
            {
                result.AddRange(group.GetFields());
            }

            return result;
        }

        /// <summary>
        /// The new collection already holds a fresh default group from its constructor. That group
        /// is overwritten with a clone of this collection's default group, and the copied position
        /// counter replaces the one the constructor advanced.
        /// </summary>
        public SearchCellDefinitionCollection Clone()
        {
            var result = new SearchCellDefinitionCollection();
            result.position = position;
            result.DefaultGroup = DefaultGroup.Clone();

            foreach (var group in this)
            {
                // The default key is skipped here because that group was already replaced above.
                if (!string.Equals(group.Key, IntegrationConstants.SEARCHGROUP_DEFAULT))
                        result.AddSafe(group.Key, group.Value.Clone());
            }

            return result;
        }

        /// <summary>
        /// Explicit ICloneable implementation that forwards to the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>Verzameling definities van zoekpanels</summary>
    public class SearchPanelDefinitionCollection : List<SearchPanelDefinition>
    {
        /// <summary>Constructor</summary>
        public SearchPanelDefinitionCollection()
        {
        }

        /// <summary>Toevoegen</summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="checkTabShow">Event handler om te controleren of het tabblad moet worden getoond</param>
        /// <param name="isDefault">Geeft aan of het tabblad het standaard tabblad is</param>
        public void Add<T>(CheckTabShowEventHandler checkTabShow = null, bool isDefault = false)
        {
            // Only typeof(T) is recorded; no instance of T is created here.
            base.Add(new SearchPanelDefinition(typeof(T), checkTabShow, isDefault));
        }
    }

    /// <summary>Definitie van een zoekpanel</summary>
    public class SearchPanelDefinition
    {
        /// <summary>Constructor</summary>
        /// <param name="controlType">Type besturingselement</param>
        /// <param name="checkTabShow">Event handler om te controleren of het tabblad moet worden getoond</param>
        /// <param name="isDefault">Geeft aan of het tabblad het standaard tabblad is</param>
        public SearchPanelDefinition(Type controlType, CheckTabShowEventHandler checkTabShow, bool isDefault)
        {
            // The type, the visibility handler and the default flag cannot change after
            // construction.
            ControlType = controlType;
            CheckTabShow = checkTabShow;
            IsDefault = isDefault;
        }

        /// <summary>Type besturingselement</summary>
        public Type ControlType { get; private set; }
        /// <summary>Geeft aan of het tabblad het standaard tabblad is</summary>
        public bool IsDefault { get; private set; }
        /// <summary>Event handler om te controleren of het tabblad moet worden getoond</summary>
        public CheckTabShowEventHandler CheckTabShow { get; private set; }
    }

    /// <summary>
    /// Contains a document to start with.
    /// </summary>
    public class StartupDocument
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StartupDocument() : this(null, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public StartupDocument(
            string document, 
            Dictionary<string, string> parameters)
        {
            // The parameterless constructor delegates here with nulls, which gives a null Document
            // and an empty parameter list. The XmlSerializer needs that public parameterless
            // constructor.
            this.Document = document;

            // The list is created even when no parameters are passed, so Parameters is never null
            // after construction. That lets the XmlSerializer add the Parameter elements it reads
            // into this existing list, despite the private setter.
            this.Parameters = new List<StartupParameter>();

            if (parameters != null)
            {
                foreach (var p in parameters)
                {
                    // Each dictionary entry becomes one StartupParameter, keeping its key and
                    // value.
                    this.Parameters.Add(new StartupParameter(p.Key, p.Value));
                }
            }
        }

        /// <summary>
        /// The parameters of the document to start with.
        /// </summary>
        [XmlArrayItem(ElementName = "Parameter", Type = typeof(StartupParameter))]
        [XmlArray(ElementName = "Parameters")]
        public List<StartupParameter> Parameters { get; private set; }

        /// <summary>
        /// Name of the document to start with.
        /// </summary>
        public String Document { get; set; }
    }
}
