using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BelmeLor.Common.Helper
{
    /// <summary>
    /// 文件操作帮助类
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 枚举大型文本文件所有行
        /// </summary>
        /// <param name="file"> 大型文本文件 </param>
        /// <returns> 文件内容 </returns>
        public static IEnumerable<string> EnumerateLargeFileLines(string file)
            => EnumerateLargeFileLines(file, FileShare.Read, 1 << 20, Encoding.UTF8);

        /// <summary>
        /// 枚举大型文本文件所有行
        /// </summary>
        /// <param name="file"> 大型文本文件 </param>
        /// <param name="fileShare"> 共享类型 </param>
        /// <param name="bufferSize"> 缓冲池大小 </param>
        /// <param name="encoding"> 编码类型 </param>
        /// <returns> 文件内容 </returns>
        public static IEnumerable<string> EnumerateLargeFileLines(string file, FileShare fileShare, int bufferSize, Encoding? encoding = null)
        {
            // This is an iterator, so the file is opened on the first MoveNext, not on the call,
            // and is closed when enumeration ends or the enumerator is disposed.
            using var fs = new FileStream(file, FileMode.Open, FileAccess.Read, fileShare);
            using var sr = new StreamReader(fs, encoding ?? Encoding.UTF8);
            string? line;
            // ReadLine strips line terminators and returns null only at end of stream.
            while ((line = sr.ReadLine()) != null)
            {
                yield return line;
            }
        }
    }
}
