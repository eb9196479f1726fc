/*
 * Stores an RGB display color for an ROI with value equality: ==, !=, Equals and GetHashCode all
 * compare R, G and B. GetInstance reads tag (3006,002A) from a sequence item as a
 * backslash-separated string, the same format that ToString writes.
 */
using System;
using System.Linq;
using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.RT.StructureSet
{
    public class ROIColor
    {
        public int R { get; set; }
        public int G { get; set; }
        public int B { get; set; }

        public ROIColor()
        {
        }

        public ROIColor(int r, int g, int b)
        {
            R = r;
            G = g;
            B = b;
        }

        public ROIColor(ROIColor src)
        {
            R = src.R;
            G = src.G;
            B = src.B;
        }

        public override string ToString()
        {
            return $"{R}\\{G}\\{B}";
        }

        public static bool operator ==(ROIColor c1, ROIColor c2)
        {
            // The reference check comes first, so two nulls compare equal. If only one side is
            // null the result is false, and no member of a null object is read.
            if (ReferenceEquals(c1, c2))
                return true;
            if (c1 is null || c2 is null)
                return false;
            return c1.R == c2.R && c1.G == c2.G && c1.B == c2.B;
        }

        public static bool operator !=(ROIColor c1, ROIColor c2)
        {
            return !(c1 == c2);
        }

        /// <summary>
        /// 輪郭の色を取得する
        /// </summary>
        /// <param name="contour">輪郭</param>
        public static ROIColor GetInstance(SequenceItem contour)
        {
            // ROI Displayのタグ（3006,002A）
            DataElement displayElm = contour[0x3006, 0x002A];
            if (displayElm is null)
            {
                // なければ赤色にして戻り値に返す
                return new ROIColor(255, 0, 0);
            }

            // "0\\255\\0" becomes [0,255,0], and only the first three values are used. int.Parse
            // throws on a part that is not an integer, and fewer than three parts makes the
            // indexing throw.
            var colors = displayElm.GetString().Split('\\').Select(value => int.Parse(value)).ToList();
            return new ROIColor(colors[0], colors[1], colors[2]);
        }

        public override bool Equals(object obj)
        {
            return obj is ROIColor color &&
                   R == color.R &&
                   G == color.G &&
                   B == color.B;
        }

        /// <summary>
        /// Uses the same three components that Equals compares, so equal colors give equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(R, G, B);
        }
    }
}
