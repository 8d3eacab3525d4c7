/*
 * Holds one runtime setting as a name, value, description and class name, all set once by the
 * constructor and read-only after.
 */
namespace Draritix.Basics;

public sealed class RuntimeSettingValue
{
	public RuntimeSettingValue(
		string name,
		object value,
		string description,
		string className
	)
	{
		Name = name;
		Value = value;
		Description = description;
		ClassName = className;
	}

	public string Name { get; }

	public object Value { get; }

	public string Description { get; }

	public string ClassName { get; }
}
