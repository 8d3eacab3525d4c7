namespace Draritix.Producer.Windows.Forms {
    /// <summary>
    /// Represents the method that will handle the TitleChanged event of a <see cref="IDetailsBase"/>.
    /// </summary>
    public delegate void TitleChangedEventHandler(object sender, TitleChangedEventArgs e);
}
