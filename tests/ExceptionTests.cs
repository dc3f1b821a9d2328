using System;
using Xunit;

public class ExceptionTests
{
    [Fact]
    public void DeletedItemExceptionKeepsHResultAndInnerCause()
    {
        // The HResult passed to the constructor is kept as given.
        Assert.Equal(unchecked((int)0x80070490), new DeletedItemException("gone", unchecked((int)0x80070490)).HResult);
        var inner = new InvalidOperationException("cause");
        var e = new DeletedItemException("gone", inner);
        Assert.Same(inner, e.InnerException);
        Assert.Equal("gone", e.Message);
    }
}
