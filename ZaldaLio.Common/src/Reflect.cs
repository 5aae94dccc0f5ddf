/*
 * Loads assemblies from the program folder and creates objects from type names by reflection,
 * returning null after any failure. LoadAssembly works out a file path itself and reports failures
 * only through Error.ErrorMsg. The GetFormObject methods load through LoadAssembly or
 * Assembly.Load and show an error box on failure.
 */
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
                    // Names containing ZaldaLio.Common are looked up in a subfolder of that name,
                    // with .dll always appended.
                    return Assembly.LoadFile(startup_path + @"\ZaldaLio.Common\" + AssemblyName + ".dll");
                }
                else
                {
                    string strPath = startup_path + "\\" + AssemblyName;

                    // .dll is tried before .exe. If neither file exists, the path stays without an
                    // extension and LoadFile throws, which the catch turns into a null return.
                    if (File.Exists(strPath + ".dll"))
                    {
                        strPath = strPath + ".dll";
                    }
                    else if (File.Exists(strPath + ".exe"))
                    {
                        strPath = strPath + ".exe";
                    }

                    return Assembly.LoadFile(strPath);
                }
            }
            catch (Exception ex)
            {
                Error.ErrorMsg(ex.Message); loadedAssembly = null;
            }
            
            return loadedAssembly;
        }

        public static object GetFormObject(string assemblyName, string formName)
        {
            object formObject = null;

            try
            {
                // Assembly.Load uses normal runtime resolution by name, not the folder rules of
                // LoadAssembly. An unknown type name makes GetType return null, and CreateInstance
                // then throws into the catch.
                formObject = Activator.CreateInstance(Assembly.Load(assemblyName).GetType(formName));
            }
            catch (Exception exception)
            {
                MsgBox.ShowError("加载出错！\n" + exception.Message, exception);
            }

            return formObject;
        }

        public static object GetFormObject(string assemblyName, string formName, object[] args)
        {
            object formObject = null;

            try
            {
                // If LoadAssembly failed, it has already reported the failure and returned null.
                // GetType then throws here, so the error box follows that first report.
                formObject = Activator.CreateInstance(LoadAssembly(assemblyName).GetType(formName),args);
            }
            catch (Exception exception)
            {
                MsgBox.ShowError("加载出错！\n" + exception.Message, exception);
            }

            return formObject;
        }

        public static object GetFormObject_FromUrl(string FormUrl,object[] args)
        {
            object formObject = null;
            string formName;
            string assemblyName;

            try
            {
                // FormUrl is "assembly;type": "Lib;Lib.MainForm" gives assembly Lib and type
                // Lib.MainForm. Without a semicolon, index 1 throws into the catch.
                formName = FormUrl.Split(';')[1];
                assemblyName = FormUrl.Split(';')[0];
                Assembly assmbly = Assembly.Load(assemblyName);
                Type typ = assmbly.GetType(formName);

                formObject = Activator.CreateInstance(typ,args);
            }
            catch (Exception exception)
            {
                MsgBox.ShowError("加载出错！\n" + exception.Message, exception);
            }

            return formObject;
        }
	}
	
}
