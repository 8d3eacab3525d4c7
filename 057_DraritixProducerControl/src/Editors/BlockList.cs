/*
 * A WinForms control that shows block records in a grid bound through a BindingSource. A static
 * constructor builds one shared set of column definitions (field name, caption, width), and each
 * constructed instance passes that set to the grid's SetAllowedKeys. Callers then supply the data
 * through SetDataSource, which stores it and rebinds the grid. Exceptions during construction and
 * binding go to a shared handler instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Control.Editors
{
	public class BlockList : EditorBase
	{
		#region Private Fields
		/// <summary>
		/// Static, so all instances share one collection, filled once by the static constructor
		/// before any instance uses it.
		/// </summary>
		private static ColumnDefinitionCollection _columnDefinitions;
		private iea_database_v _settings;
		private List<iea_blocks_v> _blocks;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
		private System.Windows.Forms.BindingSource bsBlocks;
		#endregion

		#region Constructor
		/// <summary>
		/// Only these fourteen fields get definitions; the grid layout declares many more columns.
		/// </summary>
		static BlockList()
		{
			_columnDefinitions = new ColumnDefinitionCollection();
			AddColumnDefinition("n_rows", "Rows", 100);
			AddColumnDefinition("free_space", "Free Space", 100);
			AddColumnDefinition("entry_type", "Entry Type", 100);
			AddColumnDefinition("row_type", "Row Type", 100);
			AddColumnDefinition("file_number", "File Number", 100);
			AddColumnDefinition("access_method", "Access Method", 100);
			AddColumnDefinition("index_name", "Index Name", 100);
			AddColumnDefinition("block_size", "Block Size", 100);
			AddColumnDefinition("block_no", "Block No.", 100);
			AddColumnDefinition("file_type", "File Type", 100);
			AddColumnDefinition("levels", "Levels", 100);
			AddColumnDefinition("compression_key_suffix_cnt", "Compression Key Suffix Count", 100);
			AddColumnDefinition("volume_name", "Volume Name", 100);
			AddColumnDefinition("setup_cost", "Setup Cost", 100);
		}

		public BlockList()
		{
			try
			{
				InitializeComponent();

				// Must run after InitializeComponent, because ultraGrid is created there.
				this.ultraGrid.SetAllowedKeys(_columnDefinitions);
			}
			catch (Exception ex)
			{
				Utility.Current.HandleUnexpectedException(ex);
			}
		}

		/// <summary>
		/// Replaces any earlier data on each call and rebinds at once. Unlike the other handlers
		/// here, this one passes false as a second argument.
		/// </summary>
		public void SetDataSource(iea_database_v settings, List<iea_blocks_v> blocks)
		{
			try
			{
				this._settings = settings;
				this._blocks = blocks;
				PopulateList();
			}
			catch (Exception ex)
			{
				Utility.Current.HandleUnexpectedException(ex, false);
			}
		}
		#endregion

		#region Private Utilities
		private static void AddColumnDefinition(string name, string caption, int width)
		{
			// Only name, caption and width vary between definitions; every other option is null,
			// false or ColumnOptions.None.
			_columnDefinitions.Add((EntityField)null, name, caption, null, width, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
		}

		private void PopulateList()
		{
			try
			{
				// Replaces the design-time DataSource (the iea_blocks_v type) with the live list,
				// so the grid shows its rows.
				bsBlocks.DataSource = this._blocks;
			}
			catch (Exception ex)
			{
				Utility.Current.HandleUnexpectedException(ex);
			}
		}
		#endregion

		#region Dispose / Init

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Components are released only on an explicit Dispose, not from finalization.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinGrid.UltraGridBand band2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_table_alias = new Infragistics.Win.UltraWinGrid.UltraGridColumn("table_alias");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_number = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_number");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_n_rows = new Infragistics.Win.UltraWinGrid.UltraGridColumn("n_rows");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_entry_type = new Infragistics.Win.UltraWinGrid.UltraGridColumn("entry_type");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_row_type = new Infragistics.Win.UltraWinGrid.UltraGridColumn("row_type");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_access_method = new Infragistics.Win.UltraWinGrid.UltraGridColumn("access_method");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_index_name = new Infragistics.Win.UltraWinGrid.UltraGridColumn("index_name");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_file_number = new Infragistics.Win.UltraWinGrid.UltraGridColumn("file_number");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_record_size_bytes = new Infragistics.Win.UltraWinGrid.UltraGridColumn("record_size_bytes");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_rows_per_block = new Infragistics.Win.UltraWinGrid.UltraGridColumn("rows_per_block");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column__total_row_size_ = new Infragistics.Win.UltraWinGrid.UltraGridColumn("(Total row size)");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_first_inserted_row = new Infragistics.Win.UltraWinGrid.UltraGridColumn("first_inserted_row");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_keys_are_unique = new Infragistics.Win.UltraWinGrid.UltraGridColumn("keys_are_unique");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_file_type = new Infragistics.Win.UltraWinGrid.UltraGridColumn("file_type");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_size = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_size");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_keep_density_pct = new Infragistics.Win.UltraWinGrid.UltraGridColumn("keep_density_pct");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_no = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_no");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column__free_block_slots_ = new Infragistics.Win.UltraWinGrid.UltraGridColumn("(Free block slots)");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_free_space = new Infragistics.Win.UltraWinGrid.UltraGridColumn("free_space");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_free_block_slots = new Infragistics.Win.UltraWinGrid.UltraGridColumn("free_block_slots");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_usage_pct1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("usage_pct1");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_usage_pct10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("usage_pct10");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_levels = new Infragistics.Win.UltraWinGrid.UltraGridColumn("levels");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_unused_space = new Infragistics.Win.UltraWinGrid.UltraGridColumn("unused_space");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column__bytes_free_bulk_insert_ = new Infragistics.Win.UltraWinGrid.UltraGridColumn("(_bytes_free_bulk_insert)");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_blocks_on_freelist = new Infragistics.Win.UltraWinGrid.UltraGridColumn("blocks_on_freelist");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_n_rows_of_overflow = new Infragistics.Win.UltraWinGrid.UltraGridColumn("n_rows_of_overflow");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_bytes_free_for_updates = new Infragistics.Win.UltraWinGrid.UltraGridColumn("bytes_free_for_updates");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_bytes_free_for_inserts = new Infragistics.Win.UltraWinGrid.UltraGridColumn("bytes_free_for_inserts");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_compression_key_suffix_cnt = new Infragistics.Win.UltraWinGrid.UltraGridColumn("compression_key_suffix_cnt");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_license_id = new Infragistics.Win.UltraWinGrid.UltraGridColumn("license_id");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_volume_name = new Infragistics.Win.UltraWinGrid.UltraGridColumn("volume_name");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_overflow_avg_row_size = new Infragistics.Win.UltraWinGrid.UltraGridColumn("overflow_avg_row_size");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_curr_load_factor = new Infragistics.Win.UltraWinGrid.UltraGridColumn("curr_load_factor");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_expected_load_factor = new Infragistics.Win.UltraWinGrid.UltraGridColumn("expected_load_factor");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_max_bytes_per_record = new Infragistics.Win.UltraWinGrid.UltraGridColumn("max_bytes_per_record");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_dispatches = new Infragistics.Win.UltraWinGrid.UltraGridColumn("dispatches");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_version = new Infragistics.Win.UltraWinGrid.UltraGridColumn("version");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_directory_block = new Infragistics.Win.UltraWinGrid.UltraGridColumn("directory_block");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column__key_compression_ratio_ = new Infragistics.Win.UltraWinGrid.UltraGridColumn("(_key_compression_ratio_)");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_sparse_block_count = new Infragistics.Win.UltraWinGrid.UltraGridColumn("sparse_block_count");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_space_fragmentation = new Infragistics.Win.UltraWinGrid.UltraGridColumn("space_fragmentation");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_key_compression_ratio = new Infragistics.Win.UltraWinGrid.UltraGridColumn("key_compression_ratio");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_pctcached = new Infragistics.Win.UltraWinGrid.UltraGridColumn("pctcached");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_header_misses = new Infragistics.Win.UltraWinGrid.UltraGridColumn("header_misses");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_cache_header_hits = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_cache_header_hits");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_cache_header_misses = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_cache_header_misses");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_header_hits = new Infragistics.Win.UltraWinGrid.UltraGridColumn("header_hits");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_reads = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_reads");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_cache_misses = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_cache_misses");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_block_cache_hits = new Infragistics.Win.UltraWinGrid.UltraGridColumn("block_cache_hits");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_payload = new Infragistics.Win.UltraWinGrid.UltraGridColumn("payload");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_coalesce_comp = new Infragistics.Win.UltraWinGrid.UltraGridColumn("coalesce_comp");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_usage_pct = new Infragistics.Win.UltraWinGrid.UltraGridColumn("usage_pct");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_last_tablechain_pageno = new Infragistics.Win.UltraWinGrid.UltraGridColumn("last_tablechain_pageno");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_lowtide_space = new Infragistics.Win.UltraWinGrid.UltraGridColumn("lowtide_space");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_hightide_space = new Infragistics.Win.UltraWinGrid.UltraGridColumn("hightide_space");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_min_bytes_per_record = new Infragistics.Win.UltraWinGrid.UltraGridColumn("min_bytes_per_record");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_modify_time = new Infragistics.Win.UltraWinGrid.UltraGridColumn("modify_time");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_setup_cost = new Infragistics.Win.UltraWinGrid.UltraGridColumn("setup_cost");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_per_row_cost = new Infragistics.Win.UltraWinGrid.UltraGridColumn("per_row_cost");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_per_block_cost = new Infragistics.Win.UltraWinGrid.UltraGridColumn("per_block_cost");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_max_block_size = new Infragistics.Win.UltraWinGrid.UltraGridColumn("max_block_size");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_63 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_63");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_64 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_64");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_65 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_65");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_66 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_66");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_67 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_67");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_68 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_68");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_69 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_69");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_70 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_70");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_71 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_71");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_72 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_72");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_73 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_73");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_74 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_74");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_75 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_75");
			Infragistics.Win.UltraWinGrid.UltraGridColumn column_76 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("column_76");
			this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.bsBlocks = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.bsBlocks)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGrid
			// 
			this.ultraGrid.DataSource = this.bsBlocks;
			column_table_alias.Header.VisiblePosition = 0;
			column_block_number.Header.VisiblePosition = 1;
			column_n_rows.Header.VisiblePosition = 2;
			column_entry_type.Header.VisiblePosition = 3;
			column_row_type.Header.VisiblePosition = 4;
			column_access_method.Header.VisiblePosition = 5;
			column_index_name.Header.VisiblePosition = 6;
			column_file_number.Header.VisiblePosition = 7;
			column_record_size_bytes.Header.VisiblePosition = 8;
			column_rows_per_block.Header.VisiblePosition = 9;
			column__total_row_size_.Header.VisiblePosition = 10;
			column_first_inserted_row.Header.VisiblePosition = 11;
			column_keys_are_unique.Header.VisiblePosition = 12;
			column_file_type.Header.VisiblePosition = 13;
			column_block_size.Header.VisiblePosition = 14;
			column_keep_density_pct.Header.VisiblePosition = 15;
			column_block_no.Header.VisiblePosition = 16;
			column__free_block_slots_.Header.VisiblePosition = 17;
			column_free_space.Header.VisiblePosition = 18;
			column_free_block_slots.Header.VisiblePosition = 19;
			column_usage_pct1.Header.VisiblePosition = 20;
			column_usage_pct10.Header.VisiblePosition = 21;
			column_levels.Header.VisiblePosition = 22;
			column_unused_space.Header.VisiblePosition = 23;
			column__bytes_free_bulk_insert_.Header.VisiblePosition = 24;
			column_blocks_on_freelist.Header.VisiblePosition = 25;
			column_n_rows_of_overflow.Header.VisiblePosition = 26;
			column_bytes_free_for_updates.Header.VisiblePosition = 27;
			column_bytes_free_for_inserts.Header.VisiblePosition = 28;
			column_compression_key_suffix_cnt.Header.VisiblePosition = 29;
			column_license_id.Header.VisiblePosition = 30;
			column_volume_name.Header.VisiblePosition = 31;
			column_overflow_avg_row_size.Header.VisiblePosition = 32;
			column_curr_load_factor.Header.VisiblePosition = 33;
			column_expected_load_factor.Header.VisiblePosition = 34;
			column_max_bytes_per_record.Header.VisiblePosition = 35;
			column_dispatches.Header.VisiblePosition = 36;
			column_version.Header.VisiblePosition = 37;
			column_directory_block.Header.VisiblePosition = 38;
			column__key_compression_ratio_.Header.VisiblePosition = 39;
			column_sparse_block_count.Header.VisiblePosition = 40;
			column_space_fragmentation.Header.VisiblePosition = 41;
			column_key_compression_ratio.Header.VisiblePosition = 42;
			column_pctcached.Header.VisiblePosition = 43;
			column_header_misses.Header.VisiblePosition = 44;
			column_block_cache_header_hits.Header.VisiblePosition = 45;
			column_block_cache_header_misses.Header.VisiblePosition = 46;
			column_header_hits.Header.VisiblePosition = 47;
			column_block_reads.Header.VisiblePosition = 48;
			column_block_cache_misses.Header.VisiblePosition = 49;
			column_block_cache_hits.Header.VisiblePosition = 50;
			column_payload.Header.VisiblePosition = 51;
			column_coalesce_comp.Header.VisiblePosition = 52;
			column_usage_pct.Header.VisiblePosition = 53;
			column_last_tablechain_pageno.Header.VisiblePosition = 54;
			column_lowtide_space.Header.VisiblePosition = 55;
			column_hightide_space.Header.VisiblePosition = 56;
			column_min_bytes_per_record.Header.VisiblePosition = 57;
			column_modify_time.Header.VisiblePosition = 58;
			column_setup_cost.Header.VisiblePosition = 59;
			column_per_row_cost.Header.VisiblePosition = 60;
			column_per_block_cost.Header.VisiblePosition = 61;
			column_max_block_size.Header.VisiblePosition = 62;
			column_63.Header.VisiblePosition = 63;
			column_64.Header.VisiblePosition = 64;
			column_65.Header.VisiblePosition = 65;
			column_66.Header.VisiblePosition = 66;
			column_67.Header.VisiblePosition = 67;
			column_68.Header.VisiblePosition = 68;
			column_69.Header.VisiblePosition = 69;
			column_70.Header.VisiblePosition = 70;
			column_71.Header.VisiblePosition = 71;
			column_72.Header.VisiblePosition = 72;
			column_73.Header.VisiblePosition = 73;
			column_74.Header.VisiblePosition = 74;
			column_75.Header.VisiblePosition = 75;
			column_76.Header.VisiblePosition = 76;
			band2.Columns.AddRange(new object[] {
            column_table_alias,
            column_block_number,
            column_n_rows,
            column_entry_type,
            column_row_type,
            column_access_method,
            column_index_name,
            column_file_number,
            column_record_size_bytes,
            column_rows_per_block,
            column__total_row_size_,
            column_first_inserted_row,
            column_keys_are_unique,
            column_file_type,
            column_block_size,
            column_keep_density_pct,
            column_block_no,
            column__free_block_slots_,
            column_free_space,
            column_free_block_slots,
            column_usage_pct1,
            column_usage_pct10,
            column_levels,
            column_unused_space,
            column__bytes_free_bulk_insert_,
            column_blocks_on_freelist,
            column_n_rows_of_overflow,
            column_bytes_free_for_updates,
            column_bytes_free_for_inserts,
            column_compression_key_suffix_cnt,
            column_license_id,
            column_volume_name,
            column_overflow_avg_row_size,
            column_curr_load_factor,
            column_expected_load_factor,
            column_max_bytes_per_record,
            column_dispatches,
            column_version,
            column_directory_block,
            column__key_compression_ratio_,
            column_sparse_block_count,
            column_space_fragmentation,
            column_key_compression_ratio,
            column_pctcached,
            column_header_misses,
            column_block_cache_header_hits,
            column_block_cache_header_misses,
            column_header_hits,
            column_block_reads,
            column_block_cache_misses,
            column_block_cache_hits,
            column_payload,
            column_coalesce_comp,
            column_usage_pct,
            column_last_tablechain_pageno,
            column_lowtide_space,
            column_hightide_space,
            column_min_bytes_per_record,
            column_modify_time,
            column_setup_cost,
            column_per_row_cost,
            column_per_block_cost,
            column_max_block_size,
            column_63,
            column_64,
            column_65,
            column_66,
            column_67,
            column_68,
            column_69,
            column_70,
            column_71,
            column_72,
            column_73,
            column_74,
            column_75,
            column_76});
            this.ultraGrid.DisplayLayout.BandsSerializer.Add(band2);
            this.ultraGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(432, 424);
            this.ultraGrid.TabIndex = 0;
            this.ultraGrid.Text = "ultraGrid";
            // 
            // bsBlocks
            // 
            this.bsBlocks.DataSource = typeof(iea_blocks_v);
            // 
            // BlockList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGrid);
            this.Name = "BlockList";
            this.Size = new System.Drawing.Size(432, 424);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsBlocks)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
