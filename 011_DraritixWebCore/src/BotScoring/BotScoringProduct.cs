/*
 * Holds the fixed product name plus an optional per-request product resolver.
 */
namespace Draritix.Web.Core.BotScoring;

public sealed record BotScoringProduct(
    string Product,
    Func<Microsoft.AspNetCore.Http.HttpContext, string>? Resolver);
