using Draritix.Data;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix Producer entity 'FENLADEX_SOURCE_CODE'.
    /// 
    /// Remarks: Broncode van alle geregistreerde objecten in jouw systeem.
    /// </summary>
    public class FenladexSourceCodeREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// Create typed entity for 'FENLADEX_SOURCE_CODE'.
        /// </summary>
        /// 
        /// <param name="pointInTime">Time at which the entity is current.</param>
        /// <param name="fields">Field metadata which depicts the mapping of values to columns.</param>
        /// <param name="values">Array of values as defined by the fields metadata.</param>
        public FenladexSourceCodeREntity(
            System.DateTime? pointInTime,
            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
           : base(DataContext.Current.FenladexSourceCodeRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Create clone of this entity.
        /// </summary>
        /// 
        /// <returns>Clone of this entity.</returns>
        public FenladexSourceCodeREntity Clone()
        {
            // The cast relies on base.Clone returning an FenladexSourceCodeREntity; any other type
            // throws InvalidCastException.
            var _entityResult = (FenladexSourceCodeREntity)base.Clone();

            return _entityResult;
        }
                
        /// <summary>
        /// Uw ScreenSet.
        /// </summary>
        public string apn_code
        {
            get { return GetField<string>(FenladexSourceCodeRFields.Current.apn_code); }
            set { SetField(FenladexSourceCodeRFields.Current.apn_code, value); }
        }
                
        public string code
        {
            get { return GetField<string>(FenladexSourceCodeRFields.Current.code); }
            set { SetField(FenladexSourceCodeRFields.Current.code, value); }
        }
                
        /// <summary>
        /// The unique identification used for the internal processing of Itree4 data.
        /// </summary>
        public decimal? id
        {
            // decimal? so that a row not yet given an id reads as null rather than zero.
            get { return GetField<decimal?>(FenladexSourceCodeRFields.Current.id); }
            set { SetField(FenladexSourceCodeRFields.Current.id, value); }
        }
                
        /// <summary>
        /// The line in the source.
        /// </summary>
        public decimal? line
        {
            // The line number is decimal?, so it must be converted before use as an int index, and
            // null means no line was stored.
            get { return GetField<decimal?>(FenladexSourceCodeRFields.Current.line); }
            set { SetField(FenladexSourceCodeRFields.Current.line, value); }
        }
                
        public string name
        {
            get { return GetField<string>(FenladexSourceCodeRFields.Current.name); }
            set { SetField(FenladexSourceCodeRFields.Current.name, value); }
        }
                
        /// <summary>
        /// TBE Code (ScreenSet Builder Element).
        /// </summary>
        /// 
        /// <remarks>
        /// TBE stands for ScreenSet Building Element (same is TBD - ScreenSet Building
        /// Definition)
        /// Function 'TBE' derived from database is deprecated. Eg for columns of
        /// views first use 'APN_CODE'. Refer to the 'Itree4 programming guide' for
        /// more information.
        /// </remarks>
        public string tbe_code
        {
            // Both apn_code and tbe_code are mapped; this class reads each column separately and
            // never derives one from the other.
            get { return GetField<string>(FenladexSourceCodeRFields.Current.tbe_code); }
            set { SetField(FenladexSourceCodeRFields.Current.tbe_code, value); }
        }
                
        /// <summary>
        /// The source text.
        /// </summary>
        public string text
        {
            // Holds one source line, so a full object source is the set of rows for the same
            // object ordered by line.
            get { return GetField<string>(FenladexSourceCodeRFields.Current.text); }
            set { SetField(FenladexSourceCodeRFields.Current.text, value); }
        }
                
        /// <summary>
        /// The type.
        /// </summary>
        public string type
        {
            get { return GetField<string>(FenladexSourceCodeRFields.Current.type); }
            set { SetField(FenladexSourceCodeRFields.Current.type, value); }
        }
    }
}
