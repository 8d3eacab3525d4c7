/*
 * Declares three sources a value can come from: user hive, machine hive, or a file.
 */
namespace Draritix.Basics;

public enum DraretroSources
{
    UserHive,
    MachineHive,
    File
}
