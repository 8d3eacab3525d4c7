/*
 * Rewrites event-handler snippets and their TypeScript import statements, which may use any of the
 * three web-platform prefixes, into the form needed by the Angular, React or Web Components target
 * chosen at construction. WriteImport parses each import, re-targets the package name and each
 * exported name, and registers them with the import manager. TransformHandlerCode applies a fixed
 * chain of regex rewrites to the handler body, each step working on the previous output:
 * constructor calls, type prefixes, description and name lookups, CustomEvent parameters, then
 * Angular sender destructuring. The _specialAngularTypes map is shared by both: event-args names
 * recorded while writing imports are mapped again when later handler code on the same instance is
 * transformed.
 */
using Infragistics.USF.SourceParser;
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.WasmToolkit;
using Infragistics.Controls.CodeGen;
using System.ComponentModel;
using Infragistics.Controls.Description;

namespace Infragistics.Controls.Description
{
	/// <summary>
	/// TypeScript specific emitter for component renderer event handler code.
	/// </summary>
	internal class TSCodeGeneratingComponentRendererHandlerEmitter : CodeGeneratingComponentRendererHandlerEmitter
	{
		private CodeGenerationTargetPlatforms _platform;
		/// <summary>
		/// Angular type names that are emitted under a different name; seeded with the row and cell
		/// types below and extended by WriteImport with each Angular event-args type it renames.
		/// </summary>
		Dictionary<string, string> _specialAngularTypes = new Dictionary<string, string>();

		public TSCodeGeneratingComponentRendererHandlerEmitter(CodeGenerationRendererOptions options, CodeGeneratingRendererResult result, CodeGenerationTargetPlatforms platform)
			: base(options, result)
		{
			this._platform = platform;
			this._specialAngularTypes["IgxRowType"] = "RowType";
			this._specialAngularTypes["IgxCellType"] = "CellType";
		}

		protected override void EmitOnInitCall(string key, bool isJS)
		{
			base.EmitOnInitCall(key, isJS);
			// After whatever the base writes, each key also gets a parameterless call to its
			// camelified method appended to the init writer.
			this.OnInitWriter.WriteLine("this." + CodeGeneratingComponentRenderer.Camelify(key) + "();");
		}
		protected override void EmitOnViewInitCall(string key, bool isJS)
		{
			base.EmitOnViewInitCall(key, isJS);
			this.OnViewInitWriter.WriteLine("this." + CodeGeneratingComponentRenderer.Camelify(key) + "();");
		}

		/// <summary>
		/// Platform word put into package names; any target other than the three web platforms
		/// gives an empty string, which removes the platform word from the package name entirely.
		/// </summary>
		protected string PlatformLower
		{
			get
			{
				switch (this._platform)
				{
					case CodeGenerationTargetPlatforms.Angular:
						return "angular";
					case CodeGenerationTargetPlatforms.React:
						return "react";
					case CodeGenerationTargetPlatforms.WebComponents:
						return "webcomponents";
				}
				return "";
			}
		}

		/// <summary>
		/// Type-name prefix for the constructor's platform; unlike ComponentPrefix this reads
		/// _platform, not Result.Platform, and it is empty for non-web targets.
		/// </summary>
		protected string Prefix
		{
			get
			{
				switch (this._platform)
				{
					case CodeGenerationTargetPlatforms.Angular:
						return "Igx";
					case CodeGenerationTargetPlatforms.React:
						return "Igr";
					case CodeGenerationTargetPlatforms.WebComponents:
						return "Igc";
				}
				return "";
			}
		}

