/*
 * Exception that carries an ErrorCode alongside the message and inner exception; every constructor
 * stores the code through Error, whose setter only subclasses can reach.
 */
using System;
using BelmeLor.DICOM.Data;

namespace BelmeLor.DICOM.Common
{
public class DcmException : Exception
{
	private ErrorCode errorCode;
    public DcmException(ErrorCode error)
	{
		Error = error;
	}

    public DcmException(ErrorCode error, string message) : base(message)
	{
		Error = error;
	}

    public DcmException(ErrorCode error, string message, Exception inner) : base(message, inner)
	{
		Error = error;
	}

    /// <summary>
    /// Without a message, the code's enum name becomes the message.
    /// </summary>
    public DcmException(ErrorCode error, Exception inner) : base(error.ToString(), inner)
	{
		Error = error;
	}

    public ErrorCode Error
	{
		get
		{
			return this.errorCode;
		}
		protected set
		{
			this.errorCode = value;
		}
	}
	internal static string FormatTag(DcmDictionary.Tag tag)
	{
		string text = ((tag != null) ? tag.ToString() : null);
		// Covers both a null tag and a tag whose ToString returns null.
		if (text == null)
		{
			text = T.E(482374245);
		}
		return text;
	}
}
}
