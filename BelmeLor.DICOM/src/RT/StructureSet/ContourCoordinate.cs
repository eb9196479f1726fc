/*
 * Holds a point in patient coordinates and turns a pixel position (column x, row y) in an image
 * into one, by scaling with the pixel spacing and adding the image position. The DcmFile overload
 * only reads width, height, position and spacing from the file before calling the general
 * overload. ToString joins X, Y and Z with backslashes in round-trip format.
 */
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.RT.StructureSet
{
    public class ContourCoordinate
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public ContourCoordinate(double x, double y, double z) { X = x; Y = y; Z = z; }
        public ContourCoordinate(ContourCoordinate src) { X = src.X; Y = src.Y; Z = src.Z; }

        public static ContourCoordinate ToContourCoordinate(DcmFile dcm, double x, double y)
        {
            return ToContourCoordinate(dcm.Width, dcm.Height, dcm.ImagePositionPatient, dcm.PixelSpacing, x, y);
        }

        public static ContourCoordinate ToContourCoordinate(int width, int height, double[] origin, double[] spacing, double x, double y)
        {
            // The ratio is multiplied back by the same width, so the result is x * spacing[0] +
            // origin[0]. For example, x=256, width=512, spacing 0.5 and origin -128 give 0.5 * 512
            // * 0.5 - 128 = 0. Z is always origin[2].
            var xPosRatio = x / width;
            var yPosRatio = y / height;

            var xCoordinate = (width * spacing[0] * xPosRatio) + origin[0]; // DICOM添字は左上始まりなので、-の要素は不要
            var yCoordinate = (height * spacing[1] * yPosRatio) + origin[1];

            return new ContourCoordinate(xCoordinate, yCoordinate, origin[2]);
        }

        public override string ToString()
        {
            return $"{X.ToString("R")}\\{Y.ToString("R")}\\{Z.ToString("R")}";
        }
    }
}
