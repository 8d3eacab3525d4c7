using Draritix.Data;
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix Producer entity 'FENLADEX_SOURCES'.
    /// 
    /// Remarks: Lijst van alle broncode van geregistreerde objecten in jouw systeem.
    /// </summary>
    public class FenladexSourcesREntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// Create typed entity for 'FENLADEX_SOURCES'.
        /// </summary>
        /// 
        /// <param name="pointInTime">Time at which the entity is current.</param>
        /// <param name="fields">Field metadata which depicts the mapping of values to columns.</param>
        /// <param name="values">Array of values as defined by the fields metadata.</param>
        public FenladexSourcesREntity(
            System.DateTime? pointInTime,
            System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields,
            System.Collections.Generic.List<object> values)
           : base(DataContext.Current.FenladexSourcesRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Create clone of this entity.
        /// </summary>
        /// 
        /// <returns>Clone of this entity.</returns>
        public FenladexSourcesREntity Clone()
        {
            // The cast relies on base.Clone returning an FenladexSourcesREntity; any other type
            // throws InvalidCastException.
            var _entityResult = (FenladexSourcesREntity)base.Clone();

            return _entityResult;
        }
                
        /// <summary>
        /// Uw ScreenSet.
        /// </summary>
        public string apn_code
        {
            get { return GetField<string>(FenladexSourcesRFields.Current.apn_code); }
            set { SetField(FenladexSourcesRFields.Current.apn_code, value); }
        }
                
        public string code
        {
            get { return GetField<string>(FenladexSourcesRFields.Current.code); }
            set { SetField(FenladexSourcesRFields.Current.code, value); }
        }
                
        /// <summary>
        /// The unique identification used for the internal processing of Itree4 data.
        /// </summary>
        public decimal? id
        {
            // decimal? so that a missing id reads as null rather than zero.
            get { return GetField<decimal?>(FenladexSourcesRFields.Current.id); }
            set { SetField(FenladexSourcesRFields.Current.id, value); }
        }
                
        public string name
        {
            get { return GetField<string>(FenladexSourcesRFields.Current.name); }
            set { SetField(FenladexSourcesRFields.Current.name, value); }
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
            // Mapped separately from apn_code; neither property fills in the other.
            get { return GetField<string>(FenladexSourcesRFields.Current.tbe_code); }
            set { SetField(FenladexSourcesRFields.Current.tbe_code, value); }
        }
                
        /// <summary>
        /// The type.
        /// </summary>
        public string type
        {
            // This entity has no line or text column, so it lists sources without their content.
            get { return GetField<string>(FenladexSourcesRFields.Current.type); }
            set { SetField(FenladexSourcesRFields.Current.type, value); }
        }
    }
}
