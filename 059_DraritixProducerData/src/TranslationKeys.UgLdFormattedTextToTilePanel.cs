/*
 * Gives TranslationKeys, the ITranslationKeys implementation, a set of read-only string
 * properties. Each property returns whatever Accessors.EmbeddedStringReader.ReadString yields for
 * one fixed integer literal. The properties keep no state of their own, so every read calls the
 * reader again and the result depends only on the reader and that literal. The literals rise
 * strictly in declaration order, from 393472 for the first property to 407085 for the last, and no
 * two properties pass the same value.
 */
using Draritix.Data;

using System;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Default implementation of <see cref="ITranslationKeys"/> to identify objects to be translated.
  /// </summary>
  public partial class TranslationKeys : ITranslationKeys
  {
    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditorbase_p_about
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditorbase_p_about
    {
      // Only a getter is declared, so callers can read this key but never assign it, and nothing
      // in the class can override the reader's result.
      get
      {
        // The literal is the only argument to the reader. Editing it, or swapping it with another
        // property's literal, changes the text this name returns while the name stays the same, so
        // code that looks keys up by property name would get different text with no error.
        return Accessors.EmbeddedStringReader.ReadString(393472);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditorbase_p_baseurl
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditorbase_p_baseurl
    {
      get
      {
        // Each getter works the same way as the one above and differs only in its literal. Here
        // 393581 follows 393472, which keeps the values ascending as the properties run down the
        // file.
        return Accessors.EmbeddedStringReader.ReadString(393581);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditorbase_p_scrollbardisplaystyle
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditorbase_p_scrollbardisplaystyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(393694);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditorbase_p_textsmoothingmode
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditorbase_p_textsmoothingmode
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(393836);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditor_p_about
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditor_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(393970);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditor_p_contextmenuitems
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditor_p_contextmenuitems
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394071);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditor_p_displaystyle
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditor_p_displaystyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394194);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditor_p_readonly
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditor_p_readonly
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394309);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraformattedtexteditor_p_spellchecker
    /// </summary>
    public String fenladex_ug_ld_ultraformattedtexteditor_p_spellchecker
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394416);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragridbaglayoutmanager
    /// </summary>
    public String fenladex_ug_ld_ultragridbaglayoutmanager
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394531);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragridbaglayoutmanager_p_expandtofitheight
    /// </summary>
    public String fenladex_ug_ld_ultragridbaglayoutmanager_p_expandtofitheight
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394618);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragridbaglayoutmanager_p_expandtofitwidth
    /// </summary>
    public String fenladex_ug_ld_ultragridbaglayoutmanager_p_expandtofitwidth
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394745);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragridbaglayoutmanager_p_gridbagconstraint
    /// </summary>
    public String fenladex_ug_ld_ultragridbaglayoutmanager_p_gridbagconstraint
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394870);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragridbaglayoutpanel
    /// </summary>
    public String fenladex_ug_ld_ultragridbaglayoutpanel
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(394997);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395080);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_about
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395143);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_appearance
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_appearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395222);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_borderstyle
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_borderstyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395311);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_captionalignment
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_captionalignment
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395402);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_contentareaappearance
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_contentareaappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395503);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_contentpadding
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_contentpadding
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395614);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_headerappearance
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_headerappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395711);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_headerborderstyle
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_headerborderstyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395812);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_headerposition
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_headerposition
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(395915);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_usemnemonic
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_usemnemonic
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396012);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_verticaltextorientation
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_verticaltextorientation
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396103);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_viewstyle
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_viewstyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396218);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultragroupbox_p_wraptext
    /// </summary>
    public String fenladex_ug_ld_ultragroupbox_p_wraptext
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396305);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultralabel
    /// </summary>
    public String fenladex_ug_ld_ultralabel
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396390);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultralabel_p_about
    /// </summary>
    public String fenladex_ug_ld_ultralabel_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396447);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultralabel_p_autoellipsis
    /// </summary>
    public String fenladex_ug_ld_ultralabel_p_autoellipsis
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396520);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultralabel_p_borderstyleinner
    /// </summary>
    public String fenladex_ug_ld_ultralabel_p_borderstyleinner
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396607);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultralabel_p_borderstyleouter
    /// </summary>
    public String fenladex_ug_ld_ultralabel_p_borderstyleouter
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396702);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultralabel_p_innerborderpadding
    /// </summary>
    public String fenladex_ug_ld_ultralabel_p_innerborderpadding
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396797);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultranavigationbar_about
    /// </summary>
    public String fenladex_ug_ld_ultranavigationbar_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396896);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel
    /// </summary>
    public String fenladex_ug_ld_ultrapanel
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(396981);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_clickclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_clickclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397038);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_doubleclickclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_doubleclickclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397123);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mouseclickclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mouseclickclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397220);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mousedoubleclickclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mousedoubleclickclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397315);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mousedownclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mousedownclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397422);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mouseenterclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mouseenterclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397515);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mousehoverclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mousehoverclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397610);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mouseleaveclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mouseleaveclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397705);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mousemoveclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mousemoveclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397800);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_mouseupclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_mouseupclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397893);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_paintclient
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_paintclient
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(397982);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_e_scroll
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_e_scroll
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398067);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_about
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398142);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_appearance
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_appearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398215);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_autoscroll
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_autoscroll
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398298);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_autoscrollmargin
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_autoscrollmargin
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398381);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_autoscrollminsize
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_autoscrollminsize
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398476);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_autosizemode
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_autosizemode
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398573);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_borderstyle
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_borderstyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398660);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapanel_p_scrollbarlook
    /// </summary>
    public String fenladex_ug_ld_ultrapanel_p_scrollbarlook
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398745);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398834);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_e_closed
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_e_closed
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(398923);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_e_opened
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_e_opened
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399030);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_e_opening
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_e_opening
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399137);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_p_about
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399246);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandleappearance
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandleappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399351);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandlestyle
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandlestyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399507);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandlestyleresolved
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandlestyleresolved
    {
      get
      {
        // Like every getter in this class, this one neither caches nor checks the returned string.
        // Whatever the reader gives back for 399653, including null or empty text, goes straight
        // to the caller.
        return Accessors.EmbeddedStringReader.ReadString(399653);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_p_popupcontrol
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_p_popupcontrol
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399815);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrapopupcontrolcontainer_p_preferreddropdownsize
    /// </summary>
    public String fenladex_ug_ld_ultrapopupcontrolcontainer_p_preferreddropdownsize
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(399934);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400072);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrolbase_e_currentpagechanged
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrolbase_e_currentpagechanged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400157);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrolbase_e_currentzoomchanged
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrolbase_e_currentzoomchanged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400293);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrolbase_p_settings
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrolbase_p_settings
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400429);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_e_previewgenerated
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_e_previewgenerated
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400544);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_e_snapshotcreated
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_e_snapshotcreated
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400667);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_e_viewhistorychanged
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_e_viewhistorychanged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400788);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_about
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(400915);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_autogeneratepreview
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_autogeneratepreview
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401016);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_displaypreviewstatus
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_displaypreviewstatus
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401146);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_document
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_document
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401278);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_maximumpreviewpages
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_maximumpreviewpages
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401385);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_mouseaction
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_mouseaction
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401515);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_rulerdisplaystyle
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_rulerdisplaystyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401628);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_rulerunit
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_rulerunit
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401753);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewcontrol_p_useantialias
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewcontrol_p_useantialias
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401862);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(401977);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail_p_currentpreviewpageappearance
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail_p_currentpreviewpageappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402066);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail_p_currentpreviewpagenumberappearance
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail_p_currentpreviewpagenumberappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402218);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail_p_previewcontrol
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail_p_previewcontrol
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402382);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxappearance
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402505);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxdisplaystyle
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxdisplaystyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402635);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxdragmode
    /// </summary>
    public String fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxdragmode
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402769);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitbutton_e_closedup
    /// </summary>
    public String fenladex_ug_ld_ultrasplitbutton_e_closedup
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402894);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitbutton_e_droppingdown
    /// </summary>
    public String fenladex_ug_ld_ultrasplitbutton_e_droppingdown
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(402985);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitbutton_p_about
    /// </summary>
    public String fenladex_ug_ld_ultrasplitbutton_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403084);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitbutton_p_popupprovider
    /// </summary>
    public String fenladex_ug_ld_ultrasplitbutton_p_popupprovider
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403169);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitbutton_p_style
    /// </summary>
    public String fenladex_ug_ld_ultrasplitbutton_p_style
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403270);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403355);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_e_splittercollapsedchanged
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_e_splittercollapsedchanged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403418);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_e_splitterdragcancelled
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_e_splitterdragcancelled
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403535);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_e_splitterdragcompleted
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_e_splitterdragcompleted
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403646);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_e_splitterdragging
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_e_splitterdragging
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403757);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_e_splitterdragstart
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_e_splitterdragstart
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403858);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_about
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(403961);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_appearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_appearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404040);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_borderstyle
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_borderstyle
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404129);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_buttonappearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_buttonappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404220);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_buttonextent
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_buttonextent
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404321);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_collapsed
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_collapsed
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404414);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_collapsedappearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_collapsedappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404501);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_collapsedbuttonappearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_collapsedbuttonappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404608);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_collapseuitype
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_collapseuitype
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404727);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_dragindicatorcolor
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_dragindicatorcolor
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404824);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_dragindicatoropacity
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_dragindicatoropacity
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(404929);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_hottrackingappearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_hottrackingappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405038);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_hottrackingbuttonappearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_hottrackingbuttonappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405149);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_minextra
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_minextra
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405272);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_minsize
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_minsize
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405357);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultrasplitter_p_pressedbuttonappearance
    /// </summary>
    public String fenladex_ug_ld_ultrasplitter_p_pressedbuttonappearance
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405440);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_dragged
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_dragged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405555);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_dragging
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_dragging
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405630);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_dragoverposition
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_dragoverposition
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405707);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_dropped
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_dropped
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405800);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_moved
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_moved
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405875);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_moving
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_moving
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(405946);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_statechanged
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_statechanged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406019);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_e_statechanging
    /// </summary>
    public String fenladex_ug_ld_ultratile_e_statechanging
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406104);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_p_about
    /// </summary>
    public String fenladex_ug_ld_ultratile_p_about
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406191);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratile_p_allowmoving
    /// </summary>
    public String fenladex_ug_ld_ultratile_p_allowmoving
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406262);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel
    {
      // The pattern holds for all the remaining properties in this class. Keep each literal paired
      // with its property when reordering, because the pairing decides the returned text, not the
      // position in the file.
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406345);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tiledragged
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tiledragged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406410);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tiledragging
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tiledragging
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406503);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tiledragoverposition
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tiledragoverposition
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406598);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tiledropped
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tiledropped
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406709);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tilemoved
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tilemoved
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406802);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tilemoving
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tilemoving
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406891);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tilestatechanged
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tilestatechanged
    {
      get
      {
        return Accessors.EmbeddedStringReader.ReadString(406982);
      }
    }

    /// <summary>
    /// The fenladex_ug_ld_ultratilepanel_e_tilestatechanging
    /// </summary>
    public String fenladex_ug_ld_ultratilepanel_e_tilestatechanging
    {
      get
      {
        // This is the last and highest literal in the class, 407085. A new property added after it
        // would keep the ascending order only with a larger value that no other property already
        // uses.
        return Accessors.EmbeddedStringReader.ReadString(407085);
      }
    }
  }
}
