// Stand-in for the Actipro SyntaxEditor 4 component (a commercial WinForms code editor) that the
// editor control (PelriviaGenerationPlatformEditor) builds on. It holds only the namespaces, types
// and members the editor control uses, written from those callers. SyntaxEditor is a plain
// multi-line text box: a person can type in it and a
// caller can set and get its Text; the other settings the designer makes are kept as given.
// It has no lexer: the editor's semantic parser only builds against RecursiveDescentSemanticParser and
// stays off, as its designer sets it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.ComponentModel
{
    // The editor control only names this namespace in its using directives.
    internal static class NamespaceHolder
    {
    }
}

namespace ActiproSoftware.Drawing
{
    public enum SimpleBorderStyle
    {
        SolidSingle,
    }

    public class SimpleBorder
    {
        public SimpleBorder(SimpleBorderStyle style, Color color)
        {
        }
    }
}

namespace ActiproSoftware.SyntaxEditor
{
    public class SyntaxEditor : TextBox
    {
        public SyntaxEditor()
        {
            Multiline = true;
            AcceptsReturn = true;
            AcceptsTab = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Both;
        }

        public bool BracketHighlightingInclusive { get; set; }

        public bool BracketHighlightingVisible { get; set; }

        public bool CurrentLineHighlightingVisible { get; set; }

        public Document Document { get; set; }

        public bool IndentationGuidesVisible { get; set; }

        public VisualStudio2005SyntaxEditorRenderer Renderer { get; set; }

        public bool UnicodeEnabled { get; set; }
    }

    public class Document
    {
        public bool LineModificationMarkingEnabled { get; set; }

        public bool SemanticParsingEnabled { get; set; }
    }

    public class VisualStudio2005SyntaxEditorRenderer
    {
        public ActiproSoftware.Drawing.SimpleBorder Border { get; set; }

        public bool ResetAllPropertiesOnSystemColorChange { get; set; }
    }

    /// <summary>A glyph drawn in the editor's indicator margin beside a line.</summary>
    public class LineIndicator
    {
        public LineIndicator(string name, int priority)
        {
        }

        public virtual void DrawGlyph(PaintEventArgs e, Rectangle rect)
        {
        }
    }

    public class CompilerErrorSpanIndicator
    {
    }

    public struct TextRange
    {
    }
}

namespace ActiproSoftware.SyntaxEditor.ParserGenerator
{
    public interface IRecursiveDescentLexicalParser
    {
    }

    public abstract class RecursiveDescentSemanticParser
    {
        protected RecursiveDescentSemanticParser(IRecursiveDescentLexicalParser lexicalParser)
        {
        }

        protected abstract bool[,] MultiMatchSets { get; }

        protected abstract void ReportSyntaxError(ActiproSoftware.SyntaxEditor.TextRange textRange, string message);

        /// <summary>Matches the next token against an ID; this stand-in reads no tokens.</summary>
        protected bool Match(int tokenID)
        {
            throw new NotSupportedException("The SyntaxEditor stand-in has no lexical parser; semantic parsing stays off.");
        }
    }
}
