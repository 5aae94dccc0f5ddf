using System;
using System.Windows.Forms;

namespace ObraVan
{
    //回调函数，当Windows消息处理层执行挂接函数时调用你提供的该类型的回调函数
    internal delegate void CallBack(int wXceedMessage, IntPtr lParam);
}
