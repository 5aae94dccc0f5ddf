/*
 * Static helpers for a WinForms tool. They copy a project database through ImportCommon, build an
 * ACE OLEDB connection string for an Access file, check whether text is a number, a date/time or a
 * name made only of allowed characters, and create forms by name. The form factories look the type
 * up in the table on the shared ConvertContext.Instance, and the region overload can replace that
 * instance first. When form creation fails, a message box is shown and null is returned.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ZaldaLio.Common;
using System.Text.RegularExpressions;
using Alvorio.ZTB.Core;

namespace GalneNix.Bizlogic
{
    public class  Common
    {
        public static void GenProjectFile(string path)
        {
            

            ImportCommon.CopyDB(path);
        }
        public static void GenProjectFile2(string path)
        {


            ImportCommon.CopyDB2(path);
        }
        public static string GetConnStr(string AccessPath,string Password="")
        {
            // An empty Password still emits the key, as "Jet OLEDB:Database Password=;".
            return "Provider=Microsoft.ACE.OLEDB.12.0;Data Source="+AccessPath+";Jet OLEDB:Database Password="+Password+";";
        }
        public static bool IsNumber(string strNumber)
        {
            try
            {
                decimal d;
                // TryParse returns false instead of throwing on null or bad text, so "12.5" gives
                // true and "abc" gives false.
                return decimal.TryParse(strNumber, out d);
            }
            catch
            {

                return false;
            }

        }
        public static bool IsTime(string strNumber)
        {
            try
            {
                DateTime d;
                // Text containing a period is rejected even when it parses as a date or time.
                if (DateTime.TryParse(strNumber, out d) && !strNumber.Contains("."))
                {
                    return true;
                }
                return false;
            }
            catch
            {

                return false;
            }
        }

        public static bool IsExitOtherChar(string str)
        {



            // 包含英文字母  数字  _ 中文 《》 【 】 （）
            string pattern = @"^[a-zA-Z0-9\u4e00-\u9fa5\【\】\（\）\、\[\]\ \《\》_\-\“\”\——-]+$";
            // Null or empty text counts as having no disallowed characters.
            if (string.IsNullOrEmpty(str)) return false;

            // True when any character lies outside the allowed set, so "ab@c" gives true and
            // "ab_1" gives false.
            return !Regex.IsMatch(str, pattern);




        }

        public  object GetFrm(string frmName)
        {
           // Overload resolution prefers the two-argument GetFrm, and null args makes Activator
           // use the parameterless constructor.
           return this.GetFrm(frmName, null);
        }
        public object GetFrm(string frmName, string[] args,string diqu="")
        {

            object objectForm = null;
            try
            {

                // A non-empty region replaces the shared instance, so later lookups without a
                // region also use it.
                if (diqu!="")
                {
                  
                    ConvertContext.Instance = ConvertContext.CreateInstance(diqu);
                }
              
               // An unknown name or a constructor that doesn't fit args throws here or on the next
               // line, and the catch leaves objectForm null.
               Type formType = ConvertContext.Instance.FormTypelst[frmName];
                objectForm = Activator.CreateInstance(formType, args);
            }
            catch (Exception ex)
            {
                MsgBox.ShowError("请检查窗口名称是否存在\n\n异常信息：" + ex.Message, ex);
            }
            return objectForm;
        }
         public object GetFrm(string frmName, string[] args )
        {

            object objectForm = null;
            try
            {

                Type formType = ConvertContext.Instance.FormTypelst[frmName];
                objectForm = Activator.CreateInstance(formType, args);
            }
            catch (Exception ex)
            {
                // Unlike the region overload, this message also appends the requested form name.
                MsgBox.ShowError("请检查窗口名称是否存在\n\n异常信息：" + ex.Message+frmName, ex);
            }
            return objectForm;
        }
 
    }
}
