/*
 * Export settings per column, held in a dictionary with string keys: optional pixel and character
 * widths and a header caption.
 */
using System.Collections.Generic;

namespace Draritix.Data;

public class ExportSettingColumns : Dictionary<string, ExportSettingColumn>
{
}

public class ExportSettingColumn
{
    public int? PixelWidth { get; set; }

    public int? CharacterWidth { get; set; }

    public bool HeaderCaptionSet { get; set; }

    public string HeaderCaptionLabel { get; set; }
}
