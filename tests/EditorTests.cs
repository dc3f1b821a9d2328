using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Pelrivia.Generation.Platform.Editor;
using Pelrivia.Generation.Platform.Editor.Grammar;
using Xunit;

public class EditorTests
{
    [Fact]
    public void TokenAndLexicalStateKeysNameKnownIdsAndNullOtherwise()
    {
        Assert.Equal("Identifier", GenerationScriptTokenID.GetTokenKey(GenerationScriptTokenID.Identifier));
        // 88 is not a token id, so the lookup gives null.
        Assert.Null(GenerationScriptTokenID.GetTokenKey(88));
        Assert.Equal("Default", GenerationScriptLexicalStateID.GetLexicalStateKey(GenerationScriptLexicalStateID.Default));
        // 1 is not a lexical state id, so the lookup gives null.
        Assert.Null(GenerationScriptLexicalStateID.GetLexicalStateKey(1));
    }

    [Fact]
    public void ArrowGlyphIsFilledYellowOnlyWhenPaused()
    {
        foreach (bool paused in new[] { true, false })
        {
            using (var bitmap = new Bitmap(17, 13))
            using (var graphics = Graphics.FromImage(bitmap))
            {
                // The white background lets an unfilled shaft show as white.
                graphics.Clear(Color.White);
                var rect = new Rectangle(0, 0, 17, 13);
                new ArrowIndicator(paused).DrawGlyph(new PaintEventArgs(graphics, rect), rect);
                // The shaft's left edge runs down x = 3; (6, 6) lies inside the shaft.
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(3, 6).ToArgb());
                Assert.Equal((paused ? Color.Yellow : Color.White).ToArgb(), bitmap.GetPixel(6, 6).ToArgb());
                // (1, 1) lies outside the arrow and must stay untouched.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
            }
        }
    }

    [Fact]
    public void EditorControlHoldsItsEditorFillingIt()
    {
        using (var control = new GenerationEditorControl())
        {
            control.Size = new Size(300, 200);
            Assert.Contains(control.Editor, control.Controls.Cast<Control>());
            Assert.Equal(DockStyle.Fill, control.Editor.Dock);
            // The size is set first, so the filled editor's bounds must match the new client area.
            Assert.Equal(control.ClientRectangle, control.Editor.Bounds);
        }
    }
}
