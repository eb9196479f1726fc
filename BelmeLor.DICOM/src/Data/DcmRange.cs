using BelmeLor.DICOM.IO;
using System;
using System.Linq;

namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// Holds a From and To pair; nothing checks that From is less than or equal to To.
    /// </summary>
    public class DcmRange<Type>
    {
        public DcmRange(Type from, Type to)
        {
            this.From = from;
            this.To = to;
        }

        /// <summary>
        /// Single value range where From and To are the same.
        /// </summary>
        public DcmRange(Type value)
        {
            this.From = this.To = value;
        }

        private Type _from;
        public Type From
        {
            get { return _from; }
            set { _from = value; }
        }

        private Type _to;
        public Type To
        {
            get { return _to; }
            set { _to = value; }
        }
    }
}
