/*
 * Registers bot-scoring services from the "BotScoring" configuration section and adds the scoring
 * middleware to the pipeline only when enabled. AddBotScoring binds the options, stores the
 * product name with an optional per-request resolver, and registers a lazily built
 * BotScoringState. UseBotScoring then reads the same bound options to decide whether to insert
 * BotScoringMiddleware.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Draritix.Web.Core.BotScoring;

public static class BotScoringExtensions
{
    public static IServiceCollection AddBotScoring(
        this IServiceCollection services,
        IConfiguration configuration,
        string product,
        Func<Microsoft.AspNetCore.Http.HttpContext, string>? productResolver = null)
    {
        services.Configure<BotScoringConfig>(configuration.GetSection("BotScoring"));
        services.AddSingleton(new BotScoringProduct(product, productResolver));
        // This factory runs on first resolution, so the options are read then rather than at
        // registration, and the single resulting state is shared for the application's lifetime.
        services.AddSingleton(sp =>
        {
            GlobalState globalState = GlobalState.ForMethod("BotScoringExtensions.AddBotScoring");

            ExecutionOptions eo = AspNetCoreHelper.GetDefaultExecutionOptions(
                globalState,
                null,
                nameof(AddBotScoring));

            BotScoringConfig config = sp.GetRequiredService<Microsoft.Extensions.Options.IOptions<BotScoringConfig>>().Value;

            // When crawler checks are off, the state receives a null lookup.
            Func<System.Net.IPAddress, string?>? crawlerLookup = config.CheckCrawlerLists
                ? CreateCrawlerLookup()
                : null;

            return new BotScoringState(globalState, eo, config, crawlerLookup);
        });
        return services;
    }

    public static IApplicationBuilder UseBotScoring(this IApplicationBuilder app)
    {
        BotScoringConfig? config = app.ApplicationServices
            .GetService<IOptions<BotScoringConfig>>()?.Value;

        // With no options service or Enabled false, the pipeline is returned unchanged.
        if (config is null || !config.Enabled)
        {
            return app;
        }

        return app.UseMiddleware<BotScoringMiddleware>();
    }

    private static Func<System.Net.IPAddress, string?> CreateCrawlerLookup()
    {
        return ip =>
        {
            // A fresh GlobalState and ExecutionOptions are built on every lookup call rather than
            // captured once.
            GlobalState globalState = GlobalState.ForMethod("BotScoringExtensions.CreateCrawlerLookup");

            ExecutionOptions eo = AspNetCoreHelper.GetDefaultExecutionOptions(
                globalState,
                null,
                nameof(CreateCrawlerLookup));

            return Draritix.Web.Core.SearchEngineCrawler.SearchEngineCrawlerUtility.GetSearchEngine(
            globalState,
            eo,
            null,
            null,
            ip);
        };
    }
}
