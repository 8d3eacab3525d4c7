/*
 * Exposes read-only string properties whose getters each read a string from EmbeddedStringReader
 * with a fixed integer and pass it to GetTranslation, returning that result unchanged. The only
 * path data takes is integer to ReadString, its string to GetTranslation, and that result to the
 * caller. No getter stores or caches anything, so every access repeats both calls. No getter reads
 * another, so they can be called in any order. The integer arguments are all distinct and rise in
 * declaration order.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  public partial class Translations : TranslationsBase
  {
    /// <summary>
    /// No setter is declared, so callers can only read. Calling it twice runs ReadString(381946)
    /// and GetTranslation twice rather than reusing the first result.
    /// </summary>
    public string fenladex_ug_ld_animationcontrol_p_animationsource
    {
      get
      {
        // ReadString has to run first because its string is the argument GetTranslation receives.
        // The integer 381946 is the only thing tying this property to its text, so changing it
        // changes the label returned, and nothing here checks the new value.
        return GetTranslation(EmbeddedStringReader.ReadString(381946));
      }
    }

    public string fenladex_ug_ld_animationcontrol_p_autocenter
    {
      get
      {
        // The result of GetTranslation goes to the caller as is, with no null or empty check in
        // the getter, so any such value reaches whoever shows the label.
        return GetTranslation(EmbeddedStringReader.ReadString(382051));
      }
    }

    public string fenladex_ug_ld_animationcontrol_p_autoplay
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382146));
      }
    }

    /// <summary>
    /// A borderstyle label occurs under three owners: here with 382237, under previewsettings with
    /// 385076 and under ultraformattedlinklabel with 392233. Separate numbers let the three return
    /// different text even though their names end alike.
    /// </summary>
    public string fenladex_ug_ld_animationcontrol_p_borderstyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382237));
      }
    }

    public string fenladex_ug_ld_animationcontrol_p_filename
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382334));
      }
    }

    public string fenladex_ug_ld_animationcontrol_p_transparent
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382425));
      }
    }

    /// <summary>
    /// Last of the animationcontrol group. The next getter's 382613 continues the ascending run
    /// that holds across every property here in declaration order.
    /// </summary>
    public string fenladex_ug_ld_animationcontrol_p_usetimer
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382522));
      }
    }

    /// <summary>
    /// The name groups labels by owner and kind: the part after ld_ names the component, _p_ marks
    /// a property label and _e_ an event label. Entries without either, such as
    /// fenladex_ug_ld_ultrabutton, are captions for the component itself.
    /// </summary>
    public string fenladex_ug_ld_autosizecontrolbase_p_autosize
    {
      get
      {
        // Works like its neighbours and reads 382613. A second autosize label, under
        // ultraformattedlinklabel, reads 392128, so the two can be translated independently.
        return GetTranslation(EmbeddedStringReader.ReadString(382613));
      }
    }

    /// <summary>
    /// Appearance labels exist under controlbase (382710), previewsettings (384983) and
    /// ultraformattedlinklabel (392019). Each getter reads only its own number, so editing one
    /// leaves the others unchanged.
    /// </summary>
    public string fenladex_ug_ld_controlbase_p_appearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382710));
      }
    }

    /// <summary>
    /// Differs from the appearance property just above only by a trailing s, and reads 382795
    /// instead of 382710. A caller that picks the wrong name gets the other label and no error.
    /// </summary>
    public string fenladex_ug_ld_controlbase_p_appearances
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382795));
      }
    }

    public string fenladex_ug_ld_controlbase_p_hottrackappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382882));
      }
    }

    /// <summary>
    /// hottracking (382983) and usehottracking (383422) are separate getters under controlbase. The
    /// same pair exists under ultraexpandablegroupbox with 390316 and 390534.
    /// </summary>
    public string fenladex_ug_ld_controlbase_p_hottracking
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(382983));
      }
    }

    public string fenladex_ug_ld_controlbase_p_imagelist
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383070));
      }
    }

    public string fenladex_ug_ld_controlbase_p_imagesize
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383153));
      }
    }

    public string fenladex_ug_ld_controlbase_p_imagetransparentcolor
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383236));
      }
    }

    public string fenladex_ug_ld_controlbase_p_padding
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383343));
      }
    }

    public string fenladex_ug_ld_controlbase_p_usehottracking
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383422));
      }
    }

    public string fenladex_ug_ld_controlbase_p_usemnemonic
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383515));
      }
    }

    public string fenladex_ug_ld_controlbase_p_wraptext
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383602));
      }
    }

    /// <summary>
    /// The five controllayoutmanagerbase getters read 383683 through 384145. None depends on
    /// another, so a caller can read any subset in any order.
    /// </summary>
    public string fenladex_ug_ld_controllayoutmanagerbase_p_containercontrol
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383683));
      }
    }

    public string fenladex_ug_ld_controllayoutmanagerbase_p_includeinlayout
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383806));
      }
    }

    public string fenladex_ug_ld_controllayoutmanagerbase_p_margins
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(383927));
      }
    }

    public string fenladex_ug_ld_controllayoutmanagerbase_p_minimumsize
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384032));
      }
    }

    public string fenladex_ug_ld_controllayoutmanagerbase_p_preferredsize
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384145));
      }
    }

    /// <summary>
    /// The first name carrying _e_. The getter is built exactly like the _p_ ones, so nothing in
    /// the code separates event labels from property labels beyond the name.
    /// </summary>
    public string fenladex_ug_ld_formattedlinkeditor_e_editstatechanged
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384262));
      }
    }

    public string fenladex_ug_ld_formattedlinkeditor_e_parseerror
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384375));
      }
    }

    public string fenladex_ug_ld_formattedlinkeditor_e_valuechanged
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384476));
      }
    }

    public string fenladex_ug_ld_formattedlinkeditor_p_hideselection
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384581));
      }
    }

    public string fenladex_ug_ld_formattedlinkeditor_p_textsectionbreakmode
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384688));
      }
    }

    /// <summary>
    /// An about label recurs under menuiteminfo, ultrabutton, ultradropdownbutton,
    /// ultraformattedlinklabel, ultraformattedtexteditorbase and ultraformattedtexteditor, each
    /// with its own number. This one reads 384809.
    /// </summary>
    public string fenladex_ug_ld_menuiteminfo_p_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384809));
      }
    }

    /// <summary>
    /// acceptsfocus appears here with 384886 and again under ultrabuttonbase with 387002. The two
    /// are independent lookups.
    /// </summary>
    public string fenladex_ug_ld_previewsettings_p_acceptsfocus
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384886));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_appearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(384983));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_borderstyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385076));
      }
    }

    /// <summary>
    /// columns (385171) and rows (385928) are unrelated in code. A caller needing both labels reads
    /// each property.
    /// </summary>
    public string fenladex_ug_ld_previewsettings_p_columns
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385171));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_currentpageappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385258));
      }
    }

    /// <summary>
    /// Like the other appearance-style names, this is a separate lookup.
    /// currentpagenumberappearance (385373) and pagenumberappearance (385698) do not share a number
    /// despite the shared ending.
    /// </summary>
    public string fenladex_ug_ld_previewsettings_p_currentpagenumberappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385373));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_mousepanning
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385500));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_pageappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385597));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_pagenumberappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385698));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_pagenumberdisplaystyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385811));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_rows
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(385928));
      }
    }

    /// <summary>
    /// The same final word appears under scrollbarlook as scrollbarlook_p_scrollbarlook. The two
    /// read 386009 and 386706, so they need not return the same text.
    /// </summary>
    public string fenladex_ug_ld_previewsettings_p_scrollbarlook
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386009));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_scrollmode
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386108));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_scrolltipstyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386201));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_showhorizontalscrollbar
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386302));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_showverticalscrollbar
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386421));
      }
    }

    /// <summary>
    /// zoom (386536) and zoommode (386617) are separate properties. Picking the shorter name
    /// returns the zoom label, not the mode label.
    /// </summary>
    public string fenladex_ug_ld_previewsettings_p_zoom
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386536));
      }
    }

    public string fenladex_ug_ld_previewsettings_p_zoommode
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386617));
      }
    }

    public string fenladex_ug_ld_scrollbarlook_p_scrollbarlook
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386706));
      }
    }

    /// <summary>
    /// The timepicker names have neither _p_ nor _e_. hours reads 386801 and minutes reads 386870
    /// through the same two calls as every other getter.
    /// </summary>
    public string fenladex_ug_ld_timepicker_hours
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386801));
      }
    }

    public string fenladex_ug_ld_timepicker_minutes
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386870));
      }
    }

    /// <summary>
    /// A name with no suffix, read with 386943. The ultrabuttonbase and ultrabutton_p_ getters that
    /// follow each read their own numbers, so the caption and the property labels are fetched
    /// separately.
    /// </summary>
    public string fenladex_ug_ld_ultrabutton
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(386943));
      }
    }

    public string fenladex_ug_ld_ultrabuttonbase_p_acceptsfocus
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387002));
      }
    }

    public string fenladex_ug_ld_ultrabuttonbase_p_buttonstyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387099));
      }
    }

    public string fenladex_ug_ld_ultrabuttonbase_p_dialogresult
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387194));
      }
    }

    public string fenladex_ug_ld_ultrabuttonbase_p_pressedappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387291));
      }
    }

    public string fenladex_ug_ld_ultrabuttonbase_p_showfocusrect
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387398));
      }
    }

    public string fenladex_ug_ld_ultrabuttonbase_p_showoutline
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387497));
      }
    }

    public string fenladex_ug_ld_ultrabutton_p_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387592));
      }
    }

    /// <summary>
    /// autorepeat, autorepeatdelay and autorepeatinterval read 387667, 387752 and 387847. Their
    /// shared prefix has no effect in code, and each access is its own lookup.
    /// </summary>
    public string fenladex_ug_ld_ultrabutton_p_autorepeat
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387667));
      }
    }

    public string fenladex_ug_ld_ultrabutton_p_autorepeatdelay
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387752));
      }
    }

    public string fenladex_ug_ld_ultrabutton_p_autorepeatinterval
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387847));
      }
    }

    public string fenladex_ug_ld_ultrabutton_p_shapeimage
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(387948));
      }
    }

    /// <summary>
    /// Has no _p_ in its name unlike the other about entries, yet reads 388033 through the same
    /// ReadString and GetTranslation pair.
    /// </summary>
    public string fenladex_ug_ld_ultradesktopalert_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388033));
      }
    }

    public string fenladex_ug_ld_ultradropdownbutton
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388116));
      }
    }

    /// <summary>
    /// closedup (388191) and droppingdown (388288) are the two _e_ entries under
    /// ultradropdownbutton. They differ from its _p_ entries only in name.
    /// </summary>
    public string fenladex_ug_ld_ultradropdownbutton_e_closedup
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388191));
      }
    }

    public string fenladex_ug_ld_ultradropdownbutton_e_droppingdown
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388288));
      }
    }

    public string fenladex_ug_ld_ultradropdownbutton_p_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388393));
      }
    }

    public string fenladex_ug_ld_ultradropdownbutton_p_popupitem
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388484));
      }
    }

    public string fenladex_ug_ld_ultradropdownbutton_p_rightalignpopup
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388583));
      }
    }

    public string fenladex_ug_ld_ultradropdownbutton_p_style
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388694));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388785));
      }
    }

    /// <summary>
    /// The changed and changing labels differ by one word and read 388868 and 388998. Using the
    /// wrong name returns the other label without any error.
    /// </summary>
    public string fenladex_ug_ld_ultraexpandablegroupbox_e_expandedstatechanged
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388868));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_e_expandedstatechanging
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(388998));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_expanded
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389130));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansiondirection
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389235));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansionindicator
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389360));
      }
    }

    /// <summary>
    /// The collapsed (389485) and expanded (389629) indicator labels sit beside the plain
    /// expansionindicator (389360), and all three are read independently.
    /// </summary>
    public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansionindicatorcollapsed
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389485));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansionindicatorexpanded
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389629));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_headerclickaction
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389771));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_headercollapsedappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(389894));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_headerexpandedappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390034));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_headerhottrackingappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390172));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_hottracking
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390316));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_showfocus
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390427));
      }
    }

    public string fenladex_ug_ld_ultraexpandablegroupbox_p_usehottracking
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390534));
      }
    }

    /// <summary>
    /// The flow layout group holds this caption and seven property labels, reading 390651 through
    /// 391414. ultraflowlayoutpanel after it is a separate caption read with 391519.
    /// </summary>
    public string fenladex_ug_ld_ultraflowlayoutmanager
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390651));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutmanager_p_alignment
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390732));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutmanager_p_horizontalalignment
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390837));
      }
    }

    /// <summary>
    /// horizontalgap (390962) and verticalgap (391305) are independent. The getters between them
    /// keep the ascending order of numbers.
    /// </summary>
    public string fenladex_ug_ld_ultraflowlayoutmanager_p_horizontalgap
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(390962));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutmanager_p_orientation
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391075));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutmanager_p_verticalalignment
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391184));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutmanager_p_verticalgap
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391305));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutmanager_p_wrapitems
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391414));
      }
    }

    public string fenladex_ug_ld_ultraflowlayoutpanel
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391519));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391596));
      }
    }

    /// <summary>
    /// The only _e_ entry under ultraformattedlinklabel, read with 391679 the same way as its
    /// property labels.
    /// </summary>
    public string fenladex_ug_ld_ultraformattedlinklabel_e_linkclicked
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391679));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391790));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_activelinkappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(391889));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_appearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392019));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_autosize
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392128));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_borderstyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392233));
      }
    }

    /// <summary>
    /// The four link appearance labels, for activelink, hottracklink, link and visitedlink, read
    /// 391889, 392344, 392478 and 393150. Other ultraformattedlinklabel getters sit between them in
    /// declaration order.
    /// </summary>
    public string fenladex_ug_ld_ultraformattedlinklabel_p_hottracklinkappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392344));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_linkappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392478));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_padding
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392595));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_showtitletooltips
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392698));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_treatvalueas
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392821));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_underlinelinks
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(392934));
      }
    }

    /// <summary>
    /// value (393051) and treatvalueas (392821) are separate lookups. The shared word does not link
    /// them in code.
    /// </summary>
    public string fenladex_ug_ld_ultraformattedlinklabel_p_value
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393051));
      }
    }

    public string fenladex_ug_ld_ultraformattedlinklabel_p_visitedlinkappearance
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393150));
      }
    }

    /// <summary>
    /// wraptext also exists under controlbase with 383602. This one reads 393282, so the two can be
    /// translated differently.
    /// </summary>
    public string fenladex_ug_ld_ultraformattedlinklabel_p_wraptext
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393282));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditor
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393387));
      }
    }

    /// <summary>
    /// The ...base and plain editor names are separate. ultraformattedtexteditorbase_p_about reads
    /// 393472 and ultraformattedtexteditor_p_about reads 393970.
    /// </summary>
    public string fenladex_ug_ld_ultraformattedtexteditorbase_p_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393472));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditorbase_p_baseurl
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393581));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditorbase_p_scrollbardisplaystyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393694));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditorbase_p_textsmoothingmode
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393836));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditor_p_about
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(393970));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditor_p_contextmenuitems
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394071));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditor_p_displaystyle
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394194));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditor_p_readonly
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394309));
      }
    }

    public string fenladex_ug_ld_ultraformattedtexteditor_p_spellchecker
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394416));
      }
    }

    /// <summary>
    /// The grid bag layout manager caption, read with 394531. Its three property labels follow with
    /// 394618, 394745 and 394870.
    /// </summary>
    public string fenladex_ug_ld_ultragridbaglayoutmanager
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394531));
      }
    }

    public string fenladex_ug_ld_ultragridbaglayoutmanager_p_expandtofitheight
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394618));
      }
    }

    public string fenladex_ug_ld_ultragridbaglayoutmanager_p_expandtofitwidth
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394745));
      }
    }

    public string fenladex_ug_ld_ultragridbaglayoutmanager_p_gridbagconstraint
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394870));
      }
    }

    /// <summary>
    /// Last property, and 394997 is the highest number passed to ReadString here. Like every
    /// getter, it returns GetTranslation's result unchanged.
    /// </summary>
    public string fenladex_ug_ld_ultragridbaglayoutpanel
    {
      get
      {
        return GetTranslation(EmbeddedStringReader.ReadString(394997));
      }
    }
  }
}
