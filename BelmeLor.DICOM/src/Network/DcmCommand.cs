/*
 * Builds and parses DIMSE command sets, whose group 0000 elements are stored in a DcmDataset.
 * Typed properties read and write each field by tag. Most getters throw DcmException when their
 * element is missing; the affected SOP UIDs return an empty string and HasDataset returns false
 * instead. Bytes recomputes the group length element and then serialises every element with the
 * default transfer syntax. Static helpers convert between 16-bit status codes and eState.
 */
using System.IO;
using System.Text;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Data.VR;

namespace BelmeLor.DICOM.Network
{
	public class DcmCommand
	{
		#region DCM_COMMAND

		/// <summary>
		/// Written to the dataset-type field when no dataset follows the command; HasDataset treats
		/// any other value as "dataset present".
		/// </summary>
		static public readonly ushort DCM_NULL = 0x0101;

		static public readonly ushort DCM_NOT_NULL = 0x0202;

		public enum eCommandField : ushort
		{
			/// <summary>
			/// C-STORE-RQ
			/// </summary>
			CStoreRq = 0x0001,

			/// <summary>
			/// C-STORE-RS
			/// </summary>
			CStoreRs = 0x8001,

			/// <summary>
			/// C-GET-RQ
			/// </summary>
			CGetRq = 0x0010,
			
			/// <summary>
			/// C-GET-RS
			/// </summary>
			CGetRs = 0x8010,

			/// <summary>
			/// C-FIND-RQ
			/// </summary>
			CFindRq = 0x0020,

			/// <summary>
			/// C-FIND-RS
			/// </summary>
			CFindRs = 0x8020,

			/// <summary>
			/// C-MOVE-RQ
			/// </summary>
			CMoveRq = 0x0021,

			/// <summary>
			/// C-MOVE-RS
			/// </summary>
			CMoveRs = 0x8021,
			
			/// <summary>
			/// C-ECHO-RQ
			/// </summary>
			CEchoRq = 0x0030,
			
			/// <summary>
			/// C-ECHO-RS
			/// </summary>
			CEchoRs = 0x8030,

			/// <summary>
			/// Sent by DcmClient.Cancel.
			/// </summary>
			CCancelRq = 0x0FFF

		}

		public enum ePriority : ushort
		{
			Low = 0x0002,
			
			Medium = 0x0000,

			High = 0x0001
		}
		#endregion

		#region Status
		public enum eState
		{
			Success,

			Warning,
			
			Failure,
			
			Cancel,
			
			Pending,
			
			Other
		}

		/// <summary>
		/// Each state maps to one code, and Other falls back to 0x0100. Every value round-trips
		/// through GetStatus; for example, Failure gives 0xA000, whose first hex digit 'A' maps
		/// back to Failure.
		/// </summary>
		public static ushort GetStatusValue(eState state)
		{
			if (state == eState.Success)
			{
				return 0x0000;
			}
			else if(state == eState.Cancel)
			{
				return 0xFE00;
			}
			else if(state == eState.Failure)
			{
				return 0xA000;
			}
			else if(state == eState.Pending)
			{
				return 0xFF00;
			}
			else if(state == eState.Warning)
			{
				return 0x0001;
			}

			return 0x0100;
		}

		/// <summary>
		/// Exact codes are checked first; otherwise the first digit of the four-digit uppercase hex
		/// string decides. For example, 0xC001 becomes "C001" and maps to Failure, 0xB000 maps to
		/// Warning, and 0xFE01 maps to Other because only 0xFE00 means Cancel.
		/// </summary>
		public static eState GetStatus(ushort state)
		{
			if(state == 0x0000)
			{
				return eState.Success;
			}
			else if (state == 0x0001)
			{
				return eState.Warning;
			}
			else if (state == 0xfe00)
			{
				return eState.Cancel;
			}
			else if (state == 0xFF00 || state == 0xFF01)
			{
				return eState.Pending;
			}
			else
			{
				string strStatus = state.ToString("x4");
				strStatus = strStatus.ToUpper();
				if (strStatus[0] == 'A' || strStatus[0] == 'C')
				{
					return eState.Failure;
				}
				else if (strStatus[0] == 'B')
				{
					return eState.Warning;
				}
				else
				{
					return eState.Other;
				}
			}
		}

		public static eState GetStatus(DcmCommand cmd)
        {
			return GetStatus(cmd.Status);
        }
		#endregion

		#region Private Members
		readonly DcmDataset _dataset;
		/// <summary>
		/// Used only for the WriteLog label. It is true only for commands parsed from a stream.
		/// </summary>
		readonly bool _isRequset;
		#endregion

		#region Public Methods

		/// <summary>
		/// Creates an empty command holding just the zero group-length placeholder.
		/// </summary>
		public DcmCommand(DcmTransferSyntax transferSyntax)
		{
			this._dataset = new DcmDataset(transferSyntax);
			SetCommadGroupLength(0);
		}

