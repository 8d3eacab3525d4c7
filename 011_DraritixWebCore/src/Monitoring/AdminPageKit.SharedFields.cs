/*
 * Holds the digit and length limits for short centred values, and the cached memory availability
 * shared by every call.
 */
using System.Data.Common;
using System.Text.Encodings.Web;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

public static partial class AdminPageKit
{
    public const int SHORT_NUMBER_DIGITS = 3;

    public const int SHORT_TEXT_LENGTH = 16;
    private static MemoryAvailability? maEvaluation;
}
