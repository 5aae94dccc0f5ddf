using System.Windows.Forms;
namespace ZaldaLio.Common
{
    using System;
	using System.IO;
	using System.Reflection;
	
		public class Reflect
		{
        public static System.Reflection.Assembly LoadAssembly(string AssemblyName)
        {
            Assembly loadedAssembly;

            try
            {
                // Program folder, without a trailing separator.
                string startup_path = Application.ExecutablePath;
                startup_path = Path.GetDirectoryName(startup_path);
                //类库路径
                if (AssemblyName.Contains("ZaldaLio.Common"))
                {
                    Assembly assmbly = Assembly.LoadFile(startup_path + @"\ZaldaLio.Common\" + AssemblyName + ".dll");
                    return assmbly;
                }
                else
                {
                    // A .dll beats an .exe of the same name; if neither exists, the bare path is
                    // loaded, fails, and null is returned.
                    string strPath = startup_path + "\\" + AssemblyName;

                    if (File.Exists(strPath + ".dll"))
                    {
                        strPath = strPath + ".dll";
                    }
                    else if (File.Exists(strPath + ".exe"))
                    {
                        strPath = strPath + ".exe";
                    }

                    Assembly assmbly = Assembly.LoadFile(strPath);
                    return assmbly;
                }
            }
            catch (Exception ex)
            {
                // Failures become a null result after Error.ErrorMsg; nothing is rethrown.
                Error.ErrorMsg(ex.Message); loadedAssembly = null;
            }
            
            return loadedAssembly;
        }

        public static object GetFormObject(string assemblyName, string formName)
        {
            object obj2 = null;

            try
            {
                // Loads by name via Assembly.Load, not LoadAssembly; an unknown type name yields
                // null, which CreateInstance rejects into the catch.
                obj2 = Activator.CreateInstance(Assembly.Load(assemblyName).GetType(formName));
            }
            catch (Exception exception)
            {
                MsgBox.ShowError("加载出错！\n" + exception.Message, exception);
            }

            return obj2;
        }

        public static object GetFormObject(string assemblyName, string formName, object[] args)
        {
            object obj2 = null;

            try
            {
                // A null from LoadAssembly throws here, so this dialog follows the error
                // LoadAssembly already reported.
                obj2 = Activator.CreateInstance(LoadAssembly(assemblyName).GetType(formName),args);
            }
            catch (Exception exception)
            {
                MsgBox.ShowError("加载出错！\n" + exception.Message, exception);
            }

            return obj2;
        }

        public static object GetFormObject_FromUrl(string FormUrl,object[] args)
        {
            object obj2 = null;
            string formName;
            string assemblyName;

            try
            {
                // FormUrl is "assembly;type", e.g. "Rpt;Rpt.MainForm"; a string without ';' throws
                // into the catch.
                formName = FormUrl.Split(';')[1];
                assemblyName = FormUrl.Split(';')[0];
                Assembly assmbly = Assembly.Load(assemblyName);
                Type typ = assmbly.GetType(formName);

                obj2 = Activator.CreateInstance(typ,args);
            }
            catch (Exception exception)
            {
                MsgBox.ShowError("加载出错！\n" + exception.Message, exception);
            }

            return obj2;
        }
	}
	
}
