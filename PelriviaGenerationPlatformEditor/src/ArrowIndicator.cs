/*
 * Draws a right-pointing arrow glyph, centred in a 13x13 box, for a SyntaxEditor line indicator.
 * It fills the arrow yellow under its black outline when constructed as paused, and draws only the
 * outline otherwise.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using ActiproSoftware.SyntaxEditor;
using System.Windows.Forms;

namespace Pelrivia.Generation.Platform.Editor
{
    internal class ArrowIndicator : LineIndicator
    {
        // Methods
        public ArrowIndicator(bool paused)
            : base(ArrowIndicator.DefaultName, int.MaxValue)
        {
            this.m_paused = paused;
        }

        public override void DrawGlyph(PaintEventArgs e, Rectangle rect)
        {
            // x is the arrow's right edge, centring the 13-pixel box in rect: for a 17-wide rect,
            // x = Right - 2.
            int x = rect.Right - ((rect.Width - 13) / 2);
            int y = rect.Top + ((rect.Height - 13) / 2);
            Point[] points = new Point[] { new Point(x, y + 6), new Point(x - 6, y), new Point(x - 6, y + 3), new Point((x - 13) + 1, y + 3), new Point((x - 13) + 1, y + 9), new Point(x - 6, y + 9), new Point(x - 6, (y + 13) - 1), new Point(x, y + 6) };
            if (this.m_paused)
            {
                // The fill comes first so the outline drawn afterwards stays visible on top.
                e.Graphics.FillPolygon(this.m_brush, points);
            }
            e.Graphics.DrawLines(this.m_pen, points);
        }
        // Fields
		public static readonly string DefaultName = "Arrow";
        private bool m_paused;
        private Pen m_pen = new Pen(Color.Black);
        private SolidBrush m_brush = new SolidBrush(Color.Yellow);
    }

}
