/*
 * Wraps ApplicationException with optional detail: an HResult code, a separate exception text, or
 * an inner exception, each chosen by which constructor is called.
 */
using System;

public class DetailedApplicationException : ApplicationException
{
    /// <summary>
    /// Set only by the constructor taking a string detail; stays null otherwise.
    /// </summary>
    private string m_exception;

    public DetailedApplicationException(string message, int hResult)
        : base(message)
    {
        HResult = hResult;
    }

    public DetailedApplicationException(string message, string exception)
        : base(message)
    {
        this.m_exception = exception;
    }

    public DetailedApplicationException(string message, Exception inner)
        : base(message, inner)
    {
    }

    public DetailedApplicationException(string message)
        : base(message)
    {
    }
}
