/*
 * Presents one FenladexDatasetRowsV record as a typed object on top of the untyped field storage
 * held by EntityBase. The constructor passes four things to the base class: the factory from
 * DataContext.Current, the optional point in time, and the field-definition and value lists. Every
 * property is a pair of accessors that names one member of FenladexDatasetRowsVFields.Current and
 * hands off to the base GetField and SetField, so no value is converted, checked or kept in this
 * class. Clone is the one method declared here apart from the constructor and the property
 * accessors, and it only narrows the base copy to this type.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Declares no fields of its own, so every value an instance holds sits in EntityBase. The
    /// properties are views over that storage, and two properties give independent values only as
    /// far as their field members are distinct.
    /// </summary>
    public class FenladexDatasetRowsVEntity : EntityBase
    {
        /// <summary>
        /// The factory is read from DataContext.Current when each instance is built, so an entity
        /// keeps whichever factory was current at that moment. If DataContext.Current is null, the
        /// member access throws NullReferenceException before the base constructor runs. The
        /// pointInTime, fields and values arguments go to the base unchanged, and this class does
        /// nothing with them.
        /// </summary>
        public FenladexDatasetRowsVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : base(DataContext.Current.FenladexDatasetRowsVFactory, pointInTime, fields, values)
        { }

        /// <summary>
        /// This method hides the base Clone with a typed version, so callers get an
        /// FenladexDatasetRowsVEntity without casting. A call made through an EntityBase reference
        /// still reaches the base method and gets the base return type.
        /// </summary>
        public FenladexDatasetRowsVEntity Clone()
        {
            // The cast succeeds only when the base copy's runtime type is
            // FenladexDatasetRowsVEntity or a subclass of it; any other type throws
            // InvalidCastException. A null result from the base passes through the cast as null.
            return (FenladexDatasetRowsVEntity)base.Clone();
        }

        /// <summary>
        /// The four apn_dst properties come first because the declaration order is a plain ordinal
        /// sort of the names, and "apn" sorts before "drw", "dst" and "man". Keeping that order
        /// makes a missing or duplicated name easy to spot.
        /// </summary>
        public string  apn_dst_code
        {
            // Every accessor looks up its field through FenladexDatasetRowsVFields.Current on each
            // get and set, so the field set in effect at call time decides which definition is
            // used. The type argument here must match the declared property type, or the value
            // read back will not fit the property.
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.apn_dst_code); }
            // The setter passes the value through untouched, null included, because string is a
            // reference type. Any trimming, length limit or validation belongs to SetField or the
            // field definition, not to this property.
            set { SetField(FenladexDatasetRowsVFields.Current.apn_dst_code, value); }
        }
        
        /// <summary>
        /// Boolean? gives this flag three states: true, false and null. A caller that needs a plain
        /// bool has to choose what null means, for instance with GetValueOrDefault(), which turns
        /// null into false.
        /// </summary>
        public Boolean?  apn_dst_deployed_flag
        {
            get { return GetField<Boolean?>(FenladexDatasetRowsVFields.Current.apn_dst_deployed_flag); }
            // Assigning null here stores the third state rather than false. Code that later tests
            // the value with == true sees null and false alike as not true.
            set { SetField(FenladexDatasetRowsVFields.Current.apn_dst_deployed_flag, value); }
        }
        
        /// <summary>
        /// Held as decimal? instead of an integer type, so an integral value beyond long's range,
        /// such as 12345678901234567890, fits exactly. Callers who convert to long must check the
        /// range first.
        /// </summary>
        public decimal?  apn_dst_id
        {
            get { return GetField<decimal?>(FenladexDatasetRowsVFields.Current.apn_dst_id); }
            // The setter accepts any decimal, including fractional ones like 3.5m, since nothing
            // here restricts the value to whole numbers.
            set { SetField(FenladexDatasetRowsVFields.Current.apn_dst_id, value); }
        }
        
        /// <summary>
        /// Like every string property in this class, it returns null when GetField yields null. An
        /// empty string and null stay distinct as far as this accessor goes.
        /// </summary>
        public string  apn_dst_name
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.apn_dst_name); }
            set { SetField(FenladexDatasetRowsVFields.Current.apn_dst_name, value); }
        }
        
        /// <summary>
        /// The get and set of apn_dst_prefix name the same field member. Pointing them at different
        /// members would send writes to one column while reads come from another.
        /// </summary>
        public string  apn_dst_prefix
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.apn_dst_prefix); }
            set { SetField(FenladexDatasetRowsVFields.Current.apn_dst_prefix, value); }
        }
        
        /// <summary>
        /// The drw_column properties number 1 to 10 and are declared in ordinal name order: 1, 10,
        /// 2 through 9. drw_column10 therefore sits right after drw_column1, because "drw_column1"
        /// is a prefix of "drw_column10" and the shorter name sorts first.
        /// </summary>
        public string  drw_column1
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column1); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column1, value); }
        }
        
        public string  drw_column10
        {
            // drw_column10 is a separate field member, not an alias of drw_column1. A change to
            // one leaves the other's field reference untouched here.
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column10); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column10, value); }
        }
        
        /// <summary>
        /// drw_column2 follows drw_column10 because at the first differing character '2' (0x32) is
        /// greater than '1' (0x31), whatever comes after.
        /// </summary>
        public string  drw_column2
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column2); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column2, value); }
        }
        
        public string  drw_column3
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column3); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column3, value); }
        }
        
        /// <summary>
        /// All ten drw_column properties are typed string, so a numeric or date value must be
        /// formatted by the caller before it is assigned.
        /// </summary>
        public string  drw_column4
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column4); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column4, value); }
        }
        
        public string  drw_column5
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column5); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column5, value); }
        }
        
        public string  drw_column6
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column6); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column6, value); }
        }
        
        public string  drw_column7
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column7); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column7, value); }
        }
        
        public string  drw_column8
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column8); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column8, value); }
        }
        
        /// <summary>
        /// drw_column9 is the last of the numbered drw_column series in this order; drw_column_type
        /// follows it.
        /// </summary>
        public string  drw_column9
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column9); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column9, value); }
        }
        
        /// <summary>
        /// drw_column_type sorts after drw_column9 because '_' (0x5F) is greater than '9' (0x39) at
        /// the first differing character. A new member named drw_column11 would belong between
        /// drw_column10 and drw_column2.
        /// </summary>
        public string  drw_column_type
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_column_type); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_column_type, value); }
        }
        
        /// <summary>
        /// drw_created_by and drw_created_in are plain strings and neither is filled in
        /// automatically by anything in this class. A value appears only when the caller sets it or
        /// the base storage already holds one.
        /// </summary>
        public string  drw_created_by
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_created_by); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_created_by, value); }
        }
        
        public string  drw_created_in
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_created_in); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_created_in, value); }
        }
        
        /// <summary>
        /// Dates are DateTime?, so null means no value and stays distinct from DateTime.MinValue.
        /// The property does not convert time zones or change the Kind of the value it stores or
        /// returns.
        /// </summary>
        public DateTime?  drw_date_created
        {
            get { return GetField<DateTime?>(FenladexDatasetRowsVFields.Current.drw_date_created); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_date_created, value); }
        }
        
        /// <summary>
        /// drw_date_intrf_created and drw_date_intrf_last_updated are separate members from
        /// drw_date_created and drw_date_last_updated, and nothing here keeps them in step. Setting
        /// one date leaves the other three as they were.
        /// </summary>
        public DateTime?  drw_date_intrf_created
        {
            get { return GetField<DateTime?>(FenladexDatasetRowsVFields.Current.drw_date_intrf_created); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_date_intrf_created, value); }
        }
        
        public DateTime?  drw_date_intrf_last_updated
        {
            get { return GetField<DateTime?>(FenladexDatasetRowsVFields.Current.drw_date_intrf_last_updated); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_date_intrf_last_updated, value); }
        }
        
        /// <summary>
        /// Nothing in this class orders the two last_updated dates against the created dates. A
        /// value earlier than drw_date_created is accepted unchanged.
        /// </summary>
        public DateTime?  drw_date_last_updated
        {
            get { return GetField<DateTime?>(FenladexDatasetRowsVFields.Current.drw_date_last_updated); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_date_last_updated, value); }
        }
        
        /// <summary>
        /// Read and written like any other string property, with no length limit applied at this
        /// level.
        /// </summary>
        public string  drw_documentation
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_documentation); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_documentation, value); }
        }
        
        /// <summary>
        /// drw_id shares the decimal? type of the other identifier properties. Any range or
        /// whole-number rule comes from the field definition, not from this accessor.
        /// </summary>
        public decimal?  drw_id
        {
            get { return GetField<decimal?>(FenladexDatasetRowsVFields.Current.drw_id); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_id, value); }
        }
        
        /// <summary>
        /// The name drw_nk is kept as it stands and mapped one-for-one to the field member of the
        /// same name, as with every property here. Renaming the property alone would leave it
        /// reading the old member.
        /// </summary>
        public string  drw_nk
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_nk); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_nk, value); }
        }
        
        /// <summary>
        /// drw_orig_system_group and drw_orig_system_reference are two independent strings. Setting
        /// one leaves the other unchanged in this class.
        /// </summary>
        public string  drw_orig_system_group
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_orig_system_group); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_orig_system_group, value); }
        }
        
        public string  drw_orig_system_reference
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_orig_system_reference); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_orig_system_reference, value); }
        }
        
        /// <summary>
        /// The payload properties number 1 to 100, all typed string, and follow the same ordinal
        /// order as the drw_column series. After drw_payload_column1 come 10, then 100, then 11
        /// through 19.
        /// </summary>
        public string  drw_payload_column1
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column1); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column1, value); }
        }
        
        public string  drw_payload_column10
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column10); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column10, value); }
        }
        
        /// <summary>
        /// drw_payload_column100 comes between column10 and column11. "drw_payload_column10" is a
        /// prefix of it, so it sorts after that name. Against "drw_payload_column11", the character
        /// after "1" is '0' (0x30) versus '1' (0x31), so it sorts first.
        /// </summary>
        public string  drw_payload_column100
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column100); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column100, value); }
        }
        
        /// <summary>
        /// Columns 11 through 19 follow in plain numeric order because their names have the same
        /// length and differ only in the last digit.
        /// </summary>
        public string  drw_payload_column11
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column11); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column11, value); }
        }
        
        public string  drw_payload_column12
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column12); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column12, value); }
        }
        
        public string  drw_payload_column13
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column13); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column13, value); }
        }
        
        public string  drw_payload_column14
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column14); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column14, value); }
        }
        
        public string  drw_payload_column15
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column15); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column15, value); }
        }
        
        public string  drw_payload_column16
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column16); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column16, value); }
        }
        
        public string  drw_payload_column17
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column17); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column17, value); }
        }
        
        public string  drw_payload_column18
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column18); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column18, value); }
        }
        
        public string  drw_payload_column19
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column19); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column19, value); }
        }
        
        /// <summary>
        /// drw_payload_column2 follows column19 for the same reason drw_column2 follows
        /// drw_column10: at the first differing character '2' is greater than '1'.
        /// </summary>
        public string  drw_payload_column2
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column2); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column2, value); }
        }
        
        /// <summary>
        /// Each decade from 20 to 90 repeats the pattern: the single-digit column, then the ten
        /// two-digit columns that start with that digit. For 20 to 29, column2 comes first and then
        /// columns 20 through 29.
        /// </summary>
        public string  drw_payload_column20
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column20); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column20, value); }
        }
        
        public string  drw_payload_column21
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column21); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column21, value); }
        }
        
        public string  drw_payload_column22
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column22); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column22, value); }
        }
        
        public string  drw_payload_column23
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column23); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column23, value); }
        }
        
        public string  drw_payload_column24
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column24); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column24, value); }
        }
        
        public string  drw_payload_column25
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column25); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column25, value); }
        }
        
        public string  drw_payload_column26
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column26); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column26, value); }
        }
        
        public string  drw_payload_column27
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column27); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column27, value); }
        }
        
        public string  drw_payload_column28
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column28); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column28, value); }
        }
        
        public string  drw_payload_column29
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column29); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column29, value); }
        }
        
        /// <summary>
        /// drw_payload_column3 opens the third decade and is followed by columns 30 through 39. A
        /// payload column added past 100 would need a property here and a matching member in
        /// FenladexDatasetRowsVFields.
        /// </summary>
        public string  drw_payload_column3
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column3); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column3, value); }
        }
        
        public string  drw_payload_column30
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column30); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column30, value); }
        }
        
        public string  drw_payload_column31
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column31); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column31, value); }
        }
        
        public string  drw_payload_column32
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column32); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column32, value); }
        }
        
        public string  drw_payload_column33
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column33); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column33, value); }
        }
        
        public string  drw_payload_column34
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column34); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column34, value); }
        }
        
        public string  drw_payload_column35
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column35); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column35, value); }
        }
        
        public string  drw_payload_column36
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column36); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column36, value); }
        }
        
        public string  drw_payload_column37
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column37); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column37, value); }
        }
        
        public string  drw_payload_column38
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column38); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column38, value); }
        }
        
        public string  drw_payload_column39
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column39); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column39, value); }
        }
        
        /// <summary>
        /// Columns 4 and 40 through 49 follow. Being string, each accepts any text, and null is
        /// stored as null rather than as an empty string.
        /// </summary>
        public string  drw_payload_column4
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column4); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column4, value); }
        }
        
        public string  drw_payload_column40
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column40); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column40, value); }
        }
        
        public string  drw_payload_column41
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column41); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column41, value); }
        }
        
        public string  drw_payload_column42
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column42); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column42, value); }
        }
        
        public string  drw_payload_column43
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column43); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column43, value); }
        }
        
        public string  drw_payload_column44
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column44); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column44, value); }
        }
        
        public string  drw_payload_column45
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column45); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column45, value); }
        }
        
        public string  drw_payload_column46
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column46); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column46, value); }
        }
        
        public string  drw_payload_column47
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column47); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column47, value); }
        }
        
        public string  drw_payload_column48
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column48); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column48, value); }
        }
        
        public string  drw_payload_column49
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column49); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column49, value); }
        }
        
        /// <summary>
        /// Columns 5 and 50 through 59. The get and set of each name the same numbered member, and
        /// the number in the property name always matches the number in the field member name.
        /// </summary>
        public string  drw_payload_column5
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column5); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column5, value); }
        }
        
        public string  drw_payload_column50
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column50); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column50, value); }
        }
        
        public string  drw_payload_column51
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column51); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column51, value); }
        }
        
        public string  drw_payload_column52
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column52); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column52, value); }
        }
        
        public string  drw_payload_column53
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column53); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column53, value); }
        }
        
        public string  drw_payload_column54
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column54); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column54, value); }
        }
        
        public string  drw_payload_column55
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column55); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column55, value); }
        }
        
        public string  drw_payload_column56
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column56); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column56, value); }
        }
        
        public string  drw_payload_column57
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column57); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column57, value); }
        }
        
        public string  drw_payload_column58
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column58); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column58, value); }
        }
        
        public string  drw_payload_column59
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column59); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column59, value); }
        }
        
        /// <summary>
        /// Columns 6 and 60 through 69 continue the series, with no gaps in the numbering.
        /// </summary>
        public string  drw_payload_column6
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column6); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column6, value); }
        }
        
        public string  drw_payload_column60
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column60); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column60, value); }
        }
        
        public string  drw_payload_column61
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column61); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column61, value); }
        }
        
        public string  drw_payload_column62
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column62); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column62, value); }
        }
        
        public string  drw_payload_column63
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column63); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column63, value); }
        }
        
        public string  drw_payload_column64
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column64); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column64, value); }
        }
        
        public string  drw_payload_column65
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column65); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column65, value); }
        }
        
        public string  drw_payload_column66
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column66); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column66, value); }
        }
        
        public string  drw_payload_column67
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column67); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column67, value); }
        }
        
        public string  drw_payload_column68
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column68); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column68, value); }
        }
        
        public string  drw_payload_column69
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column69); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column69, value); }
        }
        
        /// <summary>
        /// Columns 7 and 70 through 79. Reading one payload column never touches another, since
        /// each property names its own member.
        /// </summary>
        public string  drw_payload_column7
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column7); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column7, value); }
        }
        
        public string  drw_payload_column70
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column70); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column70, value); }
        }
        
        public string  drw_payload_column71
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column71); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column71, value); }
        }
        
        public string  drw_payload_column72
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column72); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column72, value); }
        }
        
        public string  drw_payload_column73
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column73); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column73, value); }
        }
        
        public string  drw_payload_column74
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column74); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column74, value); }
        }
        
        public string  drw_payload_column75
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column75); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column75, value); }
        }
        
        public string  drw_payload_column76
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column76); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column76, value); }
        }
        
        public string  drw_payload_column77
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column77); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column77, value); }
        }
        
        public string  drw_payload_column78
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column78); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column78, value); }
        }
        
        public string  drw_payload_column79
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column79); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column79, value); }
        }
        
        /// <summary>
        /// Columns 8 and 80 through 89 follow the same sort rule.
        /// </summary>
        public string  drw_payload_column8
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column8); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column8, value); }
        }
        
        public string  drw_payload_column80
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column80); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column80, value); }
        }
        
        public string  drw_payload_column81
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column81); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column81, value); }
        }
        
        public string  drw_payload_column82
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column82); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column82, value); }
        }
        
        public string  drw_payload_column83
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column83); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column83, value); }
        }
        
        public string  drw_payload_column84
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column84); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column84, value); }
        }
        
        public string  drw_payload_column85
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column85); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column85, value); }
        }
        
        public string  drw_payload_column86
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column86); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column86, value); }
        }
        
        public string  drw_payload_column87
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column87); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column87, value); }
        }
        
        public string  drw_payload_column88
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column88); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column88, value); }
        }
        
        public string  drw_payload_column89
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column89); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column89, value); }
        }
        
        /// <summary>
        /// drw_payload_column9 opens the last decade, followed by columns 90 through 99. The series
        /// ends at 99 in this order, because column100 was placed earlier after column10.
        /// </summary>
        public string  drw_payload_column9
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column9); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column9, value); }
        }
        
        public string  drw_payload_column90
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column90); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column90, value); }
        }
        
        public string  drw_payload_column91
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column91); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column91, value); }
        }
        
        public string  drw_payload_column92
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column92); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column92, value); }
        }
        
        public string  drw_payload_column93
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column93); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column93, value); }
        }
        
        public string  drw_payload_column94
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column94); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column94, value); }
        }
        
        public string  drw_payload_column95
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column95); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column95, value); }
        }
        
        public string  drw_payload_column96
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column96); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column96, value); }
        }
        
        public string  drw_payload_column97
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column97); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column97, value); }
        }
        
        public string  drw_payload_column98
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column98); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column98, value); }
        }
        
        public string  drw_payload_column99
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_payload_column99); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_payload_column99, value); }
        }
        
        /// <summary>
        /// drw_phase comes after all the payload properties because, after the shared "drw_p", 'a'
        /// in "payload" is less than 'h' in "phase".
        /// </summary>
        public string  drw_phase
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_phase); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_phase, value); }
        }
        
        /// <summary>
        /// drw_seq is decimal?, so a sequence value with a fraction, such as 2.5m, is kept as given
        /// and not rounded. Null means no sequence is set, which is different from 0.
        /// </summary>
        public decimal?  drw_seq
        {
            get { return GetField<decimal?>(FenladexDatasetRowsVFields.Current.drw_seq); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_seq, value); }
        }
        
        /// <summary>
        /// drw_session_created and drw_session_updated are strings, unlike the transaction pair
        /// below, which is typed decimal?.
        /// </summary>
        public string  drw_session_created
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_session_created); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_session_created, value); }
        }
        
        public string  drw_session_updated
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_session_updated); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_session_updated, value); }
        }
        
        /// <summary>
        /// The transaction properties use decimal?, so a number such as 9007199254740993 is held
        /// exactly, which a double could not do. Null and 0 are distinct states.
        /// </summary>
        public decimal?  drw_transaction_created
        {
            get { return GetField<decimal?>(FenladexDatasetRowsVFields.Current.drw_transaction_created); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_transaction_created, value); }
        }
        
        public decimal?  drw_transaction_updated
        {
            get { return GetField<decimal?>(FenladexDatasetRowsVFields.Current.drw_transaction_updated); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_transaction_updated, value); }
        }
        
        /// <summary>
        /// drw_updated_by and drw_updated_in mirror the created pair and are likewise not set
        /// automatically by this class.
        /// </summary>
        public string  drw_updated_by
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_updated_by); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_updated_by, value); }
        }
        
        public string  drw_updated_in
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.drw_updated_in); }
            set { SetField(FenladexDatasetRowsVFields.Current.drw_updated_in, value); }
        }
        
        /// <summary>
        /// The dst properties follow every drw property because 's' is greater than 'r' at the
        /// second character. dst_code and apn_dst_code name different field members, so this class
        /// does not keep them equal.
        /// </summary>
        public string  dst_code
        {
            get { return GetField<string>(FenladexDatasetRowsVFields.Current.dst_code); }
            set { SetField(FenladexDatasetRowsVFields.Current.dst_code, value); }
        }
        
        /// <summary>
        /// dst_id and apn_dst_id are separate decimal? members. Any link between them lies outside
        /// this class.
        /// </summary>
        public decimal?  dst_id
        {
            get { return GetField<decimal?>(FenladexDatasetRowsVFields.Current.dst_id); }
            set { SetField(FenladexDatasetRowsVFields.Current.dst_id, value); }
        }
        
        /// <summary>
        /// man_apn_changes_allowed_flag is declared last because 'm' sorts after 'd'. Like
        /// apn_dst_deployed_flag, it is a three-state Boolean? where null means neither allowed nor
        /// disallowed has been recorded.
        /// </summary>
        public Boolean?  man_apn_changes_allowed_flag
        {
            get { return GetField<Boolean?>(FenladexDatasetRowsVFields.Current.man_apn_changes_allowed_flag); }
            // The setter accepts null as well as true and false and passes it to SetField
            // unchanged, so clearing the flag and setting it to false are distinct writes.
            set { SetField(FenladexDatasetRowsVFields.Current.man_apn_changes_allowed_flag, value); }
        }
    }
}
