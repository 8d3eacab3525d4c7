namespace Discretion2;

/// <summary>
/// Menu item columns whose values are looked up in related tables.
/// </summary>
internal static class MenuItemLabels
{
    // Returns the text of the first row in the table whose key column matches the key.
    private static string LookupText(Draritix.Data.Providers.Dummy.DummyEstateContext context, string table, string keyColumn, object? key, string valueColumn)
    {
        // A null key returns null without scanning the table.
        if (key == null)
        {
            return null;
        }

        // Keys match as invariant text, ordinally. So 5m matches "5", but 5.0m becomes "5.0" and
        // does not.
        string keyText = System.Convert.ToString(key, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
        foreach (Draritix.Data.Providers.Dummy.DummyReplicaRow r in context.Rows(table))
        {
            if (string.Equals(System.Convert.ToString(r[keyColumn], System.Globalization.CultureInfo.InvariantCulture), keyText, System.StringComparison.Ordinal))
            {
                // The first matching row wins, even when its value column is null.
                return r.Text(valueColumn);
            }
        }

        return null;
    }

    private static string GetMenuSubText(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        return LookupText(context, "bubs_menus_v", "mnu_id", row["mnu_sub_id"], "mnu_omschrijving");
    }

    private static string GetFunctieText(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        return LookupText(context, "bubs_functies_v", "fte_id", row["fte_id"], "fte_omschrijving");
    }

    private static string GetMenuLabelText(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        // All three lookups run before the loop, because the array is built first. Empty strings
        // are skipped like nulls.
        foreach (string candidate in new[] { row.Text("mim_omschrijving_knop"), GetFunctieText(context, row), GetMenuSubText(context, row) })
        {
            if (!string.IsNullOrEmpty(candidate))
            {
                return candidate;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the related Menu Items value for mnu sub omschrijving.
    /// </summary>
    [Alias("bubs_menu_items_v", "MNU_SUB_OMSCHRIJVING")]
    internal static object? MenuSubDescription(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        return GetMenuSubText(context, row);
    }

    /// <summary>
    /// Returns the related Menu Items value for fte omschrijving.
    /// </summary>
    [Alias("bubs_menu_items_v", "FTE_OMSCHRIJVING")]
    internal static object? FunctieDescription(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        return GetFunctieText(context, row);
    }

    /// <summary>
    /// Returns the related Menu Items value for mim label menu.
    /// </summary>
    [Alias("bubs_menu_items_v", "MIM_LABEL_MENU")]
    internal static object? MenuLabel(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        return GetMenuLabelText(context, row);
    }

    /// <summary>
    /// Returns the related Menu Items i18n value for mim label menu.
    /// </summary>
    [Alias("bubs_menu_items_v", "MIM_LABEL_MENU_I18N")]
    internal static object? MenuLabelI18n(Draritix.Data.Providers.Dummy.DummyEstateContext context, Draritix.Data.Providers.Dummy.DummyReplicaRow row)
    {
        // A missing label returns null and is not passed to Translate.
        string label = GetMenuLabelText(context, row);
        if (label == null)
        {
            return null;
        }

        return context.Replica.Translate(label);
    }
}
