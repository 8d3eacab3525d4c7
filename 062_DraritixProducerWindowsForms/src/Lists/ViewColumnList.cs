/*
 * Sets up a grid list of view-column records by binding ListBase to the FenladexViewColumnsV
 * collection, entity, factory, fields and relations types. A static constructor builds one
 * ColumnDefinitionCollection of 31 columns. Each column takes its options and its filter, group-by
 * and summary switches from integers read from EmbeddedDataReader, and its width, mandatory and
 * read-only values from two small reset helpers. Every instance passes that same collection, plus
 * a string from EmbeddedStringReader, to the base constructor. The remaining overrides supply the
 * default sort, help topic, icon, title, and the summary and add/edit forms, and
 * InitializeDocument runs a privilege query inside an exception handler.
 */
using System;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.DataFilters;
using Draritix.Producer.Windows.Forms.Generic;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Producer.Windows.Forms.ResumeData;
using Draritix.Producer.Windows.Forms.Utilities;
using Draritix.Windows.Forms.Controls;
using Draritix.Windows.Forms.Docking;

namespace Draritix.Producer.Windows.Forms.Lists
{
   /// <summary>
   /// The five type arguments are the FenladexViewColumnsV collection, entity, factory, fields and
   /// relations types. The column fields in the static constructor and the sort field in
   /// DefaultFilterObject all come from that same FenladexViewColumnsVFields type.
   /// </summary>
   public class ViewColumnList : ListBase<Draritix.Producer.Data.FenladexViewColumnsVCollection, Draritix.Producer.Data.FenladexViewColumnsVEntity, Draritix.Producer.Data.FenladexViewColumnsVFactory, Draritix.Producer.Data.FenladexViewColumnsVFields, Draritix.Producer.Data.FenladexViewColumnsVRelations>
   {
      /// <summary>
      /// This field is static, so the static constructor fills it once per application domain. The
      /// same reference is then handed to the base constructor of every ViewColumnList instance, so
      /// instances do not each build their own definitions.
      /// </summary>
      private static ColumnDefinitionCollection columnDefinitions;

