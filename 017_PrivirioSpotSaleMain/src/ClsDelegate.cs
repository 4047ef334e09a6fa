using System;
using COM.Model;

namespace Privirio.SpotSale.Main
{
    /// <summary>
    /// 重新登陆委托
    /// </summary>
    public delegate void ReloginDelegate(string str);


    /// <summary>
    /// 重置快捷键委托
    /// </summary>
    public delegate Boolean ResetHotKeyDelegate();

}
