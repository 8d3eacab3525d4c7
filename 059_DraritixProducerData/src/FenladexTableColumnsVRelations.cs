/*
 * Builds a cached collection of named relations that link the table-columns view to the contents,
 * index-columns, ref-constraints, tables and view-columns views, and exposes each relation through
 * a typed property. The first read of Current runs the private constructor, which registers six
 * EntityRelation objects by key through AddSafe, and later reads return the stored instance. Each
 * property getter looks its relation up by the same key string it was registered under, so
 * renaming a key means changing both places. The constructor reads DataContext.Current factories
 * and the Fields.Current singletons, so those must be usable before Current is first read.
 */
namespace Draritix.Producer.Data
{
  using System.ComponentModel;
  using System.Linq;

  using Draritix.Data;


  using Newtonsoft.Json.Linq;

  public class FenladexTableColumnsVRelations : RelationCollection
  {
     /// <summary>
     /// Cached instance, null until Current is first read and then returned on every later read.
     /// </summary>
     private static FenladexTableColumnsVRelations current;

     /// <summary>
     /// Private, so instances are created inside this class through Current.
     /// </summary>
     private FenladexTableColumnsVRelations()
     {
      // Each EntityRelation gets its key as its name, then the other view's factory and key
      // fields, then the table-columns factory and fields. The field arrays are given in matching
      // order: contents apn_code with table-columns apn_code, tbe_code with tbe_code, tcn_name
      // with tcn_name.
      this.AddSafe("tcn_to_fenladex_contents_v_using_tcn_id", new EntityRelation("tcn_to_fenladex_contents_v_using_tcn_id", false, DataContext.Current.FenladexContentsVFactory, new EntityField[] {FenladexContentsVFields.Current.apn_code, FenladexContentsVFields.Current.tbe_code, FenladexContentsVFields.Current.tcn_name }, "tcn_to_fenladex_contents_v_using_tcn_id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] {FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, ""));
      // Index columns match on apn_tbe_code and tbe_tcn_code rather than apn_code and tbe_code,
      // paired by position with the table-columns apn_code and tbe_code.
      this.AddSafe("tcn_to_fenladex_index_columns_v_using_tcn_id", new EntityRelation("tcn_to_fenladex_index_columns_v_using_tcn_id", false, DataContext.Current.FenladexIndexColumnsVFactory, new EntityField[] {FenladexIndexColumnsVFields.Current.apn_tbe_code, FenladexIndexColumnsVFields.Current.tbe_tcn_code, FenladexIndexColumnsVFields.Current.tcn_name }, "tcn_to_fenladex_index_columns_v_using_tcn_id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] {FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, ""));
      // Ref constraints point at a column twice. This relation uses their from side
      // (apn_from_code, tbe_from_code, tcn_from_name), and the next one uses the to side, so a
      // constraint can be joined to both of its columns.
      this.AddSafe("tcn_to_fenladex_ref_constraints_v_using_tcn_from_id", new EntityRelation("tcn_to_fenladex_ref_constraints_v_using_tcn_from_id", false, DataContext.Current.FenladexRefConstraintsVFactory, new EntityField[] {FenladexRefConstraintsVFields.Current.apn_from_code, FenladexRefConstraintsVFields.Current.tbe_from_code, FenladexRefConstraintsVFields.Current.tcn_from_name }, "tcn_to_fenladex_ref_constraints_v_using_tcn_from_id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] {FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, ""));
      this.AddSafe("tcn_to_fenladex_ref_constraints_v_using_tcn_to_id", new EntityRelation("tcn_to_fenladex_ref_constraints_v_using_tcn_to_id", false, DataContext.Current.FenladexRefConstraintsVFactory, new EntityField[] {FenladexRefConstraintsVFields.Current.apn_to_code, FenladexRefConstraintsVFields.Current.tbe_to_code, FenladexRefConstraintsVFields.Current.tcn_to_name }, "tcn_to_fenladex_ref_constraints_v_using_tcn_to_id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] {FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, ""));
      // Unlike the other five, this relation puts the table-columns factory first and the tables
      // view second. It matches only two fields, apn_code and tbe_code, with no tcn_name.
      this.AddSafe("tcn_from_fenladex_tables_v_using_tbe_id", new EntityRelation("tcn_from_fenladex_tables_v_using_tbe_id", false, DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] {FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code }, "tcn_from_fenladex_tables_v_using_tbe_id", DataContext.Current.FenladexTablesVFactory, new EntityField[] {FenladexTablesVFields.Current.apn_code, FenladexTablesVFields.Current.tbe_code }, ""));
      // View columns match on apn_tbe_code, tbe_code and tcn_name, mixing a prefixed field with
      // unprefixed ones.
      this.AddSafe("tcn_to_fenladex_view_columns_v_using_tcn_id", new EntityRelation("tcn_to_fenladex_view_columns_v_using_tcn_id", false, DataContext.Current.FenladexViewColumnsVFactory, new EntityField[] {FenladexViewColumnsVFields.Current.apn_tbe_code, FenladexViewColumnsVFields.Current.tbe_code, FenladexViewColumnsVFields.Current.tcn_name }, "tcn_to_fenladex_view_columns_v_using_tcn_id", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] {FenladexTableColumnsVFields.Current.apn_code, FenladexTableColumnsVFields.Current.tbe_code, FenladexTableColumnsVFields.Current.tcn_name }, ""));
     }

     public static FenladexTableColumnsVRelations Current
     {
      get
      {
       // Builds the collection on first read, which is also when the constructor makes all of its
       // DataContext.Current lookups.
       if (current == null)
       {
        current = new FenladexTableColumnsVRelations();
       }

       return current;
      }
     }


    #region Relations
         /// <summary>
         /// Represents a relation from {TableColumnsV} to {ContentsV}, using relation {tcn_to_fenladex_contents_v_using_tcn_id}.
         /// </summary>
         [Browsable(false)]
               public EntityRelation TcnToFenladexContentsVUsingTcnId
               {
                   get
                   {
                       // The key must match the string passed to AddSafe in the constructor, or
                       // the lookup will not find this relation.
                       return this["tcn_to_fenladex_contents_v_using_tcn_id"];
                   }
               }
         /// <summary>
         /// Represents a relation from {TableColumnsV} to {IndexColumnsV}, using relation {tcn_to_fenladex_index_columns_v_using_tcn_id}.
         /// </summary>
         [Browsable(false)]
               public EntityRelation TcnToFenladexIndexColumnsVUsingTcnId
               {
                   get
                   {
                       return this["tcn_to_fenladex_index_columns_v_using_tcn_id"];
                   }
               }
         /// <summary>
         /// Represents a relation from {TableColumnsV} to {RefConstraintsV}, using relation {tcn_to_fenladex_ref_constraints_v_using_tcn_from_id}.
         /// </summary>
         [Browsable(false)]
               public EntityRelation TcnToFenladexRefConstraintsVUsingTcnFromId
               {
                   get
                   {
                       return this["tcn_to_fenladex_ref_constraints_v_using_tcn_from_id"];
                   }
               }
         /// <summary>
         /// Represents a relation from {TableColumnsV} to {RefConstraintsV}, using relation {tcn_to_fenladex_ref_constraints_v_using_tcn_to_id}.
         /// </summary>
         [Browsable(false)]
               public EntityRelation TcnToFenladexRefConstraintsVUsingTcnToId
               {
                   get
                   {
                       return this["tcn_to_fenladex_ref_constraints_v_using_tcn_to_id"];
                   }
               }
         /// <summary>
         /// Represents a relation from {TableColumnsV} to {TablesV}, using relation {tcn_from_fenladex_tables_v_using_tbe_id}.
         /// </summary>
         [Browsable(false)]
               public EntityRelation TcnFromFenladexTablesVUsingTbeId
               {
                   get
                   {
                       // Returns the one relation whose factory order is reversed relative to the
                       // others; see the constructor.
                       return this["tcn_from_fenladex_tables_v_using_tbe_id"];
                   }
               }
         /// <summary>
         /// Represents a relation from {TableColumnsV} to {ViewColumnsV}, using relation {tcn_to_fenladex_view_columns_v_using_tcn_id}.
         /// </summary>
         [Browsable(false)]
               public EntityRelation TcnToFenladexViewColumnsVUsingTcnId
               {
                   get
                   {
                       return this["tcn_to_fenladex_view_columns_v_using_tcn_id"];
                   }
               }
    #endregion
  }
}