		protected override void WriteImport(CodeGeneratingImportManager importsWriter, string str )
		{
			base.WriteImport(importsWriter, str);

			CodeGeneratingRegexHelper r_Import = new CodeGeneratingRegexHelper("import {([^}]+)}\\s+from\\s+['\"]([^'\"]+)['\"]");
			// The string returned by Execute is discarded; the callback is used only to register
			// each import it matches.
			r_Import.Execute(str, (getGrp, start, length) =>
			{
				string exportNames = getGrp(1);
				string packageName = getGrp(2);
				// All three platform words are replaced in this order, so a package written for
				// any web platform ends up naming the target, e.g. on Angular
				// "igniteui-webcomponents-grids/grids" becomes "igniteui-angular-grids/grids".
				packageName = packageName.Replace("webcomponents", this.PlatformLower);
				packageName = packageName.Replace("react", this.PlatformLower);
				packageName = packageName.Replace("angular", this.PlatformLower);

				// Angular and React package names carry no "/grids" subpath, so it is stripped
				// before the Angular grids package is folded into the base package.
				if (PlatformLower == "angular" || PlatformLower == "react")
				{
					if (packageName.Contains("/grids"))
					{
						packageName = packageName.Replace("/grids", "");
					}
				}


				if (PlatformLower == "angular" && packageName.Contains("igniteui-angular-grids"))
				{
					packageName = packageName.Replace("igniteui-angular-grids", "igniteui-angular");
				}


				// Each comma-separated name is trimmed and re-prefixed; the three checks run in
				// sequence, but once a name carries the target prefix the later checks only
				// rewrite it to that same prefix.
				foreach (string exportName in exportNames.Split(','))
				{
					string export = exportName.Trim();
					
					if (export.StartsWith("Igc"))
					{
						export = this.Prefix + export.Substring(3);
					}

					if (export.StartsWith("Igr"))
					{
						export = this.Prefix + export.Substring(3);
					}

                    if (export.StartsWith("Igx"))
                    {
                        export = this.Prefix + export.Substring(3);
                    }

                    // This holds only with a React target, where imports drop the "Component"
                    // suffix: "IgcGridComponent" becomes "IgrGridComponent" and then "IgrGrid".
                    if (export.StartsWith("Igr") && export.EndsWith("Component"))
					{
						export = export.Substring(0, export.Length - "Component".Length);
					}

					// Inside the Angular package, row and cell types take their mapped names, and
					// any "Igx...EventArgs" name becomes "I...EventArgs" and is recorded, so
					// TransformHandlerCode maps the same name in handler bodies.
					if (packageName.Trim() == "igniteui-angular")
					{						
						if (_specialAngularTypes.ContainsKey(export.Trim()))
						{
							export = _specialAngularTypes[export.Trim()];
						}
						if (export.Trim().StartsWith("Igx") && export.Trim().EndsWith("EventArgs")) 
						{
							this._specialAngularTypes[export.Trim()] = export.Replace("Igx", "I");
							export = export.Replace("Igx", "I");
						}
					}
					
					importsWriter.AddPackageImport(packageName.Trim(), export.Trim());
				}
				return null;
			});
		}


		/// <summary>
		/// Suffix and prefix used to build the sender's type name; both switch on Result.Platform,
		/// and a platform that is not listed yields an empty string.
		/// </summary>
		protected virtual string ComponentSuffix
		{
			get
			{
				switch (this.Result.Platform)
				{
					case CodeGenerationTargetPlatforms.Angular:
						return "Component";
					case CodeGenerationTargetPlatforms.React:
						return "";
					case CodeGenerationTargetPlatforms.WebComponents:
						return "Component";
					case CodeGenerationTargetPlatforms.WindowsForms:
						return "";
					case CodeGenerationTargetPlatforms.WPF:
						return "";
					case CodeGenerationTargetPlatforms.Kotlin:
						return "";
					case CodeGenerationTargetPlatforms.Swift:
						return "";
				}
				return "";
			}
		}

		protected virtual string ComponentPrefix
		{
			get
			{
				switch (this.Result.Platform)
				{
					case CodeGenerationTargetPlatforms.Angular:
						return "Igx";
					case CodeGenerationTargetPlatforms.React:
						return "Igr";
					case CodeGenerationTargetPlatforms.WebComponents:
						return "Igc";
					case CodeGenerationTargetPlatforms.WindowsForms:
						return "Ultra";
					case CodeGenerationTargetPlatforms.WPF:
						return "Xam";
					case CodeGenerationTargetPlatforms.Blazor:
						return "Igb";
					case CodeGenerationTargetPlatforms.Kotlin:
						return "Iga";
					case CodeGenerationTargetPlatforms.Swift:
						return "Igs";
				}
				return "";
			}
		}

