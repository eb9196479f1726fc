using System;
using System.Collections.Generic;
using System.Linq;

namespace BelmeLor.Common.Helper
{
    public static class ArrayHelper
    {
        #region 数组的交、差、并、去重操作

        /// <summary>
        /// 对两个数组返回交集的索引
        /// </summary>
        /// <typeparam name="T"> 对象 </typeparam>
        /// <param name="srcArray"> 数组1 </param>
        /// <param name="dstArray"> 数组2 </param>
        /// <returns> 索引 </returns>
        public static int[] ArrayGetIntersectIndex<T>(T[] srcArray, T[] dstArray)
        {
            // Intersect is deferred and yields each common item once, in srcArray order; it runs
            // twice here, once for Count() and once for the loop.
            var arrayList = srcArray.Intersect(dstArray);
            var indexArray = new int[arrayList.Count()];
            var i = 0;
            foreach (var item in arrayList)
            {
                // IndexOf gives the first position only, so for src {a,b,a,c} and dst {a,c} the
                // result is {0,3}.
                indexArray[i] = Array.IndexOf(srcArray, item);
                i++;
            }

            return indexArray;
        }

        /// <summary>
        /// 两个数组返回交集的数据集
        /// </summary>
        /// <typeparam name="T"> 对象 </typeparam>
        /// <param name="srcArray"> 数组1 </param>
        /// <param name="dstArray"> 数组2 </param>
        /// <returns> 数据集 </returns>
        public static IEnumerable<T> ArrayGetIntersect<T>(T[] srcArray, T[] dstArray)
        {
            // The result is deferred: later changes to either array show up when it is enumerated.
            return srcArray.Intersect(dstArray);
        }
        #endregion
    }



}
