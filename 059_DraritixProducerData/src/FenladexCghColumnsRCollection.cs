namespace Draritix.Producer.Data
{
	///	<summary>
	///	<p>Collection class for 'FenladexCghColumnsREntityCollection'</p>
	///	</summary>
	/// <remarks>
	///	The entities in this collection are read-only.
	///	</remarks>
    [global::System.CodeDom.Compiler.GeneratedCode("Draritix.Data.Generator", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class FenladexCghColumnsRCollection : global::Draritix.Data.EntityCollectionBase<FenladexCghColumnsREntity>
	{
		///	<summary>
		///	The Factory to use to construct <see cref = "FenladexCghColumnsREntity">Entity instance</see>s.
		///	</summary>
		public override global::Draritix.Data.IFactory Factory
		{
			get
			{
				// Resolved on each access from the current data context, so the factory follows
				// whichever context is current at that moment rather than the one at construction.
				return DataContext.Current.FenladexCghColumnsRFactory;
			}
		}

	}
}
