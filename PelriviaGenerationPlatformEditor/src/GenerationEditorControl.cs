/*
 * Hosts a SyntaxEditor that InitializeComponent docks to fill this user control, and exposes it
 * through Editor so callers can configure it.
 */
using System.ComponentModel;
using System.Windows.Forms;

using ActiproSoftware.SyntaxEditor;

namespace Pelrivia.Generation.Platform.Editor
{
    public partial class GenerationEditorControl : System.Windows.Forms.UserControl
	{
		public GenerationEditorControl()
		{
			InitializeComponent();
		}

		public ActiproSoftware.SyntaxEditor.SyntaxEditor Editor
		{
			get { return editor; }
		}
	}
}
