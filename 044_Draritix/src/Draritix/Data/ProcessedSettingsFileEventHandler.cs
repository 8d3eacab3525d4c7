namespace Draritix.Data;

/// <summary>
/// Handles the processing of one settings file by a connection manager.
/// </summary>
/// <param name="sender">The connection manager.</param>
/// <param name="e">The result of reading the settings file.</param>
/// <returns>False when handling the result failed.</returns>
public delegate bool ProcessedSettingsFileEventHandler(object sender, ProcessedSettingsFileEventArgs e);
