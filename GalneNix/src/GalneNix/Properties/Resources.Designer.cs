using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace GalneNix.Properties
{
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
  [DebuggerNonUserCode]
  public class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static ResourceManager ResourceManager
    {
      get
      {
        object obj = Resources.resourceMan;
        if (obj == null)
        {
          ResourceManager resourceManager = new ResourceManager("GalneNix.Properties.Resources", typeof (Resources).Assembly);
          Resources.resourceMan = resourceManager;
          obj = resourceManager;
        }
        return (ResourceManager) obj;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static CultureInfo Culture
    {
      get
      {
        return Resources.resourceCulture;
      }
      set
      {
        Resources.resourceCulture = value;
      }
    }

    public static Bitmap _1
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject("1", Resources.resourceCulture);
      }
    }

    public static Bitmap _10
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_10), Resources.resourceCulture);
      }
    }

    public static Bitmap _13
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_13), Resources.resourceCulture);
      }
    }

    public static Bitmap _2
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject("2", Resources.resourceCulture);
      }
    }

    public static Bitmap _3
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject("3", Resources.resourceCulture);
      }
    }

    public static Bitmap _4
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject("4", Resources.resourceCulture);
      }
    }

    public static Bitmap _5
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_5), Resources.resourceCulture);
      }
    }

    public static Bitmap _6
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_6), Resources.resourceCulture);
      }
    }

    public static Bitmap _7
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_7), Resources.resourceCulture);
      }
    }

    public static Bitmap _8
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_8), Resources.resourceCulture);
      }
    }

    public static Bitmap _81
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_81), Resources.resourceCulture);
      }
    }

    public static Bitmap _9
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (_9), Resources.resourceCulture);
      }
    }

    public static Bitmap btndcbb
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (btndcbb), Resources.resourceCulture);
      }
    }

    public static Bitmap CheckOK
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (CheckOK), Resources.resourceCulture);
      }
    }

    public static Bitmap choosepdf
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (choosepdf), Resources.resourceCulture);
      }
    }

    public static Bitmap Pldr
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject(nameof (Pldr), Resources.resourceCulture);
      }
    }

    public static string TableInfo
    {
      get
      {
        return Resources.ResourceManager.GetString(nameof (TableInfo), Resources.resourceCulture);
      }
    }

    public static string TableInfoXSD
    {
      get
      {
        return Resources.ResourceManager.GetString(nameof (TableInfoXSD), Resources.resourceCulture);
      }
    }

    public static string TableStructXSD
    {
      get
      {
        return Resources.ResourceManager.GetString(nameof (TableStructXSD), Resources.resourceCulture);
      }
    }

    public static Bitmap 帮助文件
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject("帮助文件", Resources.resourceCulture);
      }
    }

    public static Bitmap 招标模版
    {
      get
      {
        return (Bitmap) Resources.ResourceManager.GetObject("招标模版", Resources.resourceCulture);
      }
    }
  }
}
