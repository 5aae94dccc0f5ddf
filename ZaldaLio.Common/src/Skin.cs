using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;



namespace ZaldaLio.Common
{
    /// <summary>
    /// 界面样式
    /// </summary>
    public class Skin
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangeSkin(SkinType st)
        {
            // ChangeSkin applies nothing, so any SkinType leaves the current look unchanged.
        }

        /// <summary>
        /// RemoveSkin has no body, so calling it changes nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		 public static void RemoveSkin()
        {
           
        }

       

    }

	/// <summary>
	/// Style only holds screen colours and a skin name; every setter stores its value as given,
	/// with no checking or side effects.
	/// </summary>
	public class Style
	{
		/// <summary>
		/// 背景色
		/// </summary>
		private Color _BackColor;
		/// <summary>
		/// 工具栏背景色
		/// </summary>
		private Color _BackGroupColor;
		/// <summary>
		/// 表格字体颜色
		/// </summary>
		private Color _ForeCoor;
		/// <summary>
		/// 行间隔色
		/// </summary>
		private Color _RowColor;
		/// <summary>
		/// 背景色
		/// </summary>
		private Color _SelectBackColor;
		/// <summary>
		/// 选中后字体色
		/// </summary>
		private Color _SelectForeColor;

		/// <summary>
		/// Until set, SkinName is null and every colour is Color.Empty, so readers should treat
		/// those as "not set".
		/// </summary>
		private string _SkinName;


		#region 属性
		public Color BackColor
		{
			get { return _BackColor; }
			set { _BackColor = value; }
		}

		public Color BackGroupColor
		{
			get { return _BackGroupColor; }
			set { _BackGroupColor = value; }
		}

		public Color ForeCoor
		{
			get { return _ForeCoor; }
			set { _ForeCoor = value; }
		}

		public Color RowColor
		{
			get { return _RowColor; }
			set { _RowColor = value; }
		}

		public Color SelectBackColor
		{
			get { return _SelectBackColor; }
			set { _SelectBackColor = value; }
		}

		public Color SelectForeColor
		{
			get { return _SelectForeColor; }
			set { _SelectForeColor = value; }
		}

		public string SkinName
		{
			get { return _SkinName; }
			set { _SkinName = value; }
		}

		#endregion
	}
}
