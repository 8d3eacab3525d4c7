/*
 * Three entity factories give keyed access to a user-role entity, a user entity and a picklist
 * entity. Each keyed method builds a FilterObject of equality filters and hands it to the
 * FactoryBase Delete, Update or FetchSingle call. Every such method starts a fresh filter bucket,
 * adds one Filter per key column using the field definitions from EntityFields, and marks each
 * filter with LogicalOperator.And. CreateEntity builds a typed entity from a point in time and the
 * fields and values lists. EntityFields and Relations hand out the shared Current instance of each
 * schema class.
 */
namespace Draritix.Producer.Data {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Draritix.Data;
    using Filter = Draritix.Data.Filter;
    /// <summary>
    /// Factory class for the 'FenladexUserRolesVEntity' entity type.
    /// </summary>
    public class FenladexUserRolesVFactory : FactoryBase<FenladexUserRolesVEntity, FenladexUserRolesVCollection, FenladexUserRolesVFields, FenladexUserRolesVRelations> {
        /// <summary>
        /// Parameterless constructor with an empty body. Field and relation metadata are not stored
        /// in fields here but read through the overridden EntityFields and Relations properties
        /// below.
        /// </summary>
        public FenladexUserRolesVFactory() {
        }
        /// <summary>
        /// Deletes by the surrogate key ure_id. The nullable key goes into the filter exactly as
        /// given, with no check in this method. The flag true is passed to base.Delete as is, and
        /// the base's int result is returned unchanged.
        /// </summary>
        public int DeleteUsingPK(Nullable<decimal> ure_id) {
            FilterObject filterBucket = new FilterObject();
            // Each filter compares one field with CompareOperator.Equals and carries
            // LogicalOperator.And, which is how it combines with any other filter added to the
            // same bucket.
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.ure_id, CompareOperator.Equals, ure_id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        /// <summary>
        /// Uses the same key filter as DeleteUsingPK, while newEntity supplies the values that
        /// base.Update writes. The target row is chosen by the ure_id argument, not by any key held
        /// in newEntity.
        /// </summary>
        public int UpdateUsingPK(Nullable<decimal> ure_id, FenladexUserRolesVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.ure_id, CompareOperator.Equals, ure_id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        /// <summary>
        /// Returns the single entity that base.FetchSingle yields for this key. What happens when
        /// no row or several rows match is decided by the base, not here.
        /// </summary>
        public FenladexUserRolesVEntity FetchUsingPK(Nullable<decimal> ure_id) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.ure_id, CompareOperator.Equals, ure_id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// The natural key is the pair usr_code and rle_code. For DeleteUsingNK("U1", "R1") the
        /// bucket holds usr_code = "U1" And rle_code = "R1", so a row with the same user but
        /// another role does not match.
        /// </summary>
        public int DeleteUsingNK(string usr_code, string rle_code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code, null, LogicalOperator.And, null, EquationOperation.None));
            // The second filter goes into the same bucket, so both conditions reach the base
            // together. Leaving one out would widen the delete to every role of the user or every
            // user of the role.
            Filter filter1 = filterBucket.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals, rle_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        /// <summary>
        /// Updates by the composite natural key. Both codes select the row, and newEntity holds the
        /// values written to it.
        /// </summary>
        public int UpdateUsingNK(string usr_code, string rle_code, FenladexUserRolesVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code, null, LogicalOperator.And, null, EquationOperation.None));
            Filter filter1 = filterBucket.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals, rle_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        /// <summary>
        /// Fetches by the composite natural key with the same two-filter bucket as DeleteUsingNK
        /// and UpdateUsingNK. Keep all three in step if the key columns change.
        /// </summary>
        public FenladexUserRolesVEntity FetchUsingNK(string usr_code, string rle_code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code, null, LogicalOperator.And, null, EquationOperation.None));
            Filter filter1 = filterBucket.Add(new Filter(EntityFields.rle_code, CompareOperator.Equals, rle_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Alternate unique key on ure_orig_system_reference, using one equality filter as the
        /// primary-key methods do.
        /// </summary>
        public int DeleteUsingUkOrig(string ure_orig_system_reference) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.ure_orig_system_reference, CompareOperator.Equals, ure_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        /// <summary>
        /// Updates the row whose ure_orig_system_reference equals the argument, writing values
        /// taken from newEntity.
        /// </summary>
        public int UpdateUsingUkOrig(string ure_orig_system_reference, FenladexUserRolesVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.ure_orig_system_reference, CompareOperator.Equals, ure_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        /// <summary>
        /// Single fetch by the same reference column used by DeleteUsingUkOrig and
        /// UpdateUsingUkOrig.
        /// </summary>
        public FenladexUserRolesVEntity FetchUsingUkOrig(string ure_orig_system_reference) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.ure_orig_system_reference, CompareOperator.Equals, ure_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Override of the FactoryBase member that builds a typed entity. It forwards pointInTime,
        /// fields and values to the entity constructor untouched, so any mapping of values onto
        /// fields happens there.
        /// </summary>
        public override FenladexUserRolesVEntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values) {
            return new FenladexUserRolesVEntity(pointInTime, fields, values);
        }
        /// <summary>
        /// Returns the shared Current field set rather than a new one, so every filter built by
        /// this factory refers to the same field definitions.
        /// </summary>
        public override FenladexUserRolesVFields EntityFields {
            get {
                return FenladexUserRolesVFields.Current;
            }
        }
        /// <summary>
        /// Relation metadata, likewise returned as the shared Current instance.
        /// </summary>
        public override FenladexUserRolesVRelations Relations {
            get {
                return FenladexUserRolesVRelations.Current;
            }
        }
    }
    /// <summary>
    /// Factory class for the 'FenladexUsersVEntity' entity type.
    /// </summary>
    public class FenladexUsersVFactory : FactoryBase<FenladexUsersVEntity, FenladexUsersVCollection, FenladexUsersVFields, FenladexUsersVRelations> {
        /// <summary>
        /// Factory for the user entity, following the same pattern. It is keyed by usr_id, by the
        /// single natural key usr_code, and by two unique keys.
        /// </summary>
        public FenladexUsersVFactory() {
        }
        /// <summary>
        /// Deletes by the surrogate usr_id, passing true to the base and returning the base's int
        /// result.
        /// </summary>
        public int DeleteUsingPK(Nullable<decimal> usr_id) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_id, CompareOperator.Equals, usr_id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        public int UpdateUsingPK(Nullable<decimal> usr_id, FenladexUsersVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_id, CompareOperator.Equals, usr_id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        public FenladexUsersVEntity FetchUsingPK(Nullable<decimal> usr_id) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_id, CompareOperator.Equals, usr_id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Unlike the user-role factory, the natural key here is the single column usr_code, so the
        /// bucket holds one filter.
        /// </summary>
        public int DeleteUsingNK(string usr_code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        public int UpdateUsingNK(string usr_code, FenladexUsersVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        public FenladexUsersVEntity FetchUsingNK(string usr_code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_code, CompareOperator.Equals, usr_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Unique key on usr_logon_code. The delete, update and fetch methods below each build one
        /// equality filter on that column.
        /// </summary>
        public int DeleteUsingUkLogonCode(string usr_logon_code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_logon_code, CompareOperator.Equals, usr_logon_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        /// <summary>
        /// Updates the user whose logon code matches, with values taken from newEntity.
        /// </summary>
        public int UpdateUsingUkLogonCode(string usr_logon_code, FenladexUsersVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_logon_code, CompareOperator.Equals, usr_logon_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        /// <summary>
        /// Fetches one user by logon code through base.FetchSingle.
        /// </summary>
        public FenladexUsersVEntity FetchUsingUkLogonCode(string usr_logon_code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_logon_code, CompareOperator.Equals, usr_logon_code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Second unique key, usr_orig_system_reference, handled the same way as the logon-code
        /// key.
        /// </summary>
        public int DeleteUsingUkOrig(string usr_orig_system_reference) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_orig_system_reference, CompareOperator.Equals, usr_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        public int UpdateUsingUkOrig(string usr_orig_system_reference, FenladexUsersVEntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_orig_system_reference, CompareOperator.Equals, usr_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        public FenladexUsersVEntity FetchUsingUkOrig(string usr_orig_system_reference) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.usr_orig_system_reference, CompareOperator.Equals, usr_orig_system_reference, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Builds a FenladexUsersVEntity from the same three arguments, without changing them.
        /// </summary>
        public override FenladexUsersVEntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values) {
            return new FenladexUsersVEntity(pointInTime, fields, values);
        }
        /// <summary>
        /// Shared Current field definitions for the user entity, used by every filter above.
        /// </summary>
        public override FenladexUsersVFields EntityFields {
            get {
                return FenladexUsersVFields.Current;
            }
        }
        /// <summary>
        /// Shared Current relation metadata for the user entity.
        /// </summary>
        public override FenladexUsersVRelations Relations {
            get {
                return FenladexUsersVRelations.Current;
            }
        }
    }
    /// <summary>
    /// Factory class for the 'FenladexUsrPicklistREntity' entity type.
    /// </summary>
    public class FenladexUsrPicklistRFactory : FactoryBase<FenladexUsrPicklistREntity, FenladexUsrPicklistRCollection, FenladexUsrPicklistRFields, FenladexUsrPicklistRRelations> {
        /// <summary>
        /// Picklist factory whose key columns are named id and code. It offers primary-key and
        /// natural-key methods only, with no unique-key variants.
        /// </summary>
        public FenladexUsrPicklistRFactory() {
        }
        /// <summary>
        /// Deletes by the nullable id, passing true to the base and returning its int result.
        /// </summary>
        public int DeleteUsingPK(Nullable<decimal> id) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        /// <summary>
        /// Updates the row selected by id with the values from newEntity.
        /// </summary>
        public int UpdateUsingPK(Nullable<decimal> id, FenladexUsrPicklistREntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        public FenladexUsrPicklistREntity FetchUsingPK(Nullable<decimal> id) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.id, CompareOperator.Equals, id, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// The natural key is the single column code, matched by equality.
        /// </summary>
        public int DeleteUsingNK(string code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Delete(filterBucket, true);
        }
        public int UpdateUsingNK(string code, FenladexUsrPicklistREntity newEntity) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.Update(filterBucket, newEntity, true);
        }
        /// <summary>
        /// Fetches one picklist row by code through base.FetchSingle.
        /// </summary>
        public FenladexUsrPicklistREntity FetchUsingNK(string code) {
            FilterObject filterBucket = new FilterObject();
            Filter filter0 = filterBucket.Add(new Filter(EntityFields.code, CompareOperator.Equals, code, null, LogicalOperator.And, null, EquationOperation.None));
            return base.FetchSingle(filterBucket);
        }
        /// <summary>
        /// Forwards the point in time and the lists to the FenladexUsrPicklistREntity constructor.
        /// </summary>
        public override FenladexUsrPicklistREntity CreateEntity(Nullable<DateTime> pointInTime, List<FieldDefinition> fields, List<object> values) {
            return new FenladexUsrPicklistREntity(pointInTime, fields, values);
        }
        /// <summary>
        /// Shared Current field definitions; the id and code filters above read their fields from
        /// here.
        /// </summary>
        public override FenladexUsrPicklistRFields EntityFields {
            get {
                return FenladexUsrPicklistRFields.Current;
            }
        }
        /// <summary>
        /// Shared Current relation metadata for the picklist entity.
        /// </summary>
        public override FenladexUsrPicklistRRelations Relations {
            get {
                return FenladexUsrPicklistRRelations.Current;
            }
        }
    }
}
