using System;
using System.Reflection;

namespace BelmeLor.Common.Helper
{
    /// <summary>
    /// 程序集信息帮助类
    /// </summary>
    public static class AssemblyHelper
    {
        /// <summary>
        /// 取程序集的信息版本（AssemblyInformationalVersion），没有时取程序集版本
        /// </summary>
        /// <param name="assembly"> 程序集 </param>
        /// <returns> 版本字符串 </returns>
        public static string GetAssemblyInfoVersion(Assembly assembly)
        {
            return assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                ?? assembly.GetName().Version?.ToString()
                ?? string.Empty;
        }

        /// <summary>
        /// 取程序集的说明：产品名、版本、版权（版本信息框用）
        /// </summary>
        /// <param name="assembly"> 程序集 </param>
        /// <returns> 多行文本 </returns>
        public static string GetAssemblyInfo(this Assembly assembly)
        {
            string product = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name;
            string copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright;
            return $"{product}{Environment.NewLine}Ver. {GetAssemblyInfoVersion(assembly)}{Environment.NewLine}{copyright}".TrimEnd();
        }
    }
}
