// The repository's current schema class iea_blocks_v: declared nowhere in the first commit (058 holds the database, fields, hooks
// and parameters of the current schema). Its members are those of the newest version's copy (RepositoryV19/Iea_blocks_v.cs), which the last
// migration step reads into it by element name, and which its callers name; a value that may be absent is written
// only when it is set (its Specified flag, as the generated copies compute it).

namespace Draritix.Producer.Control
{
    [System.Serializable]
    public class iea_blocks_v : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The change notice that the newest version's copy raises from its setters, to which the block editor's border
        /// view listens; this class's setters are plain, so it is not raised.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public long blk_id { get; set; }
        public long mdl_id { get; set; }
        public string blk_code { get; set; }
        public string blk_label_singular { get; set; }
        public string blk_label_plural { get; set; }
        public string blk_download_order { get; set; }
        public string blk_upload_order { get; set; }
        public string blk_select_business_object { get; set; }
        public string blk_select_clause { get; set; }
        public string blk_select_filter_clause { get; set; }
        public string blk_select_ordering_clause { get; set; }
        public string blk_primary_key_expression { get; set; }
        public string blk_primary_key_expression_real_name { get; set; }
        public string blk_primary_key_expression_dotnet_datatype { get; set; }
        public string blk_transaction_expression { get; set; }
        public string blk_transaction_expression_real_name { get; set; }
        public string blk_transaction_expression_dotnet_datatype { get; set; }
        public string blk_sql_statement { get; set; }
        public iea_blocks_vBlk_sql_mode blk_sql_mode { get; set; }
        public string blk_layout_range { get; set; }
        public iea_blocks_vBlk_repeat_columns_along blk_repeat_columns_along { get; set; }
        public iea_blocks_vBlk_repeat_columns_direction blk_repeat_columns_direction { get; set; }
        public iea_blocks_vBlk_repeat_rows_along blk_repeat_rows_along { get; set; }
        public iea_blocks_vBlk_repeat_rows_direction blk_repeat_rows_direction { get; set; }
        public bool blk_active_flag { get; set; }
        public bool blk_allow_insert_flag { get; set; }
        public bool blk_allow_update_flag { get; set; }
        public bool blk_allow_delete_flag { get; set; }
        public bool blk_fixed_position { get; set; }
        public long? blk_start_position_x { get; set; }
        public bool blk_start_position_xSpecified => blk_start_position_x.HasValue;
        public long? blk_start_position_y { get; set; }
        public bool blk_start_position_ySpecified => blk_start_position_y.HasValue;
        public long? blk_start_position_z { get; set; }
        public bool blk_start_position_zSpecified => blk_start_position_z.HasValue;
        public long? blk_id_anchor_to { get; set; }
        public bool blk_id_anchor_toSpecified => blk_id_anchor_to.HasValue;
        public iea_blocks_vBlk_anchor_to_corner? blk_anchor_to_corner { get; set; }
        public bool blk_anchor_to_cornerSpecified => blk_anchor_to_corner.HasValue;
        public long? blk_anchor_offset_x { get; set; }
        public bool blk_anchor_offset_xSpecified => blk_anchor_offset_x.HasValue;
        public long? blk_anchor_offset_y { get; set; }
        public bool blk_anchor_offset_ySpecified => blk_anchor_offset_y.HasValue;
        public long? blk_anchor_offset_z { get; set; }
        public bool blk_anchor_offset_zSpecified => blk_anchor_offset_z.HasValue;
        public long? blk_constrain_min_x { get; set; }
        public bool blk_constrain_min_xSpecified => blk_constrain_min_x.HasValue;
        public long? blk_constrain_max_x { get; set; }
        public bool blk_constrain_max_xSpecified => blk_constrain_max_x.HasValue;
        public long? blk_constrain_min_y { get; set; }
        public bool blk_constrain_min_ySpecified => blk_constrain_min_y.HasValue;
        public long? blk_constrain_max_y { get; set; }
        public bool blk_constrain_max_ySpecified => blk_constrain_max_y.HasValue;
        public long? blk_constrain_min_z { get; set; }
        public bool blk_constrain_min_zSpecified => blk_constrain_min_z.HasValue;
        public long? blk_constrain_max_z { get; set; }
        public bool blk_constrain_max_zSpecified => blk_constrain_max_z.HasValue;
        public long blk_border_width_left { get; set; }
        public long blk_border_width_right { get; set; }
        public long blk_border_width_top { get; set; }
        public long blk_border_width_bottom { get; set; }
        public long blk_border_width_front { get; set; }
        public long blk_border_width_behind { get; set; }
        public string blk_comment { get; set; }
        public string blk_named_range_data { get; set; }
        public string blk_named_range_border { get; set; }
        public string blk_last_transaction_seen { get; set; }
        public long? blk_current_min_x { get; set; }
        public bool blk_current_min_xSpecified => blk_current_min_x.HasValue;
        public long? blk_current_max_x { get; set; }
        public bool blk_current_max_xSpecified => blk_current_max_x.HasValue;
        public long? blk_current_min_y { get; set; }
        public bool blk_current_min_ySpecified => blk_current_min_y.HasValue;
        public long? blk_current_max_y { get; set; }
        public bool blk_current_max_ySpecified => blk_current_max_y.HasValue;
        public long? blk_current_min_z { get; set; }
        public bool blk_current_min_zSpecified => blk_current_min_z.HasValue;
        public long? blk_current_max_z { get; set; }
        public bool blk_current_max_zSpecified => blk_current_max_z.HasValue;
        public bool? blk_has_done_layout { get; set; }
        public bool blk_has_done_layoutSpecified => blk_has_done_layout.HasValue;
        public string blk_current_min_z_name { get; set; }
        public long blk_stat_downloads_success { get; set; }
        public long blk_stat_uploads_success { get; set; }
        public long blk_stat_downloads_total { get; set; }
        public long blk_stat_uploads_total { get; set; }
        public long blk_stat_rows_downloaded { get; set; }
        public long blk_stat_rows_uploaded { get; set; }
        public long blk_stat_time_ms_downloads_total { get; set; }
        public long blk_stat_time_ms_downloads_success_total { get; set; }
        public long blk_stat_time_ms_downloads_min { get; set; }
        public long blk_stat_time_ms_downloads_max { get; set; }
        public long blk_stat_time_ms_downloads_last { get; set; }
        public long blk_stat_time_ms_uploads_total { get; set; }
        public long blk_stat_time_ms_uploads_success_total { get; set; }
        public long blk_stat_time_ms_uploads_min { get; set; }
        public long blk_stat_time_ms_uploads_max { get; set; }
        public long blk_stat_time_ms_uploads_last { get; set; }
        public System.DateTime? blk_stat_date_first_sync { get; set; }
        public bool blk_stat_date_first_syncSpecified => blk_stat_date_first_sync.HasValue;
        public System.DateTime? blk_stat_date_last_sync { get; set; }
        public bool blk_stat_date_last_syncSpecified => blk_stat_date_last_sync.HasValue;
        public long blk_stat_pow_duration_ms_2_total { get; set; }
        public string blk_on_before_download { get; set; }
        public string blk_on_after_download { get; set; }
        public string blk_on_before_upload { get; set; }
        public string blk_on_after_upload { get; set; }
        public string blk_instead_of_insert { get; set; }
        public string blk_instead_of_update { get; set; }
        public string blk_instead_of_delete { get; set; }

