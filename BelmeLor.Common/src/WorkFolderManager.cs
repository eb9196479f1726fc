/*
 * Passes each source path through CopyAsWorkFile lazily, yielding one result per source in input
 * order.
 */
using System;
using System.Collections.Generic;

namespace BelmeLor.Common
{
    // 工作文件夹管理器
    public partial class WorkFolderManager : IDisposable
    {
        // 加入一组文件到工作文件夹
        public IEnumerable<string> CopyAs(IEnumerable<string> srcs)
        {
            foreach (var src in srcs)
            {
                // No call runs until the caller enumerates, and enumerating twice calls
                // CopyAsWorkFile again for every source.
                yield return CopyAsWorkFile(src);
            }
        }
    }
}
