using System;
using System.Windows;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Data template bound to a model type.
/// </summary>
public class AutobinderTemplate : DataTemplate
{
    private Type _modelType;

    public Type ModelType
    {
        get { return this._modelType; }
        set { this._modelType = value; }
    }
}
