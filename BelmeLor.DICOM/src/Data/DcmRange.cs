/*
 * Holds a generic pair of bounds, From and To. The one-argument constructor sets both to the same
 * value, giving a single-value range. No order between the bounds is checked.
 */
namespace BelmeLor.DICOM.Data
{
    public class DcmRange<T>
    {
        public DcmRange(T from, T to)
        {
            this.From = from;
            this.To = to;
        }

        public DcmRange(T value)
        {
            this.From = this.To = value;
        }

        private T _from;
        public T From
        {
            get { return _from; }
            set { _from = value; }
        }

        private T _to;
        public T To
        {
            get { return _to; }
            set { _to = value; }
        }
    }
}
