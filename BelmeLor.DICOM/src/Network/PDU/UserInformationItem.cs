/*
 * Holds the user information sub-items of an association: maximum PDU length, implementation class
 * UID and name, and optional asynchronous operation limits. Bytes encodes them as a run of
 * sub-items, each through PduFragmentItem.GetItemBytes. The stream constructor parses such a run
 * back, keeping the maximum length and the two implementation strings. Setting either async
 * counter also turns on EnableNegotiateAsync, which decides whether the async sub-item is written.
 */
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;
using System;
using System.IO;
using System.Text;

namespace BelmeLor.DICOM.Network.PDU
{
    public class UserInformationItem
    {
        /// <summary>
        /// Sub-item type ids, used both when encoding and when matching parsed sub-items.
        /// </summary>
        public static readonly byte USERDATA_ID = 0x50;
        public static readonly byte IMPLEMENTATION_CLASS_UID_ID = 0x52;
        public static readonly byte IMPLEMENTATION_CLASS_NAME_ID = 0x55;
        public static readonly byte MAXIMUM_PDU_ID = 0x51;
        public static readonly byte NEGOTIATEASYNC_ID = 0x53;

        /// <summary>
        /// Not readonly: it is the default used by the parameterless constructor, so changing it
        /// affects items created afterwards.
        /// </summary>
        public static uint MAXIMUM_PDU = 65536;

        private uint _maximumPduLength;
        public uint MaximumPduLength
        {
            get { return this._maximumPduLength; }
            set { this._maximumPduLength = value; }
        }

        private bool _enableNegotiateAsync;
        public bool EnableNegotiateAsync
        {
            get { return this._enableNegotiateAsync; }
            set { this._enableNegotiateAsync = value; }
        }

        /// <summary>
        /// max async send data.  zero means no max
        /// </summary>
        private ushort _asyncOpsInvoked;
        /// <summary>
        /// Setting this, even to zero, marks async negotiation as enabled.
        /// </summary>
        public ushort AsyncOpsInvoked
        {
            get { return this._asyncOpsInvoked; }
            set
            {
                this._asyncOpsInvoked = value;
                EnableNegotiateAsync = true;
            }
        }
        /// <summary>
        /// max async receive data.  zero means no max
        /// </summary>
        private ushort _asyncOpsPerformed;

        public ushort AsyncOpsPerformed
        {
            get { return this._asyncOpsPerformed; }
            set
            {
                this._asyncOpsPerformed = value;
                EnableNegotiateAsync = true;
            }
        }

        private string _implementationClassUid;
        public string ImplementationClassUID
        {
            get { return this._implementationClassUid; }
            set { this._implementationClassUid = value; }
        }

        private string _implementationClassName;
        public string ImplementationClassName
        {
            get { return this._implementationClassName; }
            set { this._implementationClassName = value; }
        }

        /// <summary>
        /// Always writes the maximum length, then the UID and version taken from
        /// Implementation.ClassUID and Implementation.Version. The async sub-item follows only when
        /// enabled, with a four-byte value holding the invoked count then the performed count.
        /// </summary>
        public byte[] Bytes
        {
            get
            {
                DcmStream output = Common.GetStream();

                output.Add(PduFragmentItem.GetItemBytes(output.Endian, MAXIMUM_PDU_ID, MaximumPduLength));

                output.Add(PduFragmentItem.GetItemBytes(output.Endian, IMPLEMENTATION_CLASS_UID_ID, Implementation.ClassUID));
                output.Add(PduFragmentItem.GetItemBytes(output.Endian, IMPLEMENTATION_CLASS_NAME_ID, Implementation.Version));

                if (EnableNegotiateAsync)
                {
                    // A separate stream so the two counters become the value of a single sub-item,
                    // whose length GetItemBytes adds.
                    DcmStream asyncStream = Common.GetStream();
                    asyncStream.Add(AsyncOpsInvoked);
                    asyncStream.Add(AsyncOpsPerformed);

                    output.Add(PduFragmentItem.GetItemBytes(asyncStream.Endian, NEGOTIATEASYNC_ID, asyncStream.Bytes));
                }

                return output.Bytes;
            }
        }

        /// <summary>
        /// Copies only the maximum length and the async settings.
        /// </summary>
        public UserInformationItem(UserInformationItem src)
        {
            MaximumPduLength = src.MaximumPduLength;
            AsyncOpsInvoked = src.AsyncOpsInvoked;
            AsyncOpsPerformed = src.AsyncOpsPerformed;
            // Must come after the two async setters, which both force EnableNegotiateAsync to
            // true; this line restores the source's flag.
            EnableNegotiateAsync = src.EnableNegotiateAsync;
        }

        public UserInformationItem()
        {
            MaximumPduLength = MAXIMUM_PDU;
            EnableNegotiateAsync = false;
            ImplementationClassUID = Implementation.ClassUID;
            ImplementationClassName = Implementation.Version;
        }

        /// <summary>
        /// Reads sub-items until Position reaches Length, so the stream must support Length and
        /// hold only this item's contents. Sub-items with any other id, including
        /// NEGOTIATEASYNC_ID, are consumed and ignored. Any failure is rethrown as a DcmException
        /// with ErrorCode.InvalidUserInformation.
        /// </summary>
        public UserInformationItem(Stream input)
        {
            try
            {
                while (input.Length != input.Position)
                {
                    PduFragmentItem item = new PduFragmentItem(PduItem.PDU_ENDIAN, input);

                    if (item.Id == MAXIMUM_PDU_ID)
                    {
                        DcmStream buffer = new DcmStream(item.Buffer, Common.Endian);
                        MaximumPduLength = buffer.ToUintValue();
                    }
                    else if (item.Id == IMPLEMENTATION_CLASS_UID_ID)
                    {
                        ImplementationClassUID = Encoding.ASCII.GetString(item.Buffer);
                    }
                    else if (item.Id == IMPLEMENTATION_CLASS_NAME_ID)
                    {
                        ImplementationClassName = Encoding.ASCII.GetString(item.Buffer);
                    }
                }
            }
            catch (Exception x)
            {
                throw new DcmException(ErrorCode.InvalidUserInformation, T.E(482510789), x);
            }
        }

        public string Dump(string prefix = "")
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(string.Format(T.E(482510780), prefix));

            builder.AppendLine(string.Format(T.E(482510723), prefix, ImplementationClassUID));
            builder.AppendLine(string.Format(T.E(482510715), prefix, ImplementationClassName));

            builder.AppendLine(string.Format(T.E(482510636), prefix, MaximumPduLength));

            // Async counts are printed only when negotiation is enabled, matching what Bytes
            // writes.
            if (EnableNegotiateAsync)
            {
                builder.AppendLine(string.Format(T.E(482510605), prefix, AsyncOpsInvoked));
                builder.AppendLine(string.Format(T.E(482510072), prefix, AsyncOpsPerformed));
            }
            return builder.ToString();
        }

    }
}
