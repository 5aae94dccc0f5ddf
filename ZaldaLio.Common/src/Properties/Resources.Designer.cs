namespace ZaldaLio.Common.Properties
{

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	public class Resources
	{

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if ((object.ReferenceEquals(resourceMan, null)))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZaldaLio.Common.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static global::System.Drawing.Bitmap LockIcon
		{
			get
			{
				object obj = ResourceManager.GetObject("_lock", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap accept
		{
			get
			{
				object obj = ResourceManager.GetObject("accept", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap add
		{
			get
			{
				object obj = ResourceManager.GetObject("add", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap drive
		{
			get
			{
                object obj = ResourceManager.GetObject("drive_database", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap edit
		{
			get
			{
				object obj = ResourceManager.GetObject("edit", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		public static global::System.Drawing.Bitmap AlvorioCharts
		{
			get
			{
				object obj = ResourceManager.GetObject("AlvorioCharts", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap epointlogo
		{
			get
			{
				object obj = ResourceManager.GetObject("epointlogo", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap err
		{
			get
			{
				object obj = ResourceManager.GetObject("err", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap exit
		{
			get
			{
				object obj = ResourceManager.GetObject("exit", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap export
		{
			get
			{
				object obj = ResourceManager.GetObject("export", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Help
		{
			get
			{
				object obj = ResourceManager.GetObject("Help", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap home
		{
			get
			{
				object obj = ResourceManager.GetObject("home", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap ie
		{
			get
			{
				object obj = ResourceManager.GetObject("ie", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap loading
		{
			get
			{
				object obj = ResourceManager.GetObject("loading", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap navToolBar
		{
			get
			{
				object obj = ResourceManager.GetObject("navToolBar", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap NewFile
		{
			get
			{
				object obj = ResourceManager.GetObject("NewFile", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap OpenFile
		{
			get
			{
                object obj = ResourceManager.GetObject("open_file", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap OtherTool
		{
			get
			{
				object obj = ResourceManager.GetObject("OtherTool", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap print
		{
			get
			{
				object obj = ResourceManager.GetObject("print", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Qusetion
		{
			get
			{
                object obj = ResourceManager.GetObject("help", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static string readme
		{
			get
			{
				return ResourceManager.GetString("readme", resourceCulture);
			}
		}

		internal static global::System.Drawing.Bitmap refresh
		{
			get
			{
				object obj = ResourceManager.GetObject("refresh", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap RepairEvn
		{
			get
			{
				object obj = ResourceManager.GetObject("RepairEvn", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap SaveFile
		{
			get
			{
				object obj = ResourceManager.GetObject("SaveFile", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap stop1
		{
			get
			{
				object obj = ResourceManager.GetObject("stop1", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Tips
		{
			get
			{
                object obj = ResourceManager.GetObject("tip", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Undo
		{
			get
			{
				object obj = ResourceManager.GetObject("Undo", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap up
		{
			get
			{
				object obj = ResourceManager.GetObject("up", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap Update
		{
			get
			{
				object obj = ResourceManager.GetObject("Update", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}

		internal static global::System.Drawing.Bitmap video
		{
			get
			{
				object obj = ResourceManager.GetObject("video", resourceCulture);
				return ((global::System.Drawing.Bitmap)(obj));
			}
		}
	}
}
