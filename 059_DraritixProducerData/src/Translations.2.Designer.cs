namespace Draritix.Producer.Data
{
   using Draritix.Data;

   /// <summary>
   /// Class for managing the human language translations for Infragistics controls.
   /// </summary>
   public partial class Translations : TranslationsBase
   {		
		/// <summary>
		/// InvalidOperationException_PositionInNormalModeRowOutOfRange
		/// </summary>
		public string fenladex_ug_ultratile_invalidoperationexception_positioninnormalmoderowoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratile_invalidoperationexception_positioninnormalmoderowoutofrange" );
			}
		}

		/// <summary>
		/// Large_DefaultAction
		/// </summary>
		public string fenladex_ug_ultratile_large_defaultaction
		{
			get
			{
				return GetTranslation(	"ug_ultratile_large_defaultaction" );
			}
		}

		/// <summary>
		/// Normal_DefaultAction
		/// </summary>
		public string fenladex_ug_ultratile_normal_defaultaction
		{
			get
			{
				return GetTranslation(	"ug_ultratile_normal_defaultaction" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_MaximumColumnsOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_maximumcolumnsoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_argumentoutofrangeexception_maximumcolumnsoutofrange" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_MaximumRowsOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_maximumrowsoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_argumentoutofrangeexception_maximumrowsoutofrange" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_MaximumVisibleLargeTilesOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_maximumvisiblelargetilesoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_argumentoutofrangeexception_maximumvisiblelargetilesoutofrange" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_MinimumColumnsOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_minimumcolumnsoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_argumentoutofrangeexception_minimumcolumnsoutofrange" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_MinimumRowsOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_minimumrowsoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_argumentoutofrangeexception_minimumrowsoutofrange" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_MinimumTileSizeOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_minimumtilesizeoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_argumentoutofrangeexception_minimumtilesizeoutofrange" );
			}
		}

		/// <summary>
		/// H_LeftEdge
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_leftedge
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_leftedge" );
			}
		}

		/// <summary>
		/// H_PageLeft
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_pageleft
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_pageleft" );
			}
		}

		/// <summary>
		/// H_PageRight
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_pageright
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_pageright" );
			}
		}

		/// <summary>
		/// H_RightEdge
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_rightedge
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_rightedge" );
			}
		}

		/// <summary>
		/// H_ScrollHere
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_scrollhere
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_scrollhere" );
			}
		}

		/// <summary>
		/// H_ScrollLeft
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_scrollleft
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_scrollleft" );
			}
		}

		/// <summary>
		/// H_ScrollRight
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_h_scrollright
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_h_scrollright" );
			}
		}

		/// <summary>
		/// V_Bottom
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_bottom
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_bottom" );
			}
		}

		/// <summary>
		/// V_PageDown
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_pagedown
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_pagedown" );
			}
		}

		/// <summary>
		/// V_PageUp
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_pageup
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_pageup" );
			}
		}

		/// <summary>
		/// V_ScrollDown
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_scrolldown
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_scrolldown" );
			}
		}

		/// <summary>
		/// V_ScrollHere
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_scrollhere
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_scrollhere" );
			}
		}

		/// <summary>
		/// V_ScrollUp
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_scrollup
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_scrollup" );
			}
		}

		/// <summary>
		/// V_Top
		/// </summary>
		public string fenladex_ug_ultratilepanel_contextmenuitem_v_top
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_contextmenuitem_v_top" );
			}
		}

		/// <summary>
		/// InvalidOperationException_CannotAddTileToControlsCollection
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_cannotaddtiletocontrolscollection
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_cannotaddtiletocontrolscollection" );
			}
		}

		/// <summary>
		/// InvalidOperationException_CannotSetNormalModeDimensions
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_cannotsetnormalmodedimensions
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_cannotsetnormalmodedimensions" );
			}
		}

		/// <summary>
		/// InvalidOperationException_GetPositionWhenInLargeMode
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_getpositionwheninlargemode
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_getpositionwheninlargemode" );
			}
		}

		/// <summary>
		/// InvalidOperationException_MaximumColumnsLessThanMinimumColumns
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_maximumcolumnslessthanminimumcolumns
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_maximumcolumnslessthanminimumcolumns" );
			}
		}

		/// <summary>
		/// InvalidOperationException_MaximumRowsLessThanMinimumColumns
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_maximumrowslessthanminimumcolumns
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_maximumrowslessthanminimumcolumns" );
			}
		}

		/// <summary>
		/// InvalidOperationException_MinimumColumnsGreaterThanMaximumColumns
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_minimumcolumnsgreaterthanmaximumcolumns
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_minimumcolumnsgreaterthanmaximumcolumns" );
			}
		}

		/// <summary>
		/// InvalidOperationException_MinimumRowsGreaterThanMaximumRows
		/// </summary>
		public string fenladex_ug_ultratilepanel_invalidoperationexception_minimumrowsgreaterthanmaximumrows
		{
			get
			{
				return GetTranslation(	"ug_ultratilepanel_invalidoperationexception_minimumrowsgreaterthanmaximumrows" );
			}
		}

		/// <summary>
		/// ArgumentException_MaximumSizeOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilesettings_argumentexception_maximumsizeoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilesettings_argumentexception_maximumsizeoutofrange" );
			}
		}

		/// <summary>
		/// ArgumentOutOfRangeException_HeaderExtentOutOfRange
		/// </summary>
		public string fenladex_ug_ultratilesettings_argumentoutofrangeexception_headerextentoutofrange
		{
			get
			{
				return GetTranslation(	"ug_ultratilesettings_argumentoutofrangeexception_headerextentoutofrange" );
			}
		}

		/// <summary>
		/// E_DateTimeIntervalAssociatedWithOtherControl
		/// </summary>
		public string fenladex_ug_ultratimelineview_e_datetimeintervalassociatedwithothercontrol
		{
			get
			{
				return GetTranslation(	"ug_ultratimelineview_e_datetimeintervalassociatedwithothercontrol" );
			}
		}

		/// <summary>
		/// E_EnsureOwnerVisible
		/// </summary>
		public string fenladex_ug_ultratimelineview_e_ensureownervisible
		{
			get
			{
				return GetTranslation(	"ug_ultratimelineview_e_ensureownervisible" );
			}
		}

		/// <summary>
		/// Exception_BeginAppointmentEdit
		/// </summary>
		public string fenladex_ug_ultratimelineview_exception_beginappointmentedit
		{
			get
			{
				return GetTranslation(	"ug_ultratimelineview_exception_beginappointmentedit" );
			}
		}

		/// <summary>
		/// Exception_MinimumActivityDuration
		/// </summary>
		public string fenladex_ug_ultratimelineview_exception_minimumactivityduration
		{
			get
			{
				return GetTranslation(	"ug_ultratimelineview_exception_minimumactivityduration" );
			}
		}

		/// <summary>
		/// Exception_MinimumAppointmentResizeDuration
		/// </summary>
		public string fenladex_ug_ultratimelineview_exception_minimumappointmentresizeduration
		{
			get
			{
				return GetTranslation(	"ug_ultratimelineview_exception_minimumappointmentresizeduration" );
			}
		}

		/// <summary>
		/// Exception_ActiveCellColumnHasNoDisplayColumn
		/// </summary>
		public string fenladex_ug_ultratree_exception_activecellcolumnhasnodisplaycolumn
		{
			get
			{
				return GetTranslation(	"ug_ultratree_exception_activecellcolumnhasnodisplaycolumn" );
			}
		}

		/// <summary>
		/// Exception_CannotSetTopNodeToHiddenNode
		/// </summary>
		public string fenladex_ug_ultratree_exception_cannotsettopnodetohiddennode
		{
			get
			{
				return GetTranslation(	"ug_ultratree_exception_cannotsettopnodetohiddennode" );
			}
		}

		/// <summary>
		/// EditorValueInvalid
		/// </summary>
		public string fenladex_ug_ultratreenodecolumn_editorvalueinvalid
		{
			get
			{
				return GetTranslation(	"ug_ultratreenodecolumn_editorvalueinvalid" );
			}
		}

		/// <summary>
		/// Exception_MaxLength
		/// </summary>
		public string fenladex_ug_ultratreenodecolumn_exception_maxlength
		{
			get
			{
				return GetTranslation(	"ug_ultratreenodecolumn_exception_maxlength" );
			}
		}

		/// <summary>
		/// DefaultText
		/// </summary>
		public string fenladex_ug_ultratreenode_defaulttext
		{
			get
			{
				return GetTranslation(	"ug_ultratreenode_defaulttext" );
			}
		}

		/// <summary>
		/// Exception_BringCellIntoView
		/// </summary>
		public string fenladex_ug_ultratreenode_exception_bringcellintoview
		{
			get
			{
				return GetTranslation(	"ug_ultratreenode_exception_bringcellintoview" );
			}
		}

		/// <summary>
		/// Exception_InvalidSize
		/// </summary>
		public string fenladex_ug_ultratreenodelayoutinfo_exception_invalidsize
		{
			get
			{
				return GetTranslation(	"ug_ultratreenodelayoutinfo_exception_invalidsize" );
			}
		}

		/// <summary>
		/// Error_NodeIsTooTall
		/// </summary>
		public string fenladex_ug_ultratreeprintdocument_error_nodeistootall
		{
			get
			{
				return GetTranslation(	"ug_ultratreeprintdocument_error_nodeistootall" );
			}
		}

		/// <summary>
		/// Error_NothingToPrint
		/// </summary>
		public string fenladex_ug_ultratreeprintdocument_error_nothingtoprint
		{
			get
			{
				return GetTranslation(	"ug_ultratreeprintdocument_error_nothingtoprint" );
			}
		}

		/// <summary>
		/// Error_Title
		/// </summary>
		public string fenladex_ug_ultratreeprintdocument_error_title
		{
			get
			{
				return GetTranslation(	"ug_ultratreeprintdocument_error_title" );
			}
		}

		/// <summary>
		/// Class_Description
		/// </summary>
		public string fenladex_ug_ultravalidator_class_description
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_class_description" );
			}
		}

		/// <summary>
		/// E_Validating
		/// </summary>
		public string fenladex_ug_ultravalidator_e_validating
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_e_validating" );
			}
		}

		/// <summary>
		/// E_ValidationError
		/// </summary>
		public string fenladex_ug_ultravalidator_e_validationerror
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_e_validationerror" );
			}
		}

		/// <summary>
		/// Exception_CannotChangePropertyValueWhileValidating
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_cannotchangepropertyvaluewhilevalidating
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_cannotchangepropertyvaluewhilevalidating" );
			}
		}

		/// <summary>
		/// Exception_ErrorImageBlinkRate
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_errorimageblinkrate
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_errorimageblinkrate" );
			}
		}

		/// <summary>
		/// Exception_ErrorImageSize
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_errorimagesize
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_errorimagesize" );
			}
		}

		/// <summary>
		/// Exception_Validate_ControlNotAssociated
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validate_controlnotassociated
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validate_controlnotassociated" );
			}
		}

		/// <summary>
		/// Exception_Validate_ValidationAlreadyInProgress
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validate_validationalreadyinprogress
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validate_validationalreadyinprogress" );
			}
		}

		/// <summary>
		/// Exception_Validate_ValidationGroupNotAssociated
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validate_validationgroupnotassociated
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validate_validationgroupnotassociated" );
			}
		}

		/// <summary>
		/// Exception_Validate_ValidationGroupNotFound
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validate_validationgroupnotfound
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validate_validationgroupnotfound" );
			}
		}

		/// <summary>
		/// Exception_ValidationSettingsAlreadyAssociatedWithControl1
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validationsettingsalreadyassociatedwithcontrol1
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validationsettingsalreadyassociatedwithcontrol1" );
			}
		}

		/// <summary>
		/// Exception_ValidationSettingsAlreadyAssociatedWithControl2
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validationsettingsalreadyassociatedwithcontrol2
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validationsettingsalreadyassociatedwithcontrol2" );
			}
		}

		/// <summary>
		/// Exception_ValidationSettingsAlreadyAssociatedWithValidator
		/// </summary>
		public string fenladex_ug_ultravalidator_exception_validationsettingsalreadyassociatedwithvalidator
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_exception_validationsettingsalreadyassociatedwithvalidator" );
			}
		}

		/// <summary>
		/// Extender_CannotExtendValidationSettings
		/// </summary>
		public string fenladex_ug_ultravalidator_extender_cannotextendvalidationsettings
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_extender_cannotextendvalidationsettings" );
			}
		}

		/// <summary>
		/// Extender_CannotExtendValidationSettingsForDisposedControl
		/// </summary>
		public string fenladex_ug_ultravalidator_extender_cannotextendvalidationsettingsfordisposedcontrol
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_extender_cannotextendvalidationsettingsfordisposedcontrol" );
			}
		}

		/// <summary>
		/// P_ErrorAppearance
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorappearance
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorappearance" );
			}
		}

		/// <summary>
		/// P_ErrorImageAlignment
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorimagealignment
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorimagealignment" );
			}
		}

		/// <summary>
		/// P_ErrorImageBlinkRate
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorimageblinkrate
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorimageblinkrate" );
			}
		}

		/// <summary>
		/// P_ErrorImageBlinkStyle
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorimageblinkstyle
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorimageblinkstyle" );
			}
		}

		/// <summary>
		/// P_ErrorImagePadding
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorimagepadding
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorimagepadding" );
			}
		}

		/// <summary>
		/// P_ErrorImageSize
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorimagesize
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorimagesize" );
			}
		}

		/// <summary>
		/// P_ErrorImageTransparentColor
		/// </summary>
		public string fenladex_ug_ultravalidator_p_errorimagetransparentcolor
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_errorimagetransparentcolor" );
			}
		}

		/// <summary>
		/// P_MessageBoxIcon
		/// </summary>
		public string fenladex_ug_ultravalidator_p_messageboxicon
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_messageboxicon" );
			}
		}

		/// <summary>
		/// P_NotificationSettings
		/// </summary>
		public string fenladex_ug_ultravalidator_p_notificationsettings
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_notificationsettings" );
			}
		}

		/// <summary>
		/// P_ValidateHiddenControls
		/// </summary>
		public string fenladex_ug_ultravalidator_p_validatehiddencontrols
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_validatehiddencontrols" );
			}
		}

		/// <summary>
		/// P_ValidationGroups
		/// </summary>
		public string fenladex_ug_ultravalidator_p_validationgroups
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_validationgroups" );
			}
		}

		/// <summary>
		/// P_ValidationSettingsExtender
		/// </summary>
		public string fenladex_ug_ultravalidator_p_validationsettingsextender
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_validationsettingsextender" );
			}
		}

		/// <summary>
		/// P_ValidationTrigger
		/// </summary>
		public string fenladex_ug_ultravalidator_p_validationtrigger
		{
			get
			{
				return GetTranslation(	"ug_ultravalidator_p_validationtrigger" );
			}
		}

		/// <summary>
		/// unable_to_add_a_row
		/// </summary>
		public string fenladex_ug_unable_to_add_a_row
		{
			get
			{
				return GetTranslation(	"ug_unable_to_add_a_row" );
			}
		}

		/// <summary>
		/// unable_to_convert_from_to
		/// </summary>
		public string fenladex_ug_unable_to_convert_from_to
		{
			get
			{
				return GetTranslation(	"ug_unable_to_convert_from_to" );
			}
		}

		/// <summary>
		/// unable_to_convert_the_value_to_the_column's_data_type
		/// </summary>
		public string fenladex_ug_unable_to_convert_the_value_to_the_columns_data_type
		{
			get
			{
				return GetTranslation(	"ug_unable_to_convert_the_value_to_the_columns_data_type" );
			}
		}

		/// <summary>
		/// unable_to_delete_the_row
		/// </summary>
		public string fenladex_ug_unable_to_delete_the_row
		{
			get
			{
				return GetTranslation(	"ug_unable_to_delete_the_row" );
			}
		}

		/// <summary>
		/// unable_to_get_the_currency_manager
		/// </summary>
		public string fenladex_ug_unable_to_get_the_currencymanager
		{
			get
			{
				return GetTranslation(	"ug_unable_to_get_the_currencymanager" );
			}
		}

		/// <summary>
		/// unable_to_retrieve_cell_value_propertydescriptor.getvalue
		/// </summary>
		public string fenladex_ug_unable_to_retrieve_cell_value_propertydescriptorgetvalue
		{
			get
			{
				return GetTranslation(	"ug_unable_to_retrieve_cell_value_propertydescriptorgetvalue" );
			}
		}

		/// <summary>
		/// unable_to_retrieve_list_object
		/// </summary>
		public string fenladex_ug_unable_to_retrieve_list_object
		{
			get
			{
				return GetTranslation(	"ug_unable_to_retrieve_list_object" );
			}
		}

		/// <summary>
		/// unable_to_update_the_data_value
		/// </summary>
		public string fenladex_ug_unable_to_update_the_data_value
		{
			get
			{
				return GetTranslation(	"ug_unable_to_update_the_data_value" );
			}
		}

		/// <summary>
		/// unable_to_update_the_row
		/// </summary>
		public string fenladex_ug_unable_to_update_the_row
		{
			get
			{
				return GetTranslation(	"ug_unable_to_update_the_row" );
			}
		}

		/// <summary>
		/// UnassignedOwner_DefaultName
		/// </summary>
		public string fenladex_ug_unassignedowner_defaultname
		{
			get
			{
				return GetTranslation(	"ug_unassignedowner_defaultname" );
			}
		}

		/// <summary>
		/// UnassignedProject_DefaultName
		/// </summary>
		public string fenladex_ug_unassignedproject_defaultname
		{
			get
			{
				return GetTranslation(	"ug_unassignedproject_defaultname" );
			}
		}

		/// <summary>
		/// underlined_error_to_string_literal
		/// </summary>
		public string fenladex_ug_underlinederrortostringliteral
		{
			get
			{
				return GetTranslation(	"ug_underlinederrortostringliteral" );
			}
		}

		/// <summary>
		/// undo_autoindent
		/// </summary>
		public string fenladex_ug_undo_autoindent
		{
			get
			{
				return GetTranslation(	"ug_undo_autoindent" );
			}
		}

		/// <summary>
		/// undo_deletetext
		/// </summary>
		public string fenladex_ug_undo_deletetext
		{
			get
			{
				return GetTranslation(	"ug_undo_deletetext" );
			}
		}

		/// <summary>
		/// undo_deletetextdetailed
		/// </summary>
		public string fenladex_ug_undo_deletetextdetailed
		{
			get
			{
				return GetTranslation(	"ug_undo_deletetextdetailed" );
			}
		}

		/// <summary>
		/// undo_error
		/// </summary>
		public string fenladex_ug_undo_error
		{
			get
			{
				return GetTranslation(	"ug_undo_error" );
			}
		}

		/// <summary>
		/// undo_insertnewline
		/// </summary>
		public string fenladex_ug_undo_insertnewline
		{
			get
			{
				return GetTranslation(	"ug_undo_insertnewline" );
			}
		}

		/// <summary>
		/// undo_inserttab
		/// </summary>
		public string fenladex_ug_undo_inserttab
		{
			get
			{
				return GetTranslation(	"ug_undo_inserttab" );
			}
		}

		/// <summary>
		/// undo_inserttext
		/// </summary>
		public string fenladex_ug_undo_inserttext
		{
			get
			{
				return GetTranslation(	"ug_undo_inserttext" );
			}
		}

		/// <summary>
		/// undo_inserttextdetailed
		/// </summary>
		public string fenladex_ug_undo_inserttextdetailed
		{
			get
			{
				return GetTranslation(	"ug_undo_inserttextdetailed" );
			}
		}

		/// <summary>
		/// undo_newlineliteral
		/// </summary>
		public string fenladex_ug_undo_newlineliteral
		{
			get
			{
				return GetTranslation(	"ug_undo_newlineliteral" );
			}
		}

		/// <summary>
		/// undo_removeline
		/// </summary>
		public string fenladex_ug_undo_removeline
		{
			get
			{
				return GetTranslation(	"ug_undo_removeline" );
			}
		}

		/// <summary>
		/// undo_removetab
		/// </summary>
		public string fenladex_ug_undo_removetab
		{
			get
			{
				return GetTranslation(	"ug_undo_removetab" );
			}
		}

		/// <summary>
		/// undo_replaceall
		/// </summary>
		public string fenladex_ug_undo_replaceall
		{
			get
			{
				return GetTranslation(	"ug_undo_replaceall" );
			}
		}

		/// <summary>
		/// undo_replacealldetailed
		/// </summary>
		public string fenladex_ug_undo_replacealldetailed
		{
			get
			{
				return GetTranslation(	"ug_undo_replacealldetailed" );
			}
		}

		/// <summary>
		/// undo_replacetext
		/// </summary>
		public string fenladex_ug_undo_replacetext
		{
			get
			{
				return GetTranslation(	"ug_undo_replacetext" );
			}
		}

		/// <summary>
		/// undo_replacetextdetailed
		/// </summary>
		public string fenladex_ug_undo_replacetextdetailed
		{
			get
			{
				return GetTranslation(	"ug_undo_replacetextdetailed" );
			}
		}

		/// <summary>
		/// undo_tabliteral
		/// </summary>
		public string fenladex_ug_undo_tabliteral
		{
			get
			{
				return GetTranslation(	"ug_undo_tabliteral" );
			}
		}

		/// <summary>
		/// unfix_all_headers
		/// </summary>
		public string fenladex_ug_unfix_all_headers
		{
			get
			{
				return GetTranslation(	"ug_unfix_all_headers" );
			}
		}

		/// <summary>
		/// unfix_header
		/// </summary>
		public string fenladex_ug_unfix_header
		{
			get
			{
				return GetTranslation(	"ug_unfix_header" );
			}
		}

		/// <summary>
		/// us_eastern_standard_time
		/// </summary>
		public string fenladex_ug_us_eastern_standard_time
		{
			get
			{
				return GetTranslation(	"ug_us_eastern_standard_time" );
			}
		}

		/// <summary>
		/// us_mountain_standard_time
		/// </summary>
		public string fenladex_ug_us_mountain_standard_time
		{
			get
			{
				return GetTranslation(	"ug_us_mountain_standard_time" );
			}
		}

		/// <summary>
		/// utc
		/// </summary>
		public string fenladex_ug_utc
		{
			get
			{
				return GetTranslation(	"ug_utc" );
			}
		}

		/// <summary>
		/// utc_minus_02
		/// </summary>
		public string fenladex_ug_utc_minus_02
		{
			get
			{
				return GetTranslation(	"ug_utc_minus_02" );
			}
		}

		/// <summary>
		/// utc_minus_11
		/// </summary>
		public string fenladex_ug_utc_minus_11
		{
			get
			{
				return GetTranslation(	"ug_utc_minus_11" );
			}
		}

		/// <summary>
		/// utc_plus_12
		/// </summary>
		public string fenladex_ug_utc_plus_12
		{
			get
			{
				return GetTranslation(	"ug_utc_plus_12" );
			}
		}

		/// <summary>
		/// ValidationError_NotificationMessageHeader
		/// </summary>
		public string fenladex_ug_validate_errornotificationmessageheader
		{
			get
			{
				return GetTranslation(	"ug_validate_errornotificationmessageheader" );
			}
		}

		/// <summary>
		/// P_Enabled
		/// </summary>
		public string fenladex_ug_validationgroup_enabled
		{
			get
			{
				return GetTranslation(	"ug_validationgroup_enabled" );
			}
		}

		/// <summary>
		/// P_Key
		/// </summary>
		public string fenladex_ug_validationgroup_key
		{
			get
			{
				return GetTranslation(	"ug_validationgroup_key" );
			}
		}

		/// <summary>
		/// KeyCannotBeEmpty
		/// </summary>
		public string fenladex_ug_validationgroup_keycannotbeempty
		{
			get
			{
				return GetTranslation(	"ug_validationgroup_keycannotbeempty" );
			}
		}

		/// <summary>
		/// Exception_CannotAddToSameCollection
		/// </summary>
		public string fenladex_ug_validationgroupscollection_exception_cannotaddtosamecollection
		{
			get
			{
				return GetTranslation(	"ug_validationgroupscollection_exception_cannotaddtosamecollection" );
			}
		}

		/// <summary>
		/// Exception_CannotBelongToMoreThanOneCollection
		/// </summary>
		public string fenladex_ug_validationgroupscollection_exception_cannotbelongtomorethanonecollection
		{
			get
			{
				return GetTranslation(	"ug_validationgroupscollection_exception_cannotbelongtomorethanonecollection" );
			}
		}

		/// <summary>
		/// KeyMustBeUnique
		/// </summary>
		public string fenladex_ug_validationgroupscollection_keymustbeunique
		{
			get
			{
				return GetTranslation(	"ug_validationgroupscollection_keymustbeunique" );
			}
		}

		/// <summary>
		/// none
		/// </summary>
		public string fenladex_ug_validationgrouptypeconverter_none
		{
			get
			{
				return GetTranslation(	"ug_validationgrouptypeconverter_none" );
			}
		}

		/// <summary>
		/// Exception_ValidationGroup
		/// </summary>
		public string fenladex_ug_validationsettings_exception_validationgroup
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_exception_validationgroup" );
			}
		}

		/// <summary>
		/// P_Condition
		/// </summary>
		public string fenladex_ug_validationsettings_p_condition
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_condition" );
			}
		}

		/// <summary>
		/// P_DataType
		/// </summary>
		public string fenladex_ug_validationsettings_p_datatype
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_datatype" );
			}
		}

		/// <summary>
		/// P_EmptyValueCriteria
		/// </summary>
		public string fenladex_ug_validationsettings_p_emptyvaluecriteria
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_emptyvaluecriteria" );
			}
		}

		/// <summary>
		/// P_Enabled1
		/// </summary>
		public string fenladex_ug_validationsettings_p_enabled
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_enabled" );
			}
		}

		/// <summary>
		/// P_ErrorAppearance1
		/// </summary>
		public string fenladex_ug_validationsettings_p_errorappearance
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_errorappearance" );
			}
		}

		/// <summary>
		/// P_IsRequired
		/// </summary>
		public string fenladex_ug_validationsettings_p_isrequired
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_isrequired" );
			}
		}

		/// <summary>
		/// P_MergeErrorAppearanceCriteria
		/// </summary>
		public string fenladex_ug_validationsettings_p_mergeerrorappearancecriteria
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_mergeerrorappearancecriteria" );
			}
		}

		/// <summary>
		/// P_NotificationSettings1
		/// </summary>
		public string fenladex_ug_validationsettings_p_notificationsettings
		{
			get
			{
				return GetTranslation(	"ug_validationsettings_p_notificationsettings" );
			}
		}
    }
}
