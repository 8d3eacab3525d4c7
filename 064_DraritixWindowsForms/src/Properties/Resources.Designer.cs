namespace Draritix.Windows.Forms.Properties {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

		internal Resources() {
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
                if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Microsoft.Windows.Controls_wpftk_exp.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Bitmap NormalBitmap {
			get {
				object obj = ResourceManager.GetObject("x", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap x_hover {
			get {
				object obj = ResourceManager.GetObject("x_hover", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
	}
}