		/// <summary>
		/// The dataset uses DcmTransferSyntax.Default, and elements are read with that syntax
		/// rather than the argument. Reading continues until GetElement returns null, and any
		/// element outside group 0 throws.
		/// </summary>
		public DcmCommand(DcmTransferSyntax transferSyntax, Stream input)
		{
			this._isRequset = true;
			this._dataset = new DcmDataset(DcmTransferSyntax.Default);
			DcmDictionary dic = DcmDictionary.Instance();
			while (true)
			{
				DataElement de = DataElement.GetElement(input, dic, this.TransferSyntax);
				if (de == null)
				{
					break;
				}

				if(de.Group != 0)
				{
					throw new DcmException(ErrorCode.InvalidData, string.Format("unsupported command field: {0}{1}", de.Group.ToString("x4"), de.Element.ToString("x4")));
				}

				// add dataset
				_dataset.AddNew(de);
			}
		}

		/// <summary>
		/// Response form: sets the responded message ID (0x0120) and Status, unlike the request
		/// form below.
		/// </summary>
		public DcmCommand(DcmTransferSyntax transferSyntax
					, ushort msgID, eCommandField cmdField, DcmUID affectedClass
					, ePriority priority, bool hasDataset, ushort status)
		{
			this._isRequset = false;
			this._dataset = new DcmDataset(transferSyntax);
			this.AffectedSOPClassUID = affectedClass.UID;
			this.CommandField = cmdField;
			this.ResMessageID = msgID;
			this.Priority = priority;
			this.DatasetType = hasDataset ? DCM_NOT_NULL : DCM_NULL;
			this.Status = status;
			// The group length element starts as 0; Bytes sets it to the real length.
			SetCommadGroupLength(0);
		}

		/// <summary>
		/// Request form: sets the message ID at 0x0110 and no Status, so reading Status on such a
		/// command throws.
		/// </summary>
		public DcmCommand(DcmTransferSyntax transferSyntax
						, ushort msgID, eCommandField cmdField, DcmUID affectedClass
						, ePriority priority, bool hasDataset)
		{
			this._isRequset = false;
			this._dataset = new DcmDataset(transferSyntax);
			this.AffectedSOPClassUID = affectedClass.UID;
			this.CommandField = cmdField;
			this.ReqMessageID = msgID;
			this.Priority = priority;
			this.DatasetType = hasDataset ? DCM_NOT_NULL : DCM_NULL;
			SetCommadGroupLength(0);
		}

		public ushort Status
		{
			get
			{
				DataElement de = this[0x0000, 0x0900];
				if (de == null)
				{
					throw new DcmException(ErrorCode.InvalidData, "not exist Status field in CommandDataset");
				}

				return de.GetUShort();
			}

			set
			{
				var de = new DataElement(0x0000, 0x0900, this.TransferSyntax, value);
				_dataset.Insert(de);
			}
		}

		public ushort ReqMessageID
		{
			get
			{
				DataElement de = this[0x0000, 0x0110];
				if (de == null)
				{
					throw new DcmException(ErrorCode.InvalidData, $"not exist MessageID Responed field in CommandDataset");
				}

				return de.GetUShort();
			}

			set
			{
				var de = new DataElement(0x0000, 0x0110, this.TransferSyntax, value);
				_dataset.Insert(de);
			}
		}

		public ushort ResMessageID
		{
			get
			{
				DataElement de = this[0x0000, 0x0120];
				if (de == null)
				{
					throw new DcmException(ErrorCode.InvalidData, $"not exist MessageID Responed field in CommandDataset");
				}

				return de.GetUShort();
			}

			set
			{
				var de = new DataElement(0x0000, 0x0120, this.TransferSyntax, value);
				_dataset.Insert(de);
			}
		}

		public eCommandField CommandField
		{
			get
			{
				DataElement de = this[0x0000, 0x0100];
				if (de == null)
				{
					throw new DcmException(ErrorCode.InvalidData, string.Format("not exist CommandField in CommandDataset"));
				}
				return (eCommandField)de.GetUShort();
			}
			set
			{
				var de = new DataElement(DcmDictionary.CmdGroup, 0x0100, this.TransferSyntax, (ushort)value);
				_dataset.Insert(de);
			}
		}

		public string AffectedSOPInstanceUID
		{
			get
			{
				DataElement de = this[0x0000, 0x1000];
				if (de == null)
				{
					return string.Empty;
				}
				return de.GetString();
			}
			set
			{
				// Accepts only a single valid UID value; anything else throws DcmVRException
				// before the dataset is touched.
				if (!UI.CheckValue(value, VM.One))
				{
					throw new DcmVRException(ErrorCode.InvalidData, "Input value[" + value + "] is not UID ");
				}

				var de = new DataElement(DcmDictionary.CmdGroup, 0x1000, this.TransferSyntax, value);
				_dataset.Insert(de);
			}
		}

