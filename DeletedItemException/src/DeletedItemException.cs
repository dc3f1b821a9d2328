/*
 * Exception type for deleted items, built from a message plus an optional HResult code or inner
 * exception.
 */
using System;

public class DeletedItemException : ApplicationException
{
	public DeletedItemException(string strMessage, int nHResult) : base(strMessage)
	{
		// HResult is set after construction because the base constructor takes only the message.
		HResult = nHResult;
	}

	public DeletedItemException(string strMessage, Exception innerException) : base(strMessage, innerException)
	{
	}

	public DeletedItemException(string strMessage) : base(strMessage)
	{
	}
}
