/*
 * Builds view data for Razor pages: a layout model from language detection, assembly version and
 * configuration flags, plus error panel HTML and an error page title. Each method creates its own
 * GlobalState and ExecutionOptions, then passes them to the helpers it calls. GetLayoutModel does
 * all its work synchronously and returns an already completed task.
 */
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Models;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Razor;
using System;
using System.Threading.Tasks;


namespace Draritix.UniversalSQL.Server.Logic;

	public static class ExtensionMethods
	{
		/// <summary>
		/// None of the user fields is assigned after being declared null, so the model carries only
		/// language, version and configuration values.
		/// </summary>
		public static Task<LayoutModel> GetLayoutModel(this RazorPage page)
		{
#pragma warning disable CS0612
			GlobalState currentState = GlobalState.FromAspNetCore(nameof(GetLayoutModel));
			// These default options are built without the HTTP context, and their GuiLanguage
			// decides whether browser-based detection runs.
			ExecutionOptions options = ExecutionOptions.GetDefaultExecutionOptions(currentState, null, null, false, nameof(GetLayoutModel));

			string? username = null;

			string? trackingUserId = null;
			string? lastname = null;
			string? firstname = null;
			string? userEmailAddress = null;
			string? userCompanyName = null;
			string? poolIdentity = null;

			ServerConfig config = StaticContext.Config;
			AssemblyInfo? assemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(currentState, options);
		
			string? translatedLanguageCode = options.GuiLanguage;

		#pragma warning disable IDE0075
		#pragma warning disable CS0612
		// Language resolves in three steps: the options' GUI language, then detection by
		// AspNetCoreHelper with the configured default and supported codes, then "en" if both are
		// empty.
		if (string.IsNullOrEmpty(translatedLanguageCode))
			{
				// Default to the one chosen in configuration, the by-the-browser preferred or just English.
				string defaultLanguageCode = config.DefaultLanguageCode;

				// userEmailAddress is still null at this point.
				translatedLanguageCode = AspNetCoreHelper.GetLanguageCode(
					currentState,
					options,
					config.SupportedLanguageCodesDefaulted,
					defaultLanguageCode,
					page.Context,
					userEmailAddress,
					null,
					config.LogLanguageDetection, false);

				if (string.IsNullOrEmpty(translatedLanguageCode))
				{
					translatedLanguageCode = "en";
				}
			}

			// The code passed here is never empty because of the "en" fallback above.
			string languageDirection = KnownLanguages.GetLanguageDirection(currentState, options, translatedLanguageCode);

			// The year comes from the UTC clock, so around New Year it can differ from the
			// visitor's local year.
			string curentYear = DateTime.UtcNow.Year.ToString();

			// MatomoServerUrl loses every trailing '/', not just one, and a null URL stays null.
			LayoutModel layoutModel = new LayoutModel
			{
				CurrentYear = curentYear,
				LanguageCode = translatedLanguageCode,
				LanguageDirection = languageDirection,
				TrackingUserId = trackingUserId,
				Username = username,
				FirstName = firstname,
				LastName = lastname,
				UserEmailAddress = userEmailAddress,
				PoolIdentity = poolIdentity,
				UserCompanyName = userCompanyName,
				ApplicationVersion = assemblyInfo?.VersionLabel,
				UseInspectlet = config.UseInspectlet,
				UseCrispChat = config.UseCrispChat,
				UseBrevo = config.UseBrevo,
				NodeName = config.NodeName,
				MatomoContainerIdWithIwid = config.MatomoContainerIdWithIwid,
				MatomoContainerIdWithoutIwid = config.MatomoContainerIdWithoutIwid,
				MatomoServerUrl = config.MatomoServerUrl?.TrimEnd('/'),
				UseGoogleTagManager = config.UseGoogleTagManager,
				GoogleTagManagerId = StaticContext.Config.GoogleTagManagerId,
				UseMatomoTagManager = config.UseMatomoTagManager
			};


			// The result already exists, so no asynchronous work is awaited.
			return Task.FromResult(layoutModel);
#pragma warning restore CS0612
#pragma warning restore IDE0075
		}

		/// <summary>
		/// Returns HTML for the error panel.
		/// </summary>
		/// <param name="nodeName">Node name to use for label.</param>
		/// <param name="page">Page reference to query app services.</param>
		/// <param name="model">Context for title and body.</param>
		/// <returns>HTML for the error panel.</returns>
		public static HtmlString GetErrorPanel(
			this RazorPage page,
			ErrorViewModel model,
			string nodeName)
		{
			GlobalState currentState = GlobalState.FromAspNetCore(nameof(GetErrorPanel));
			// Unlike GetLayoutModel, these options are derived from the current request context.
			ExecutionOptions options = AspNetCoreHelper.GetExecutionOptions(currentState, page.Context);

			// nodeName is passed through for the panel's label.
			return new HtmlString(model.ToPanelHtml(currentState, options, page.Context, nodeName, null));
		}

		/// <summary>
		/// Produces a title based on the http status code.
		/// </summary>
		/// <param name="status">Http status code for error.</param>
		/// <param name="page">Page reference to query app services.</param>
		/// <returns>Title for web page.</returns>
		public static string GetErrorTitle(this RazorPage page, int status)
		{
			GlobalState currentState = GlobalState.FromAspNetCore(nameof(GetErrorTitle));
			ExecutionOptions options = AspNetCoreHelper.GetExecutionOptions(currentState, page.Context);

			// The title comes from the status code, using the request-derived options.
			return ErrorAnswerWriter.GetTitle(currentState, options, status);
		}
	}