		public string AffectedSOPClassUID
		{
			get
			{
				DataElement de = this[0x0000, 0x0002];
				if (de == null)
				{
					return string.Empty;
				}
				return de.GetString();
			}
			set
			{
				if (!UI.CheckValue(value, VM.One))
				{
					throw new DcmVRException(ErrorCode.InvalidData, "InvalidData[" + value + "] is not UID ");
				}

				var de = new DataElement(DcmDictionary.CmdGroup, 0x0002, this.TransferSyntax, value);
				_dataset.Insert(de);
			}
		}

		public ushort DatasetType
		{
			get
			{
				DataElement de = this[0x0000, 0x0800];
				if(de == null)
				{
					throw new DcmException(ErrorCode.InvalidData, string.Format("not exist Dataset type in CommandDataset"));
				}
				return de.GetUShort();
			}

			set
			{
				var de = new DataElement(0x0000, 0x0800, this.TransferSyntax, value);
				_dataset.Insert(de);
			}
		}

		public ePriority Priority
		{
			get
			{
				DataElement de = this[0x0000, 0x0700];
				if (de == null)
				{
					throw new DcmException(ErrorCode.InvalidData, string.Format("not exist Priority in CommandDataset"));
				}
				return (ePriority)de.GetUShort();
			}

			set
			{
				var de = new DataElement(0x0000, 0x0700, this.TransferSyntax, (ushort)value);
				_dataset.Insert(de);
			}
		}

		public bool HasDataset
		{
			get
			{
				DataElement de = this[0x0000, 0x0800];
				if (de == null)
				{
					return false;
				}
				// Any value other than DCM_NULL, not just DCM_NOT_NULL, counts as having a
				// dataset.
				return (de.GetUShort() == DCM_NULL) ? false : true;
			}
		}

		/// <summary>
		/// Serialises with GetDefaultTransferSyntax regardless of the dataset's own syntax. Each
		/// call also updates the stored group length.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				MemoryStream memoryStream = null;
				byte[] bytesCmd = null;
				memoryStream = new MemoryStream();
				try
				{
					DcmTransferSyntax ts = DcmTransferSyntax.GetDefaultTransferSyntax();
					// The group length is the byte count of the elements after it, as written here.
					uint length = 0;
					foreach (DataElement de in _dataset)
					{
						// Skips the group-length element itself. For example, if the other
						// elements encode to 74 bytes, the stored length becomes 74.
						if (de.Element != 0x0000)
						{
							length += (uint)de.GetElementLength(ts);
						}
					}
					SetCommadGroupLength(length);
					foreach (DataElement de in _dataset)
					{
						de.Write(memoryStream, ts);
					}
					bytesCmd = new byte[memoryStream.Length];
					System.Buffer.BlockCopy(memoryStream.ToArray(), 0, bytesCmd, 0, (int)memoryStream.Length);
				}
				finally
				{
					memoryStream.Dispose();
				}
				return bytesCmd;
			}
		}

		public DataElement this[ushort group, ushort element]
		{
			get
			{
				// Returns null when the tag is absent; the property getters turn that into a throw
				// or a default.
				return _dataset == null ? null : _dataset.Find(group, element);
			}
		}

		public DcmTransferSyntax TransferSyntax
		{
			get
			{
				return _dataset.TransferSyntax;
			}
		}
		#endregion

		#region Public Static Methods
		public static DcmCommand CreateReqCommnad(DcmTransferSyntax transferSyntax
												, ushort msgID, eCommandField cmdField, DcmUID affectedClass
												, ePriority priority, bool hasDataset)
		{
			return new DcmCommand(transferSyntax, msgID, cmdField, affectedClass, priority, hasDataset);
		}


		public static DcmCommand CreateReqCommnad(DcmTransferSyntax transferSyntax, Stream input)
		{
			return new DcmCommand(transferSyntax, input);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Inserts any element without checking its group, unlike the parsing constructor.
		/// </summary>
		public void Add(DataElement cmd)
		{
			_dataset.Insert(cmd);
		}

		public void WriteLog(string msg)
		{
			StringBuilder sb = new StringBuilder();
			// The label follows _isRequset, and one log line is written per element in dataset
			// order.
			var dcm = this._isRequset ? ">> DCM_REQ" : "<< DCM_RES";
			sb.Append($"{dcm} [{msg}]");
			sb.AppendLine();
			foreach (DataElement de in _dataset)
			{
				sb.AppendLine($"> {de.ToString()}");
			}
			NetworkLogger.Info(sb.ToString());
		}

		/// <summary>
		/// Stores element 0x0000 of DcmDictionary.CmdGroup as a uint. Constructors set it to 0, and
		/// Bytes overwrites it with the real length.
		/// </summary>
		void SetCommadGroupLength(uint length)
		{
			_dataset.Insert(new DataElement(DcmDictionary.CmdGroup, 0x0000, this.TransferSyntax, length));
		}
		#endregion
	}
}
