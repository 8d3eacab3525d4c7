/*
 * Holds three fixed string labels, which can be used as switch cases because they are const.
 */
using System;
using System.Data.Common;

namespace Draritix.Producer;

public static class InformationChannel
{
    public const string Interactive = "interactive";
    public const string CommandLine = "command-line";
    public const string Environment = "environment";
}