        /// <summary>
        /// A copy of the row, as the newest version's copy makes it (the import of another workbook's model adds copies).
        /// </summary>
        public virtual iea_blocks_v Clone() => (iea_blocks_v)MemberwiseClone();
    }

    [System.Serializable]
    public enum iea_blocks_vBlk_sql_mode
    {
        AUTOMATIC,
        MANUAL,
        // the name that other versions give a block whose SQL statement is written by hand (one value; the repository reads and writes MANUAL)
        [System.Xml.Serialization.XmlIgnore] SqlStatement = MANUAL,
    }

    [System.Serializable]
    public enum iea_blocks_vBlk_repeat_columns_along
    {
        X,
        Y,
        Z,
        // the names that other versions of the add-in give the axes (one value each; the repository reads and writes X, Y, Z):
        // columns and width run along X, rows and height along Y, pages, sheets and depth along Z
        [System.Xml.Serialization.XmlIgnore] Columns = X,
        [System.Xml.Serialization.XmlIgnore] columns = X,
        [System.Xml.Serialization.XmlIgnore] Column = X,
        [System.Xml.Serialization.XmlIgnore] X_axis = X,
        [System.Xml.Serialization.XmlIgnore] point_x = X,
        [System.Xml.Serialization.XmlIgnore] Left__to__Right = X,
        [System.Xml.Serialization.XmlIgnore] Left_right = X,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_axis_x = X,
        [System.Xml.Serialization.XmlIgnore] blk_repeat_columns_along_X = X,
        [System.Xml.Serialization.XmlIgnore] Rows = Y,
        [System.Xml.Serialization.XmlIgnore] rows = Y,
        [System.Xml.Serialization.XmlIgnore] Row = Y,
        [System.Xml.Serialization.XmlIgnore] ROW = Y,
        [System.Xml.Serialization.XmlIgnore] Y_axis = Y,
        [System.Xml.Serialization.XmlIgnore] point_y = Y,
        [System.Xml.Serialization.XmlIgnore] Top__to__Bottom = Y,
        [System.Xml.Serialization.XmlIgnore] Beneath_one_another = Y,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_axis_y = Y,
        [System.Xml.Serialization.XmlIgnore] blk_repeat_columns_along_Y = Y,
        [System.Xml.Serialization.XmlIgnore] Pages = Z,
        [System.Xml.Serialization.XmlIgnore] Page = Z,
        [System.Xml.Serialization.XmlIgnore] Tabs = Z,
        [System.Xml.Serialization.XmlIgnore] sheets = Z,
        [System.Xml.Serialization.XmlIgnore] Z_axis = Z,
        [System.Xml.Serialization.XmlIgnore] point_z = Z,
        [System.Xml.Serialization.XmlIgnore] Front__to__Back = Z,
        [System.Xml.Serialization.XmlIgnore] Before_after = Z,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_axis_z = Z,
        [System.Xml.Serialization.XmlIgnore] blk_repeat_columns_along_Z = Z,
        // the names that the synchronisation and the selection of columns give them: columns along a column (KOLOM) run along X,
        // along a row (RIJ) along Y; NONE is X; fields and neither are values of their own that the repository never holds;
        // the selection of rows (Utility.26.2) names the three axes NONE, ROW and COLUMN: X, Y, Z
        [System.Xml.Serialization.XmlIgnore] KOLOM = X,
        [System.Xml.Serialization.XmlIgnore] NONE = X,
        [System.Xml.Serialization.XmlIgnore] COLUMN = Z,
        [System.Xml.Serialization.XmlIgnore] RIJ = Y,
        [System.Xml.Serialization.XmlIgnore] Fields = 3,
        [System.Xml.Serialization.XmlIgnore] Neither = 4,
    }

    [System.Serializable]
    public enum iea_blocks_vBlk_repeat_columns_direction
    {
        I,
        D,
        // the names that other versions give the directions (one value each; the repository reads and writes I and D):
        // down, right, behind, out of the screen, forward and ascending coordinates increase; up, left, top and front decrease
        [System.Xml.Serialization.XmlIgnore] Down = I,
        [System.Xml.Serialization.XmlIgnore] Positive = I,
        [System.Xml.Serialization.XmlIgnore] Out_of_screen = I,
        [System.Xml.Serialization.XmlIgnore] forward = I,
        [System.Xml.Serialization.XmlIgnore] Left_to_right = I,
        [System.Xml.Serialization.XmlIgnore] left_to_right = I,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_direction_forward = I,
        [System.Xml.Serialization.XmlIgnore] Up = D,
        [System.Xml.Serialization.XmlIgnore] LeftToRight = I,
        [System.Xml.Serialization.XmlIgnore] LATER = I,
    }

    [System.Serializable]
    public enum iea_blocks_vBlk_repeat_rows_along
    {
        X,
        Y,
        Z,
        // the names that other versions of the add-in give the axes (one value each; the repository reads and writes X, Y, Z):
        // columns and width run along X, rows and height along Y, pages, sheets and depth along Z
        [System.Xml.Serialization.XmlIgnore] Columns = X,
        [System.Xml.Serialization.XmlIgnore] columns = X,
        [System.Xml.Serialization.XmlIgnore] Column = X,
        [System.Xml.Serialization.XmlIgnore] X_axis = X,
        [System.Xml.Serialization.XmlIgnore] point_x = X,
        [System.Xml.Serialization.XmlIgnore] Left__to__Right = X,
        [System.Xml.Serialization.XmlIgnore] Left_right = X,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_axis_x = X,
        [System.Xml.Serialization.XmlIgnore] RowsXAxis = X,
        [System.Xml.Serialization.XmlIgnore] Width = X,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_along_Hor = X,
        [System.Xml.Serialization.XmlIgnore] blk_repeat_rows_along_X = X,
        [System.Xml.Serialization.XmlIgnore] Rows = Y,
        [System.Xml.Serialization.XmlIgnore] rows = Y,
        [System.Xml.Serialization.XmlIgnore] Row = Y,
        [System.Xml.Serialization.XmlIgnore] ROW = Y,
        [System.Xml.Serialization.XmlIgnore] Y_axis = Y,
        [System.Xml.Serialization.XmlIgnore] point_y = Y,
        [System.Xml.Serialization.XmlIgnore] Top__to__Bottom = Y,
        [System.Xml.Serialization.XmlIgnore] Beneath_one_another = Y,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_axis_y = Y,
        [System.Xml.Serialization.XmlIgnore] RowsYAxis = Y,
        [System.Xml.Serialization.XmlIgnore] Height = Y,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_along_Vert = Y,
        [System.Xml.Serialization.XmlIgnore] blk_repeat_rows_along_Y = Y,
        [System.Xml.Serialization.XmlIgnore] Pages = Z,
        [System.Xml.Serialization.XmlIgnore] Page = Z,
        [System.Xml.Serialization.XmlIgnore] Tabs = Z,
        [System.Xml.Serialization.XmlIgnore] sheets = Z,
        [System.Xml.Serialization.XmlIgnore] Z_axis = Z,
        [System.Xml.Serialization.XmlIgnore] point_z = Z,
        [System.Xml.Serialization.XmlIgnore] Front__to__Back = Z,
        [System.Xml.Serialization.XmlIgnore] Before_after = Z,
        [System.Xml.Serialization.XmlIgnore] Dimension_array_axis_z = Z,
        [System.Xml.Serialization.XmlIgnore] RowsZAxis = Z,
        [System.Xml.Serialization.XmlIgnore] Depth = Z,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_along_Dpth = Z,
        [System.Xml.Serialization.XmlIgnore] blk_repeat_rows_along_Z = Z,
        // the names that the synchronisation (SyncToDatabaseForm) and the growth of blocks give them: rows along a row (RIJ) run
        // along X, along a field (VELD) along Y, along sheets or parts along Z; NONE is X, as the selection of rows reads it;
        // fields and neither are what other versions repeat instead of records, values of their own that the repository never holds;
        // the selection of rows (Utility.26.2) names the three axes NONE, ROW and COLUMN: X, Y, Z
        [System.Xml.Serialization.XmlIgnore] RIJ = X,
        [System.Xml.Serialization.XmlIgnore] NONE = X,
        [System.Xml.Serialization.XmlIgnore] COLUMN = Z,
        [System.Xml.Serialization.XmlIgnore] VELD = Y,
        [System.Xml.Serialization.XmlIgnore] WERKBLAD = Z,
        [System.Xml.Serialization.XmlIgnore] Parts = Z,
        [System.Xml.Serialization.XmlIgnore] Fields = 3,
        [System.Xml.Serialization.XmlIgnore] Neither = 4,
    }

    [System.Serializable]
    public enum iea_blocks_vBlk_repeat_rows_direction
    {
        I,
        D,
        // the names that other versions give the directions (one value each; the repository reads and writes I and D):
        // down, right, behind, out of the screen, forward and ascending coordinates increase; up, left, top and front decrease
        [System.Xml.Serialization.XmlIgnore] Down = I,
        [System.Xml.Serialization.XmlIgnore] PositiveDirection = I,
        [System.Xml.Serialization.XmlIgnore] Positive = I,
        [System.Xml.Serialization.XmlIgnore] Out_of_screen = I,
        [System.Xml.Serialization.XmlIgnore] forward = I,
        [System.Xml.Serialization.XmlIgnore] RowsAscendingCoordinates = I,
        [System.Xml.Serialization.XmlIgnore] Left_to_right = I,
        [System.Xml.Serialization.XmlIgnore] MinusPlus = I,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_direction_Right = I,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_direction_Bottom = I,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_direction_Behind = I,
        [System.Xml.Serialization.XmlIgnore] Behind = I,
        [System.Xml.Serialization.XmlIgnore] Up = D,
        [System.Xml.Serialization.XmlIgnore] PlusMinus = D,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_direction_Left = D,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_direction_Top = D,
        [System.Xml.Serialization.XmlIgnore] iea_blocks_vBlk_repeat_rows_direction_Front = D,
        [System.Xml.Serialization.XmlIgnore] LeftToRight = I,
        [System.Xml.Serialization.XmlIgnore] VERDER = I,
    }

    [System.Serializable]
    public enum iea_blocks_vBlk_anchor_to_corner
    {
        LU,
        RU,
        LB,
        RB,
        LF,
        RF,
        // the names that other versions give the corners of a block (top or bottom, left or right, behind or in front, or their
        // corner numbers): the corners behind are the schema's left and right, upper and bottom corners; the corners in front,
        // which the schema does not name, are values of their own that the repository never holds
        [System.Xml.Serialization.XmlIgnore] T_L_Behind = LU,
        [System.Xml.Serialization.XmlIgnore] TOP_LEFT_BACK = LU,
        [System.Xml.Serialization.XmlIgnore] TopLeftBack = LU,
        [System.Xml.Serialization.XmlIgnore] BackTopLeft = LU,
        [System.Xml.Serialization.XmlIgnore] TopLeft = LU,
        [System.Xml.Serialization.XmlIgnore] b0123 = LU,
        [System.Xml.Serialization.XmlIgnore] T_R_Behind = RU,
        [System.Xml.Serialization.XmlIgnore] TOP_RIGHT_BACK = RU,
        [System.Xml.Serialization.XmlIgnore] TopRightBack = RU,
        [System.Xml.Serialization.XmlIgnore] BackTopRight = RU,
        [System.Xml.Serialization.XmlIgnore] b3210 = RU,
        [System.Xml.Serialization.XmlIgnore] B_L_Behind = LB,
        [System.Xml.Serialization.XmlIgnore] BOTTOM_LEFT_BACK = LB,
        [System.Xml.Serialization.XmlIgnore] BottomLeftBack = LB,
        [System.Xml.Serialization.XmlIgnore] BackBottomLeft = LB,
        [System.Xml.Serialization.XmlIgnore] b7654 = LB,
        [System.Xml.Serialization.XmlIgnore] B_R_Behind = RB,
        [System.Xml.Serialization.XmlIgnore] BOTTOM_RIGHT_BACK = RB,
        [System.Xml.Serialization.XmlIgnore] BottomRightBack = RB,
        [System.Xml.Serialization.XmlIgnore] BackBottomRight = RB,
        [System.Xml.Serialization.XmlIgnore] b6754 = RB,
        [System.Xml.Serialization.XmlIgnore] T_L_Front = 6,
        [System.Xml.Serialization.XmlIgnore] TOP_LEFT_FRONT = 6,
        [System.Xml.Serialization.XmlIgnore] TopLeftFront = 6,
        [System.Xml.Serialization.XmlIgnore] FrontTopLeft = 6,
        [System.Xml.Serialization.XmlIgnore] f0123 = 6,
        [System.Xml.Serialization.XmlIgnore] T_R_Front = 7,
        [System.Xml.Serialization.XmlIgnore] TOP_RIGHT_FRONT = 7,
        [System.Xml.Serialization.XmlIgnore] TopRightFront = 7,
        [System.Xml.Serialization.XmlIgnore] FrontTopRight = 7,
        [System.Xml.Serialization.XmlIgnore] f3210 = 7,
        [System.Xml.Serialization.XmlIgnore] B_L_Front = 8,
        [System.Xml.Serialization.XmlIgnore] BOTTOM_LEFT_FRONT = 8,
        [System.Xml.Serialization.XmlIgnore] BottomLeftFront = 8,
        [System.Xml.Serialization.XmlIgnore] FrontBottomLeft = 8,
        [System.Xml.Serialization.XmlIgnore] f4567 = 8,
        [System.Xml.Serialization.XmlIgnore] B_R_Front = 9,
        [System.Xml.Serialization.XmlIgnore] BOTTOM_RIGHT_FRONT = 9,
        [System.Xml.Serialization.XmlIgnore] BottomRightFront = 9,
        [System.Xml.Serialization.XmlIgnore] FrontBottomRight = 9,
        [System.Xml.Serialization.XmlIgnore] f7654 = 9,
    }
}
