/*
 * Pairs an exception mapped from an API error with a recoverable flag.
 */
using System;

namespace Draritix.Cloud.Shared.Api;

public sealed record CloudApiMappedError(Exception Exception, bool IsRecoverable);