      /// <summary>
      /// The C# runtime runs this once, before the first instance is created or any static member
      /// is used. That guarantees columnDefinitions is filled before the instance constructor
      /// passes it to ListBase. If any read or Add here throws, type initialization fails with a
      /// TypeInitializationException, and the class stays unusable for the rest of the process.
      /// </summary>
      static ViewColumnList()
      {
        columnDefinitions = new ColumnDefinitionCollection();

        // Each Add names one field from FenladexViewColumnsVFields.Current and passes every other
        // argument by name. In all 31 calls the key, name, display control, format, data source,
        // pick-list and image arguments are null. The options value is an integer read cast
        // straight to the ColumnOptions enum. showFilter, showGroupBy and showSummary are true for
        // any nonzero read and false only for zero. Width, mandatory and readOnly come from
        // separate calls to EmptyWidth and EmptyFlag, two EmptyFlag calls per column.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.apn_viw_code, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(30936), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(30940) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(30944) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(30948) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        // For each column, the four reads use consecutive arguments spaced 4 apart, in the order
        // options, showFilter, showGroupBy, showSummary. apn_viw_code above uses 30936, 30940,
        // 30944 and 30948, and this column starts at 30952, so every column advances the sequence
        // by 16.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_name, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(30952), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(30956) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(30960) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(30964) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        // The calls differ only in the field and the four read arguments. Any other setting
        // changed for one column, such as a format or pick-list source, has to be given as that
        // call's named argument, since every call lists all parameters.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_type, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(30968), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(30972) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(30976) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(30980) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_length, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(30984), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(30988) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(30992) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(30996) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_length_type, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31000), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31004) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31008) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31012) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_precision, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31016), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31020) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31024) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31028) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_scale, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31032), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31036) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31040) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31044) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_singular, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31048), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31052) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31056) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31060) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_singular_prefix, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31064), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31068) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31072) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31076) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_plural, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31080), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31084) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31088) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31092) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_plural_prefix, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31096), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31100) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31104) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31108) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_heading, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31112), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31116) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31120) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31124) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        // This column shows vcn_display_order. DefaultFilterObject sorts on vcn_display_order_ult
        // instead, a different member of the same Fields type, so the default row order is not
        // taken from this displayed column.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_order, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31128), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31132) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31136) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31140) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_length_avg, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31144), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31148) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31152) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31156) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_length_sd, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31160), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31164) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31168) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31172) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_definition, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31176), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31180) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31184) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31188) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_example, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31192), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31196) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31200) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31204) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_conversion, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31208), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31212) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31216) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31220) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        // From here through vcn_influences_insert_flag the fields are the flag columns. They
        // follow the same pattern, and their switches depend only on their own four reads, e.g.
        // 31224 to 31236 for this one.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_create_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31224), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31228) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31232) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31236) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_nullable_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31240), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31244) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31248) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31252) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_filter_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31256), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31260) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31264) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31268) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_results_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31272), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31276) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31280) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31284) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_lov_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31288), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31292) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31296) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31300) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_record_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31304), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31308) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31312) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31316) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_autocompleted_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31320), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31324) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31328) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31332) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_confidential_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31336), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31340) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31344) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31348) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_derived_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31352), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31356) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31360) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31364) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_user_changeable_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31368), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31372) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31376) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31380) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_influences_insert_flag, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31384), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31388) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31392) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31396) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        // vcn_select_clause follows the same settings pattern, with reads at 31400, 31404, 31408
        // and 31412.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_select_clause, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31400), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31404) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31408) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31412) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
        // This is the last column, with reads at 31416 to 31428. The count checks out as (31416 −
        // 30936) / 16 + 1 = 31 columns. The other integer reads in the class use 30920, 30924,
        // 30928 and 30932, just below the first column's 30936.
        columnDefinitions.Add(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_documentation, key: null, name: null, displayControl: null, width: EmptyWidth(), options: (ColumnOptions)Lookups.EmbeddedDataReader.ReadInt32(31416), format: null, mandatory: EmptyFlag(), showFilter: Lookups.EmbeddedDataReader.ReadInt32(31420) != 0, showGroupBy: Lookups.EmbeddedDataReader.ReadInt32(31424) != 0, showSummary: Lookups.EmbeddedDataReader.ReadInt32(31428) != 0, customDataFilter: null, groupedValueSortSeperator: null, customDataType: null, getDataSource: null, pickListFactory: null, pickListDisplayMember: null, pickListValueMember: null, pickListDisplayField: null, pickListValueField: null, getPickListFilterObject: null, imageEntityField: null, emptyImage: null, readOnly: EmptyFlag());
        
      }

      /// <summary>
      /// This starts from default(int?), which is null, lets NullableIntReset.ResetNullableInt act
      /// on it by reference, and returns whatever that call leaves in the local. Each call works on
      /// its own new local, and int? is a value type, so each column receives its own copy rather
      /// than a shared value.
      /// </summary>
      private static int? EmptyWidth()
      {
         int? value = default(int?);
         // The value is passed by ref so the helper can replace the local itself. The return on
         // the next line reads the local after that call, not the original null.
         Lookups.NullableIntReset.ResetNullableInt(ref value);
         return value;
      }

      /// <summary>
      /// This works the same way as EmptyWidth but for bool?, starting from null and going through
      /// BoolNullableResetter.ResetValue. Each Add calls it twice, once for mandatory and once for
      /// readOnly, so each of those 62 values comes from a separate call.
      /// </summary>
      private static bool? EmptyFlag()
      {
         bool? value = default(bool?);
         // As in EmptyWidth, the by-ref call is the only step that can change the value. Whatever
         // the helper assigns is what every column's mandatory and read-only setting becomes.
         Lookups.BoolNullableResetter.ResetValue(ref value);
         return value;
      }

