namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// Value multiplicity of an element, as the dictionary writes it ("1", "1-n", "3", "2-2n", ...).
    /// </summary>
    public class VM
    {
        private readonly string _text;

        public VM(string vm)
        {
            _text = vm ?? string.Empty;
        }

        public static VM Parse(string vm)
        {
            return new VM(vm);
        }

        /// <summary>
        /// True when more than one value is allowed; "1", and an empty or unknown ("?") VM, allow one.
        /// </summary>
        public bool Multiplicity
        {
            get
            {
                string text = _text.Trim();
                return text.Length != 0 && text != "1" && text != "?";
            }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
