using System;
using System.Collections.Generic;
using System.Linq;

namespace BelmeLor.Common.Helper
{
    /// <summary>
    /// 文本助手类
    /// </summary>
    public static class TextHelper
    {
        /// <summary>
        /// 将字符串按分隔符拆分，并用填充字符串补足到指定行数
        /// </summary>
        /// <param name="input"> 输入字符串 </param>
        /// <param name="separator"> 分隔符 </param>
        /// <param name="count"> 行数，-1 表示不补足 </param>
        /// <param name="padding"> 填充字符串 </param>
        /// <returns></returns>
        public static IEnumerable<string> SplitText(string input, string separator, int count, string padding)
        {
            // An empty input still gives one empty element, so it counts as one line.
            var strArray = input.Split(separator, StringSplitOptions.None);
            if (count == -1)
            {
                foreach (var src in strArray)
                {
                    yield return src;
                }
            }
            else
            {
                var returned = 0;
                foreach (var src in strArray)
                {
                    yield return src;
                    returned++;
                }

                // For "a,b" split on "," with count 4, this yields a, b, padding, padding. If
                // there are more parts than count, all parts are yielded and no padding.
                foreach (var _ in Enumerable.Range(0, Math.Max(0, count - returned)))
                {
                    yield return padding;
                }
            }
        }
    }
}