      /// <summary>
      /// By the time this runs, the static constructor has finished, so the base class always
      /// receives a filled collection. The second argument is a string read from
      /// EmbeddedStringReader at 46596, and it is the same for every instance.
      /// </summary>
      public ViewColumnList()
         : base(columnDefinitions, Lookups.EmbeddedStringReader.ReadString(46596))
      {
      }

      /// <summary>
      /// A new FilterObject is built on each get. A caller that adds conditions or sorts to the
      /// returned object therefore leaves the default seen by later callers unchanged.
      /// </summary>
      public override FilterObject DefaultFilterObject
      {
         get
         {

            // Only one sort and no filter conditions are added, so the default limits nothing and
            // only sets the row order.
            FilterObject result = new FilterObject();
            // The sort direction is an integer read at 30920, cast to the SortDirection enum. Any
            // integer passes the cast, so the read value has to match a defined SortDirection
            // member for a meaningful direction.
            result.AddSort(Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_order_ult, (SortDirection)Lookups.EmbeddedDataReader.ReadInt32(30920));
            return result;
         }
      }

      /// <summary>
      /// The topic string is read from EmbeddedStringReader at 46533 on every access rather than
      /// stored in a field.
      /// </summary>
      public override System.String HelpTopic
      {
         get { return Lookups.EmbeddedStringReader.ReadString(46533); }
      }

      /// <summary>
      /// A new ViewColumnSummaryForm is built on each call and not kept by this class, so whoever
      /// calls this in ListBase owns the form and its lifetime.
      /// </summary>
      protected override ISummaryBaseForm CreateSummaryForm()
      {
         return new ViewColumnSummaryForm();
      }

      /// <summary>
      /// A new ViewColumnEditForm is returned on each call, typed as IDetailsEditBaseForm. Like the
      /// summary form, it is not cached here, so each add or edit gets a separate form object.
      /// </summary>
      protected override IDetailsEditBaseForm CreateAddEditForm()
      {
         return new ViewColumnEditForm();
      }

      /// <summary>
      /// All the work sits inside a try block, so an exception from the reads or the privilege call
      /// goes to HandleUnexpectedException. Because the exception does not propagate, this method
      /// returns normally to its caller after the handler runs.
      /// </summary>
      protected override void InitializeDocument()
      {
         try
         {

            // The local starts as true when the integer read at 30924 is nonzero, and false when
            // it is zero.
            Boolean isUserPrivileged = Lookups.EmbeddedDataReader.ReadInt32(30924) != 0;
            
            // The privilege query is given the string read at 41040, and its result comes back
            // through the out parameter. C# requires an out parameter to be assigned before the
            // method returns normally, so after this call the local holds the method's value.
            UtilityBase.Current.IsUserPrivileged(Lookups.EmbeddedStringReader.ReadString(41040), out isUserPrivileged);
         }
         catch (Exception ex)
         {
            // The handler receives the exception, two booleans read at 30928 and 30932 (each true
            // when nonzero), a null, and Lookups.StringHolder.Value. What those arguments control
            // is decided inside HandleUnexpectedException.
            UtilityBase.Current.HandleUnexpectedException(ex, Lookups.EmbeddedDataReader.ReadInt32(30928) != 0, null, Lookups.EmbeddedDataReader.ReadInt32(30932) != 0, Lookups.StringHolder.Value);
         }
      }

      /// <summary>
      /// The small icon is the folder_frm_vcn_all entry from the strongly typed Resources class,
      /// fetched through that property on each get.
      /// </summary>
      public override Image IconSmall
      {
         get { return Resources.folder_frm_vcn_all; }
      }

      /// <summary>
      /// The title is read from DataContext.Current.Translations on every access. It therefore
      /// reflects whatever translations object the current data context holds at that moment, and
      /// is not fixed when the list is constructed.
      /// </summary>
      public override string BaseTitle
      {
         get { return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_view_columns; }
      }
   }
}
