/*
 * Provides read-only text properties on the partial Translations class, each turning one fixed
 * integer into a string for callers. Every getter passes its own literal to
 * EmbeddedStringReader.ReadString and gives the string that call returns to GetTranslation, which
 * is a member of Translations, TranslationsBase or a class above it. GetTranslation's result goes
 * straight back to the caller. No fields are declared or shared here, so the properties can be
 * read in any order and in any number, and each read repeats both calls. The integer arguments are
 * all distinct and rise in declaration order.
 */
using Draritix.Data;
using Accessors;

namespace Draritix.Producer.Data
{
    public partial class Translations :
        TranslationsBase
    {
        /// <summary>
        /// Entry for fenladex_ug_ld_ultragroupbox. The getter passes 395080 to
        /// EmbeddedStringReader.ReadString, hands the returned string to GetTranslation as its only
        /// argument, and returns whatever GetTranslation produces.
        /// </summary>
        public string fenladex_ug_ld_ultragroupbox    
        {
            get
            {
                // ReadString runs first and GetTranslation second, and the intermediate string is
                // kept nowhere. Neither call sits in a try block, so an exception from either one
                // surfaces wherever a caller reads this property.
                return GetTranslation(EmbeddedStringReader.ReadString(395080));
            }
        }    
        
        /// <summary>
        /// With only a getter, other code can read this text but cannot assign it. What
        /// fenladex_ug_ld_ultragroupbox_p_about yields can change only through what ReadString
        /// returns for 395143 or what GetTranslation returns for that string.
        /// </summary>
        public string fenladex_ug_ld_ultragroupbox_p_about    
        {
            get
            {
                // No check sits between the two calls or after them. Whatever GetTranslation
                // returns here, null included, reaches the caller unchanged, so code that formats
                // or measures this text has to allow for it.
                return GetTranslation(EmbeddedStringReader.ReadString(395143));
            }
        }    
        
        /// <summary>
        /// No field stores the outcome. Two reads of fenladex_ug_ld_ultragroupbox_p_appearance make
        /// two ReadString(395222) calls and two GetTranslation calls, so this file adds no caching,
        /// and a different answer from either callee shows on the next read.
        /// </summary>
        public string fenladex_ug_ld_ultragroupbox_p_appearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(395222));
            }
        }    
        
        /// <summary>
        /// Translations is partial, so the class may gain members from other files as well.
        /// Declaring fenladex_ug_ld_ultragroupbox_p_borderstyle, or any name in this file, a second
        /// time in any part is a compile error, which keeps each name unique across the whole
        /// class.
        /// </summary>
        public string fenladex_ug_ld_ultragroupbox_p_borderstyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(395311));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_captionalignment    
        {
            get
            {
                // No literal repeats in this file. Copying this block for a new entry and keeping
                // 395402 would repeat the exact ReadString call that
                // fenladex_ug_ld_ultragroupbox_p_captionalignment already makes.
                return GetTranslation(EmbeddedStringReader.ReadString(395402));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_contentareaappearance    
        {
            get
            {
                // Across the file the literals rise strictly in declaration order, from 395080 in
                // the first getter to 407560 in the last. Here 395503 falls between 395402 just
                // above and 395614 just below.
                return GetTranslation(EmbeddedStringReader.ReadString(395503));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_contentpadding    
        {
            get
            {
                // The integer is a literal inside the getter, not a field or a parameter. Every
                // Translations instance therefore passes the same 395614 for this property, and no
                // caller can pass in another value.
                return GetTranslation(EmbeddedStringReader.ReadString(395614));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_headerappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(395711));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_headerborderstyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(395812));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_headerposition    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(395915));
            }
        }    
        
        /// <summary>
        /// These are instance properties, so reading fenladex_ug_ld_ultragroupbox_p_usemnemonic
        /// needs a Translations object. GetTranslation is called without a qualifier, so it
        /// resolves to a member of Translations or of a base class such as TranslationsBase.
        /// </summary>
        public string fenladex_ug_ld_ultragroupbox_p_usemnemonic    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396012));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_verticaltextorientation    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396103));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_viewstyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396218));
            }
        }    
        
        public string fenladex_ug_ld_ultragroupbox_p_wraptext    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396305));
            }
        }    
        
        /// <summary>
        /// This starts the ultralabel run of names. Like fenladex_ug_ld_ultragroupbox, it has no
        /// _p_ or _e_ part, and its getter sends 396390 down the same
        /// ReadString-then-GetTranslation path.
        /// </summary>
        public string fenladex_ug_ld_ultralabel    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396390));
            }
        }    
        
        public string fenladex_ug_ld_ultralabel_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396447));
            }
        }    
        
        public string fenladex_ug_ld_ultralabel_p_autoellipsis    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396520));
            }
        }    
        
        public string fenladex_ug_ld_ultralabel_p_borderstyleinner    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396607));
            }
        }    
        
        public string fenladex_ug_ld_ultralabel_p_borderstyleouter    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396702));
            }
        }    
        
        /// <summary>
        /// This is the last ultralabel entry. Its literal 396797 is followed by 396896 in the next
        /// getter, so the rising order holds even where the name switches to another segment.
        /// </summary>
        public string fenladex_ug_ld_ultralabel_p_innerborderpadding    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396797));
            }
        }    
        
        /// <summary>
        /// This is the only name in the file that ends in _about without a _p_ segment, and the
        /// only ultranavigationbar entry. A text search for _p_about will not find it, though its
        /// getter works like the rest, with 396896.
        /// </summary>
        public string fenladex_ug_ld_ultranavigationbar_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396896));
            }
        }    
        
        /// <summary>
        /// This opens the ultrapanel set with 396981. Twelve _e_ names follow before any _p_ name,
        /// more _e_ names than any other set here has.
        /// </summary>
        public string fenladex_ug_ld_ultrapanel    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(396981));
            }
        }    
        
        /// <summary>
        /// In every set that has both kinds, the _e_ names come before the _p_ names, and the
        /// literals rise through them in that order. Declaration order has no effect on how C#
        /// resolves a property name; it only affects where an entry is found when reading the file.
        /// </summary>
        public string fenladex_ug_ld_ultrapanel_e_clickclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397038));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_doubleclickclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397123));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mouseclickclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397220));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mousedoubleclickclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397315));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mousedownclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397422));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mouseenterclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397515));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mousehoverclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397610));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mouseleaveclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397705));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mousemoveclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397800));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_mouseupclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397893));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_e_paintclient    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(397982));
            }
        }    
        
        /// <summary>
        /// fenladex_ug_ld_ultrapanel_e_scroll is the only _e_ name in this set that does not end in
        /// client. It still follows the sequence, reading 398067, between 397982 above and 398142
        /// below.
        /// </summary>
        public string fenladex_ug_ld_ultrapanel_e_scroll    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398067));
            }
        }    
        
        /// <summary>
        /// fenladex_ug_ld_ultrapanel_p_about and the plain fenladex_ug_ld_ultrapanel are separate
        /// lookups, one using 398142 and the other 396981. Neither reads the other's result.
        /// </summary>
        public string fenladex_ug_ld_ultrapanel_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398142));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_appearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398215));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_autoscroll    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398298));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_autoscrollmargin    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398381));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_autoscrollminsize    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398476));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_autosizemode    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398573));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_borderstyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398660));
            }
        }    
        
        public string fenladex_ug_ld_ultrapanel_p_scrollbarlook    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398745));
            }
        }    
        
        /// <summary>
        /// This starts the ultrapopupcontrolcontainer set, whose literals run from 398834 here to
        /// 399934 in its last entry. Three _e_ names and six _p_ names follow.
        /// </summary>
        public string fenladex_ug_ld_ultrapopupcontrolcontainer    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398834));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_e_closed    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(398923));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_e_opened    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399030));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_e_opening    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399137));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399246));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandleappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399351));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandlestyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399507));
            }
        }    
        
        /// <summary>
        /// _p_dropdownresizehandlestyle and _p_dropdownresizehandlestyleresolved differ only by a
        /// suffix, but they are separate properties with separate literals, 399507 and 399653.
        /// Editing one leaves the other's result as it was.
        /// </summary>
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_p_dropdownresizehandlestyleresolved    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399653));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_p_popupcontrol    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399815));
            }
        }    
        
        public string fenladex_ug_ld_ultrapopupcontrolcontainer_p_preferreddropdownsize    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(399934));
            }
        }    
        
        /// <summary>
        /// This is the plain ultraprintpreviewcontrol entry, with 400072. The three entries after
        /// it carry the ultraprintpreviewcontrolbase segment instead, and they sit between this one
        /// and the ultraprintpreviewcontrol_e_ names.
        /// </summary>
        public string fenladex_ug_ld_ultraprintpreviewcontrol    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400072));
            }
        }    
        
        /// <summary>
        /// Its literal 400157 is above the plain entry's 400072 and below the
        /// ultraprintpreviewcontrol_e_ literals, which start at 400544. The rising sequence follows
        /// where each getter is declared, whatever segment its name carries.
        /// </summary>
        public string fenladex_ug_ld_ultraprintpreviewcontrolbase_e_currentpagechanged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400157));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrolbase_e_currentzoomchanged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400293));
            }
        }    
        
        /// <summary>
        /// This is the only _p_ name with the ultraprintpreviewcontrolbase segment. It reads 400429
        /// and has no link to the ultraprintpreviewcontrol_p_ entries below beyond the two calls
        /// every getter makes.
        /// </summary>
        public string fenladex_ug_ld_ultraprintpreviewcontrolbase_p_settings    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400429));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_e_previewgenerated    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400544));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_e_snapshotcreated    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400667));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_e_viewhistorychanged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400788));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(400915));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_autogeneratepreview    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401016));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_displaypreviewstatus    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401146));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_document    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401278));
            }
        }    
        
        /// <summary>
        /// The result is text, not a number. Whatever GetTranslation returns for ReadString(401385)
        /// is passed back as a string, and nothing here parses or bounds it.
        /// </summary>
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_maximumpreviewpages    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401385));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_mouseaction    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401515));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_rulerdisplaystyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401628));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_rulerunit    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401753));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewcontrol_p_useantialias    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401862));
            }
        }    
        
        /// <summary>
        /// This starts the ultraprintpreviewthumbnail set at 401977. It has no _e_ names, and its
        /// six _p_ entries run from 402066 to 402769.
        /// </summary>
        public string fenladex_ug_ld_ultraprintpreviewthumbnail    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(401977));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewthumbnail_p_currentpreviewpageappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402066));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewthumbnail_p_currentpreviewpagenumberappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402218));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewthumbnail_p_previewcontrol    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402382));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402505));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxdisplaystyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402635));
            }
        }    
        
        public string fenladex_ug_ld_ultraprintpreviewthumbnail_p_viewboxdragmode    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402769));
            }
        }    
        
        /// <summary>
        /// The ultrasplitbutton set has no plain entry without _e_ or _p_; its first name already
        /// carries _e_. Its five getters use 402894 through 403270.
        /// </summary>
        public string fenladex_ug_ld_ultrasplitbutton_e_closedup    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402894));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitbutton_e_droppingdown    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(402985));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitbutton_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403084));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitbutton_p_popupprovider    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403169));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitbutton_p_style    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403270));
            }
        }    
        
        /// <summary>
        /// This plain ultrasplitter entry at 403355 opens the largest set in the file, twenty-two
        /// names counting this one, with literals up to 405440.
        /// </summary>
        public string fenladex_ug_ld_ultrasplitter    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403355));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_e_splittercollapsedchanged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403418));
            }
        }    
        
        /// <summary>
        /// The four splitterdrag names differ only in their last word, and each has its own getter.
        /// If lines are reordered, 403535, 403646, 403757 and 403858 must move with their own
        /// names; otherwise each name starts making the call another name made before.
        /// </summary>
        public string fenladex_ug_ld_ultrasplitter_e_splitterdragcancelled    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403535));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_e_splitterdragcompleted    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403646));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_e_splitterdragging    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403757));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_e_splitterdragstart    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403858));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(403961));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_appearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404040));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_borderstyle    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404129));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_buttonappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404220));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_buttonextent    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404321));
            }
        }    
        
        /// <summary>
        /// _p_collapsed and the longer _p_collapsed... names share a prefix but are unrelated
        /// getters. Reading _p_collapsed runs ReadString(404414) only and never touches 404501 or
        /// 404608.
        /// </summary>
        public string fenladex_ug_ld_ultrasplitter_p_collapsed    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404414));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_collapsedappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404501));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_collapsedbuttonappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404608));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_collapseuitype    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404727));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_dragindicatorcolor    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404824));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_dragindicatoropacity    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(404929));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_hottrackingappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405038));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_hottrackingbuttonappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405149));
            }
        }    
        
        /// <summary>
        /// _p_minextra at 405272 and _p_minsize at 405357 are adjacent in both name and literal.
        /// Like every getter here they take no parameters, so the returned text cannot depend on
        /// anything a caller supplies.
        /// </summary>
        public string fenladex_ug_ld_ultrasplitter_p_minextra    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405272));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_minsize    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405357));
            }
        }    
        
        public string fenladex_ug_ld_ultrasplitter_p_pressedbuttonappearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405440));
            }
        }    
        
        /// <summary>
        /// The ultratile set has no plain name. It begins directly with _e_dragged at 405555, and
        /// its eight _e_ names come before its two _p_ names.
        /// </summary>
        public string fenladex_ug_ld_ultratile_e_dragged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405555));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_dragging    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405630));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_dragoverposition    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405707));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_dropped    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405800));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_moved    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405875));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_moving    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(405946));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_statechanged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406019));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_e_statechanging    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406104));
            }
        }    
        
        /// <summary>
        /// After _p_about at 406191 and _p_allowmoving at 406262 the ultratile set ends. The next
        /// literal, 406345, belongs to the plain ultratilepanel entry.
        /// </summary>
        public string fenladex_ug_ld_ultratile_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406191));
            }
        }    
        
        public string fenladex_ug_ld_ultratile_p_allowmoving    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406262));
            }
        }    
        
        /// <summary>
        /// This plain ultratilepanel entry at 406345 opens the last set in the file: fourteen
        /// names, with literals up to 407560.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406345));
            }
        }    
        
        /// <summary>
        /// The ultratilepanel _e_ names repeat the ultratile ones with tile added, as
        /// _e_tiledragged matches _e_dragged. They are still separate getters with separate
        /// literals: 406410 here, 405555 there.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_e_tiledragged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406410));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tiledragging    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406503));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tiledragoverposition    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406598));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tiledropped    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406709));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tilemoved    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406802));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tilemoving    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406891));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tilestatechanged    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(406982));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_e_tilestatechanging    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(407085));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_p_about    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(407190));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_p_animationsenabled    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(407271));
            }
        }    
        
        public string fenladex_ug_ld_ultratilepanel_p_appearance    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(407376));
            }
        }    
        
        /// <summary>
        /// fenladex_ug_ld_ultratilepanel_p_appearance and _p_appearances differ by one letter.
        /// Picking the wrong one still compiles and still returns a string, yet 407376 and 407467
        /// lead to separate GetTranslation calls.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_appearances    
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(407467));
            }
        }    
        
        /// <summary>
        /// This is the final entry, and 407560 is the highest literal in the file, closing the
        /// rising sequence of arguments.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_borderstyle    
        {
            get
            {
                // As in every getter above, this one line is the whole lookup: one ReadString call
                // with a fixed integer and one GetTranslation call on its result. No default text
                // is supplied if either call yields null.
                return GetTranslation(EmbeddedStringReader.ReadString(407560));
            }
        }    
    }
}
