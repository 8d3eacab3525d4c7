namespace Draritix.Data {
    /// <summary>
    /// EnventHandler to return the latest execution error.
    /// </summary>
    public delegate void GetLastErrorEventHandler(out string validationName,out string errorMessage, out string kindRequest, out string stackTrace, out string nk);
}
