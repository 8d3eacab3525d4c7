/*
 * Delegate for setting-change events, taking the sender and a SettingChangingEventArgs.
 */
namespace Draritix.Producer;

public delegate void SettingChangingEventHandler(object sender, SettingChangingEventArgs e);
