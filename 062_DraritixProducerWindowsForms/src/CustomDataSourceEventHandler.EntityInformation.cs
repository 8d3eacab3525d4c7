namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// This function is called to allow for custom gathering of data and providing it in the form of entities
	/// for the several components; filter form, contract form, etc.
	/// </summary>
	/// <remarks>
	/// You use it by handling the event <see cref="SummaryBase{C,E,F,EF,R,EI}.CustomDataSource"/>. You then
	/// specify a signature like:
	/// <code>
    /// private bool CreateCustomData&lt;C, E, F, EF, R, EI&gt;(SummaryBase&lt;C, E, F, EF, R, EI&gt; sender, IGenericUIComponent control, EventArgs e)
    /// where C : EntityCollectionBase&lt;E>, new()
    /// where E : EntityBase
    /// where F : FactoryBase&lt;E, C, EF, R&gt;, new()
    /// where EF : EntityFieldCollection
    /// where R : RelationCollection
    /// where EI : EntityInformation&lt;E&gt;, new()
	/// {
	///     e.DataSource = ...;
	/// }
	/// </code>
	/// </remarks>
	/// <param name="sender">The sender of the event.</param>
	/// <param name="control">The control to work with in the data source event handler; currently only detail forms are supported.</param>
	/// <param name="e">The actual arguments to the event.</param>
	public delegate bool CustomDataSourceEventHandler<C, E, F, EF, R, EI>(SummaryBase<C, E, F, EF, R, EI> sender, IGenericUIComponent control, System.EventArgs e)
    where C : Draritix.Data.EntityCollectionBase<E>, new()
    where E : Draritix.Data.EntityBase
    where F : Draritix.Data.FactoryBase<E, C, EF, R>, new()
    where EF : Draritix.Data.EntityFieldCollection
    where R : Draritix.Data.RelationCollection
    where EI : EntityInformation<E>, new();
}
