using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The helpers of UtilityBase that the details, editors and property grids call.
  /// </summary>
  public abstract partial class UtilityBase
  {
    /// <summary>
    /// The prefix of the keys of the objects (categories, functions) of the current context.
    /// </summary>
    public static string ObjectPrefixCurrentContext => "$";

    /// <summary>
    /// The tag of a window: the assembly's caption (with its version when asked), the form's caption and, when asked, the
    /// Windows Forms suffix, joined by dots.
    /// </summary>
    public string DetermineWindowTag(string assemblyNameCaption, bool withVersion, string formNameCaption, bool windowsFormsSuffix)
    {
      string tag = assemblyNameCaption;

      if (withVersion)
      {
        tag += " " + Assembly.GetExecutingAssembly().GetName().Version;
      }

      tag += "." + formNameCaption;

      return windowsFormsSuffix ? tag + ".WinForms" : tag;
    }

    /// <summary>
    /// The find results that the user chose, as their cache file holds them; loaded on first use.
    /// </summary>
    private FindResultCache findResultsChosen;

    /// <summary>
    /// Registers a find result that the user chose (opened or saved) in the cache of chosen find results, counting its
    /// opens, and saves the cache.
    /// </summary>
    public virtual void RegisterAndSaveFindResultChosen(GlobalState owner, ExecutionOptions executionOptions, FindResult findResult)
    {
      string id = findResult.ApplicationPrefix + "." + findResult.ReferenceTableShortKey + "." + findResult.ReferenceKey;

      if (findResultsChosen == null)
      {
        string fileName = Path.Combine(ApplicationTempDirectory, "find_results_chosen.json");

        findResultsChosen = File.Exists(fileName)
          ? FindResultCache.Load<FindResultCache>(owner, executionOptions, fileName, null)
          : new FindResultCache(fileName, null);
      }

      StorageEntry<FindResultCacheEntryValue> earlier = findResultsChosen.LookupEntry(id);

      if (earlier != null)
      {
        findResult.NumberOfOpens += earlier.Value.FindResult.NumberOfOpens;
      }

      findResultsChosen.Store(owner, executionOptions, id, new StorageEntry<FindResultCacheEntryValue>(new FindResultCacheEntryValue(id, findResult)));
      findResultsChosen.Save(owner, executionOptions);
    }

    /// <summary>
    /// The selector of a field that refers to another entity: lists the entities of the reference factory that the query
    /// selects (their labels), and puts the reference field's value of the one picked into the control, whose text with
    /// button then looks up the entity it refers to.
    /// </summary>
    public virtual void DefaultSelectorEvent(GlobalState owner, ExecutionOptions executionOptions, IEntity item, DatabaseColumn column, IFactory referenceFactory, DatabaseColumn referenceImageField, Control control, DatabaseColumn referenceLabelField, DatabaseColumn labelField, QueryObject queryObject, Image emptyImage, Image couldNotFindImage, DatabaseColumn referenceField)
    {
      EntityField valueField = referenceField != null ? referenceFactory.EntityFields.GetField(referenceField.Name) : referenceFactory.EntityFields.PK;
      EntityField shownField = referenceLabelField != null ? referenceFactory.EntityFields.GetField(referenceLabelField.Name) : valueField;

      var list = new ListBox { Dock = DockStyle.Fill };

      foreach (IEntity entity in referenceFactory.FetchMulti(owner, executionOptions, queryObject))
      {
        list.Items.Add(new KeyValuePair(Convert.ToString(entity.GetField(valueField)), Convert.ToString(entity.GetField(shownField))));
      }

      using (var form = new Form { Text = column?.LabelSingular ?? referenceFactory.EntityFields.LabelPlural, StartPosition = FormStartPosition.CenterParent, Size = new Size(400, 500) })
      {
        var okButton = new Button { Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_ok_button, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };

        list.DoubleClick += (sender, e) => form.DialogResult = DialogResult.OK;
        form.Controls.Add(list);
        form.Controls.Add(okButton);
        form.AcceptButton = okButton;

        if (form.ShowDialog(control) == DialogResult.OK && list.SelectedItem is KeyValuePair picked)
        {
          control.Text = picked.Key;
          (control as TextWithButton)?.ExecuteLostFocus();
        }
      }
    }

    /// <summary>
    /// An entity of the selector: the value it is picked by and the text it is shown with.
    /// </summary>
    private sealed class KeyValuePair
    {
      public KeyValuePair(string key, string text)
      {
        Key = key;
        Text = text;
      }

      public string Key { get; }

      public string Text { get; }

      public override string ToString() => Text;
    }
  }
}
