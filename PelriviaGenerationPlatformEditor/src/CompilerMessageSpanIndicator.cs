using ActiproSoftware.SyntaxEditor;

namespace Pelrivia.Generation.Platform.Editor
{
  /// <summary>The message from a compiler.</summary>
  class CompilerMessageSpanIndicator : CompilerErrorSpanIndicator
  {
    /// <summary>
    /// Holds the compiler's text for this span; it may be null because the constructor stores its
    /// argument unchecked.
    /// </summary>
    private string m_message;

    /// <summary>Initializes a new instance of the <see cref="CompilerMessageSpanIndicator"/> class.</summary>
    /// <param name="message">The message.</param>
    public CompilerMessageSpanIndicator(string message)
    {
      m_message = message;
    }

    /// <summary>Gets or sets the message.</summary>
    /// <value>The message.</value>
    public string Message
    {
      get { return m_message; }
      // Replacing the text changes only this field; nothing here redraws the indicator.
      set { m_message = value; }
    }
  }
}
