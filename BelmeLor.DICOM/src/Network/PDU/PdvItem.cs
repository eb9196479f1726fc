/*
 * Wraps a PDV fragment with the presentation context id that routes it and the transfer syntax
 * negotiated for that context. Reading from a stream takes a four-byte big-endian item length and
 * the context id, then hands the rest of the length to PdvFragment. The context id is also used to
 * look up the transfer syntax in the association result. Bytes rebuilds the same layout for
 * sending.
 */
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using System.IO;

namespace BelmeLor.DICOM.Network.PDU
{
    public class PdvItem
    {
        private DcmTransferSyntax _transferSyntax;

        /// <summary>
        /// association context で決まる
        /// </summary>
        public DcmTransferSyntax TransferSyntax
        {
            get { return _transferSyntax; }
        }

        private void SetTransferSyntax(DcmTransferSyntax transferSyntax) { _transferSyntax = transferSyntax; }

        private byte _preConId;

        /// <summary>
        /// P-DATA-TF PDV item - Presentation context id.
        /// 何番目のtransfer syntax,sop-classを表すか
        /// </summary>
        public byte PreConID
        {
            get { return this._preConId; }
        }

        private void SetPreConID(byte id) { this._preConId = id; }
        /// <summary>
        /// PDV fragment
        /// 
        /// Value field of PDU item.
        /// </summary>
        private PdvFragment _fragment;

        public PdvItem(DcmTransferSyntax transferSyntax, byte id, PdvFragment fragment)
        {
            this.SetTransferSyntax(transferSyntax);
            this.SetPreConID(id);
            this._fragment = fragment;
        }

        /// <summary>
        /// create as response.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="association"></param>
        public PdvItem(Stream input, DcmAssociateResult association)
        {
            // The length covers the context id and the whole fragment; for example, 10 means one
            // id byte and a 9-byte fragment made of a header plus 8 values.
            uint length = DcmStream.GetUint(input, PduItem.PDU_ENDIAN);
            if (length == 0)
                throw new InvalidDataException("PDV item length must include the presentation context id.");

            this.SetPreConID((byte)input.ReadByte());
            // What remains after the id byte is the fragment length, which PdvFragment reads
            // including its header.
            length--;
            // The lookup depends on PreConID being set two lines above.
            this.SetTransferSyntax(association.GeTransferSyntax(PreConID));

            this._fragment = new PdvFragment(input, length);
        }

        public byte[] Bytes
        {
            get
            {
                // Null, not an empty array, when no fragment is attached.
                if (_fragment == null) return null;

                byte[] values = _fragment.Bytes;

                DcmStream output = new DcmStream(PduItem.PDU_ENDIAN);

                //4byte length + context id + encoded fragments
                uint len = (uint)(values.Length + 1);
                output.Add(len);
                output.Add(new byte[] { PreConID });

                output.Add(values);

                return output.Bytes;
            }
        }
        public PdvFragment Fragment
        {
            get { return this._fragment; }
        }

        public string Dump()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.AppendLine(string.Format(T.E(482510338), PreConID));
            builder.AppendLine(T.E(482510352));

            // Requires TransferSyntax to be non-null.
            builder.AppendLine(string.Format(T.E(482510841), TransferSyntax.Description, TransferSyntax.Uid));

            if (_fragment != null)
            {
                builder.AppendLine(_fragment.Dump());
            }
            return builder.ToString();
        }
    }
}
