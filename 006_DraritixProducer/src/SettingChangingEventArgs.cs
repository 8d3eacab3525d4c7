/*
 * Carries a setting key and its proposed value, along with the owner and execution options, to
 * handlers of a cancellable setting event. Because it derives from CancelEventArgs, a handler can
 * set Cancel, which starts at the cancel value passed in. Key and NewValue have private setters,
 * so only the constructor assigns them.
 */
using System;
using System.ComponentModel;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// Event control object in case settings are set or get from a provider context.
/// </summary>
public class SettingChangingEventArgs : CancelEventArgs
{
    private readonly GlobalState _owner;
    private readonly ExecutionOptions _executionOptions;
    private String _key;
    private Object _newValue;

    ///<inheritdoc cref="CancelEventArgs"/>
    public SettingChangingEventArgs(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    ,   String key
    ,   Object newValue
    ,   Boolean cancel)
        : base(cancel)
    {
        _owner = owner;
        _executionOptions = executionOptions;

        Key = key;
        NewValue = newValue;
    }

    public GlobalState Owner => _owner;
    public ExecutionOptions ExecutionOptions => _executionOptions;

    public String Key
    {
        get => _key;

        private set => _key = value;
    }

    public Object NewValue
    {
        get => _newValue;

        private set => _newValue = value;
    }
}
