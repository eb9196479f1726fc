using System;
using System.Collections.Generic;

namespace BelmeLor.Common
{
    /// <summary>
    /// 字典扩展方法
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// 取得键对应的值；没有时用 factory 创建、加入并返回
        /// </summary>
        /// <param name="dictionary"> 字典 </param>
        /// <param name="key"> 键 </param>
        /// <param name="factory"> 创建值的函数 </param>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> factory)
        {
            if (!dictionary.TryGetValue(key, out var value))
            {
                value = factory(key);
                dictionary.Add(key, value);
            }
            return value;
        }
    }
}