		/// <summary>
		/// The order of the rewrites matters: the constructor pass must run while the "Component"
		/// suffix is still present, before the prefix pass strips it on React.
		/// </summary>
		protected override string TransformHandlerCode(string str, string itemName)
		{
			// Matches a parameterless construction such as "new IgcGridComponent()"; on React a
			// component gets an empty props object, giving "new IgcGridComponent({})", which the
			// next pass renames to "new IgrGrid({})".
			CodeGeneratingRegexHelper r_New = new CodeGeneratingRegexHelper("(new Ig[crx])(\\w+)(\\(\\))");
			str = r_New.Execute(str, (getGroup, start, length) =>
			{
				string g1 = getGroup(1);
				string g2 = getGroup(2);
				string g3 = getGroup(3);

				//React component constructors get an empty props object
				if (this._platform == CodeGenerationTargetPlatforms.React && g2.EndsWith("Component"))
				{
					g3 = "({})";
				}

				return g1 + g2 + g3;
			});


			// Renames every Igc/Igr/Igx-prefixed word to the target prefix, including matches
			// inside longer identifiers. For example, "IgcGridComponent" gives g2 "Grid" and
			// suffix "Component", producing "IgxGridComponent" on Angular and "IgrGrid" on React;
			// on Angular, "IgcRowType" is looked up as "IgxRowType" and becomes "RowType".
			CodeGeneratingRegexHelper r1 = new CodeGeneratingRegexHelper("(Ig[crx])(\\w+)");
			str = r1.Execute(str, (getGroup, start, length) =>
			{
				string g1 = getGroup(1);
				string g2 = getGroup(2);

				string suffix = "";

				g1 = this.Prefix;
				if (g2.EndsWith("Component"))
				{
					suffix = "Component";
					g2 = g2.Substring(0, g2.Length - suffix.Length);
				}

				if (this._platform == CodeGenerationTargetPlatforms.Angular && this._specialAngularTypes.ContainsKey(g1 + g2 + suffix))
				{
					return this._specialAngularTypes[g1 + g2 + suffix];
				} 
				else
				{
					if (this._platform == CodeGenerationTargetPlatforms.React)
					{
						suffix = "";
					}
					return g1 + g2 + suffix;
				}



			});


			// A description lookup is replaced by "this." plus the generated field for that name;
			// when helper lookups are forced, or the result has no description for it, null is
			// returned instead of a replacement.
			CodeGeneratingRegexHelper r2 = new CodeGeneratingRegexHelper("CodeGenHelper\\.getDescription<([^>]+)>\\(\"([^\"]*)\"\\)");
			str = r2.Execute(str, (getGroup, start, length) =>
			{
				string g1 = getGroup(1);
				string g2 = getGroup(2);

				if (this.Result.HasDescription(g2) && !this.Result.GenerationOptions.ForceHelperLookups)
				{
					var desc = this.Result.GetDescriptionField(g2);

					return "this." + desc;
				}

				return null;
			});
			// Name lookups become direct member access using the quoted name, e.g.
			// findByName<T>("grid1") gives "this.grid1", unless helper lookups are forced.
			CodeGeneratingRegexHelper r3 = new CodeGeneratingRegexHelper("CodeGenHelper\\.findByName<([^>]+)>\\(\"([^\"]*)\"\\)");
			str = r3.Execute(str, (getGroup, start, length) =>
			{
				string g1 = getGroup(1);
				string g2 = getGroup(2);

				if (!this.Result.GenerationOptions.ForceHelperLookups)
				{

					return "this." + g2;
				}

				return null;
			});

			if (this._platform == CodeGenerationTargetPlatforms.React || this._platform == CodeGenerationTargetPlatforms.Angular)
			{
				if (str.Contains("CustomEvent<"))
				{
					// do a first search to see if the event args belong to a webgrid or a waffle - this determines the sender
					bool found = true;
					bool isReactWrapped = false;
					string senderType = "any";
					// The first tracked binding whose source is named itemName and carries
					// metadata decides the sender type; if none matches, senderType stays "any".
					foreach (var trackedBinding in this.Result.TrackedBindings)
					{
						if (trackedBinding.SourceRef != null && trackedBinding.SourceRef.Name == itemName && trackedBinding.MetaData != null)
						{
							var uxp = trackedBinding.MetaData;
							var propType = uxp.OwningType;
							string itemtype = CodeGenerationItemBuilder.GetItemTypeHelper(this.Result.Platform, uxp.OwningType, uxp.OwningContext, this.ComponentPrefix, this.ComponentSuffix);

							senderType = itemtype;
							found = true;
							// On React, a binding whose owning context has web-component tag
							// metadata marks the handler as wrapped, and then no sender parameter
							// is added.
							if (this._platform == CodeGenerationTargetPlatforms.React)
							{
								//if we're in react we handle it differently -- we detect with the decorator.
								isReactWrapped = uxp.OwningContext.GetMetadata("WebGrid", "__tagNameWC") != null ;
							}

							break;
						}

					}
					if (found)
					{

						string foundArgsName = null;
						if (this._platform == CodeGenerationTargetPlatforms.React)
						{
							foundArgsName = null;
							// Rewrites "(e: CustomEvent<X>)" to "(e: X)" when wrapped, and
							// otherwise to "(sender: T, e: X)", where T is the sender type found
							// above.
							CodeGeneratingRegexHelper r = new CodeGeneratingRegexHelper("\\((\\w*): CustomEvent<(\\w*)>\\)");
							str = r.Execute(str, (getGroup, start, length) =>
							{
								string g1 = getGroup(1);
								foundArgsName = g1;
								string g2 = getGroup(2);
								if (isReactWrapped)
								{
									return "(" + g1 + ": " + g2 + ")";
								} 
								else
								{
									return "(sender: " + senderType + ", " + g1 + ": " + g2 + ")";
								}
							});
						} 
						else
						{

							// On Angular the CustomEvent wrapper is removed, and for the captured
							// parameter name (the last one if several match) ".detail" accesses
							// are dropped, so "e.detail.row" becomes "e.row".
							CodeGeneratingRegexHelper r = new CodeGeneratingRegexHelper("\\((\\w*): CustomEvent<(\\w*)>\\)");
							str = r.Execute(str, (getGroup, start, length) =>
							{
								string g1 = getGroup(1);
								foundArgsName = g1;
								string g2 = getGroup(2);
								return "(" + g1 + ": " + g2 + ")";
							});

							if (foundArgsName != null)
							{
								CodeGeneratingRegexHelper rDetail = new CodeGeneratingRegexHelper("(" + foundArgsName + ")\\.detail");
								str = rDetail.Execute(str, (getGroup, start, length) =>
								{
									string g1 = getGroup(1);
									return "" + g1;
								});
							}
						}
					}
				}
			}
			// Turns a two-parameter sender signature into one destructured object: "(sender: T, e:
			// A)" becomes "({ sender, e }: { sender: T, e: A })".
			if (this._platform == CodeGenerationTargetPlatforms.Angular)
			{
				CodeGeneratingRegexHelper r = new CodeGeneratingRegexHelper("\\(sender:\\s*(\\w*),\\s*(\\w*): (\\w*)\\)");
				str = r.Execute(str, (getGroup, start, length) =>
				{
					string g1 = getGroup(1);
					string g2 = getGroup(2);
					string g3 = getGroup(3);
					return "({ sender, " + g2 + " }: { sender: " + g1 + ", " + g2 + ": " + g3 + " })";
				});
			}

			return str;
		}
	}
}
