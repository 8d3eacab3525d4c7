/*
 * Adapts template snippets and their imports to the Angular, React or Web Components target given
 * at construction. WriteImport and the prefix and platform properties follow the same rules as the
 * handler emitter: package and exported names are re-targeted and registered with the import
 * manager, and Angular event-args names are recorded in _specialAngularTypes.
 * TransformTemplateCode then renames prefixed types, resolves description and name lookups, and on
 * Angular destructures sender parameters. Unlike the handler transform, it leaves constructor
 * calls and CustomEvent parameters alone.
 */
using Infragistics.USF.SourceParser;
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.WasmToolkit;
using Infragistics.Controls.CodeGen;
using System.ComponentModel;

using System.Security.Cryptography;
using Infragistics.Offscreen.Shapes;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Controls.Description
{
	internal class TSCodeGeneratingComponentRendererTemplateEmitter : CodeGeneratingComponentRendererTemplateEmitter
	{
		private CodeGenerationTargetPlatforms _platform;
		/// <summary>
		/// Angular renames, seeded with the row and cell types and extended by WriteImport;
		/// TransformTemplateCode on this instance reads them, so imports written earlier affect
		/// templates transformed later.
		/// </summary>
		Dictionary<string, string> _specialAngularTypes = new Dictionary<string, string>();

		public TSCodeGeneratingComponentRendererTemplateEmitter(CodeGenerationRendererOptions options, CodeGeneratingRendererResult result, CodeGenerationTargetPlatforms platform)
			: base(options, result)
		{
			this._platform = platform;
			this._specialAngularTypes["IgxRowType"] = "RowType";
			this._specialAngularTypes["IgxCellType"] = "CellType";
		}

		/// <summary>
		/// Returns an empty string for non-web targets, which removes the platform word from
		/// rewritten package names.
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
			// The value returned by Execute is discarded; matches are processed only to register
			// imports.
			r_Import.Execute(str, (getGrp, start, length) =>
			{

				string exportNames = getGrp(1);
				string packageName = getGrp(2);
				packageName = packageName.Replace("webcomponents", this.PlatformLower);
				packageName = packageName.Replace("react", this.PlatformLower);
				packageName = packageName.Replace("angular", this.PlatformLower);

				if (PlatformLower == "angular" || PlatformLower == "react")
				{
					if (packageName.Contains("/grids"))
					{
						packageName = packageName.Replace("/grids", "");
					}
				}


				if (PlatformLower == "angular" && packageName.Contains("igniteui-angular-grids"))
				{
					//for angular we consolidated the just the description namespace with the main assembly
					packageName = packageName.Replace("igniteui-angular-grids", "igniteui-angular");
				}


				// Each name is trimmed and given the target prefix; once a name carries that
				// prefix, the later checks only rewrite it to the same prefix.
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

                    // With a React target, names end up as "Igr..." and lose a trailing
                    // "Component", e.g. "IgcGridComponent" becomes "IgrGrid".
                    if (export.StartsWith("Igr") && export.EndsWith("Component"))
					{
						export = export.Substring(0, export.Length - "Component".Length);
					}

					if (packageName.Trim() == "igniteui-angular")
					{						
						if (_specialAngularTypes.ContainsKey(export.Trim()))
						{
							export = _specialAngularTypes[export.Trim()];
						}
						// Angular event-args types are imported as "I...EventArgs" and remembered,
						// so the same name in template code is mapped through the dictionary.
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


		protected override string TransformTemplateCode(string key, string str)
		{

			// Same prefix pass as for handlers: "IgcGridComponent" becomes "IgxGridComponent" on
			// Angular, "IgrGrid" on React, and stays "IgcGridComponent" on Web Components.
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


			CodeGeneratingRegexHelper r2 = new CodeGeneratingRegexHelper("CodeGenHelper\\.getDescription<([^>]+)>\\(\"([^\"]*)\"\\)");
			str = r2.Execute(str, (getGroup, start, length) =>
			{
				string g1 = getGroup(1);
				string g2 = getGroup(2);

				// The lookup is replaced with the generated description field only when one exists
				// and helper lookups are not forced; otherwise null is returned.
				if (this.Result.HasDescription(g2) && !this.Result.GenerationOptions.ForceHelperLookups)
				{
					var desc = this.Result.GetDescriptionField(g2);

					return "this." + desc;
				}

				return null;
			});
			CodeGeneratingRegexHelper r3 = new CodeGeneratingRegexHelper("CodeGenHelper\\.findByName<([^>]+)>\\(\"([^\"]*)\"\\)");
			str = r3.Execute(str, (getGroup, start, length) =>
			{
				string g1 = getGroup(1);
				string g2 = getGroup(2);

				// For example, findByName<T>("grid1") becomes "this.grid1" unless helper lookups
				// are forced.
				if (!this.Result.GenerationOptions.ForceHelperLookups)
				{

					return "this." + g2;
				}

				return null;
			});

			// On Angular, "(sender: T, e: A)" becomes "({ sender, e }: { sender: T, e: A })".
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
