namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Represents the method that will handle the TextChanged event of a <see cref="ISearchBase"/>.
	/// </summary>
	public delegate void SearchBaseTextChangedEventHandler(object sender, SearchBaseTextChangedEventArgs e);
}
