/*
 * Holds one structure set contour as a geometric type and an ordered list of 3D points parsed from
 * a contour sequence item. GetInstance builds the point list from the flat data string and adopts
 * that list whole. The copy constructor instead rebuilds each point into a new list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BelmeLor.DICOM.RT.StructureSet
{
    public class RTContour
    {
        private RTContour()
        {

        }

        public RTContour(RTContour src)
        {
            this.GeometricType = src.GeometricType;
            // Each point goes through Add, which wraps it in a new ContourCoordinate, so the copy
            // shares no point instances with src.
            src.Coordinates.ForEach(coordinate => this.Add(coordinate));
        }

        public static RTContour GetInstance(DICOM.Data.SequenceItem contour)
        {
            // The code is read without its padding space, e.g. "CLOSED_PLANAR".
            var geometricType = contour[0x3006, 0x0042].GetString().Trim();

            var pointsNumberInContour = contour[0x3006, 0x0046].GetInt();

            // The values are separated by backslashes and parsed with the invariant culture, then
            // taken three at a time. With a count of 2, indices 0 to 5 give (x,y,z) twice. Extra
            // values are skipped, and too few throw ArgumentOutOfRangeException.
            var doublePoints = contour[0x3006, 0x0050].GetString().Split('\\').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToList();
            var coordinates = new List<ContourCoordinate>();
            for (var pointNumber = 0; pointNumber < pointsNumberInContour; pointNumber++)
            {
                var x = doublePoints[3 * pointNumber];
                var y = doublePoints[3 * pointNumber + 1];
                var z = doublePoints[3 * pointNumber + 2];
                var coordinate = new ContourCoordinate(x, y, z);
                coordinates.Add(coordinate);
            }


            var rtContour = new RTContour();
            rtContour.SetCoordinates(coordinates);
            rtContour.GeometricType = geometricType;
            return rtContour;
        }




        //幾何学的タイプ
        private string _geometricType;
        public string GeometricType
        {
            get { return _geometricType; }
            set { _geometricType = value; }
        }



        private List<ContourCoordinate> _coordinates = new List<ContourCoordinate>();
        /// <summary>
        /// The live list is returned, so changes made by callers alter this contour.
        /// </summary>
        public List<ContourCoordinate> Coordinates
        {
            get { return _coordinates; }
        }

        private void SetCoordinates(List<ContourCoordinate> coordinates)
        {
            _coordinates = coordinates;
        }

        private void Add(ContourCoordinate coordinate)
        {
            this.Coordinates.Add(new ContourCoordinate(coordinate));
        }
    }
}
