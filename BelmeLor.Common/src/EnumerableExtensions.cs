using System;
using System.Collections.Generic;

namespace BelmeLor.Common
{
    /// <summary>
    /// 序列扩展方法
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// 对序列的每个元素执行操作
        /// </summary>
        /// <param name="source"> 序列 </param>
        /// <param name="action"> 操作 </param>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }
    }
}
