using System;
using System.IO;
using System.Windows.Forms;
using Pelrivia.Generation.Platform.Editor;

namespace GenerationEditorExample
{
    /// <summary>
    /// A window holding one generation-script editor, showing the script file named on the
    /// command line (an empty editor without one).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Form form = new Form();
            form.Text = "Generation editor";
            form.Size = new System.Drawing.Size(640, 480);
            GenerationEditorControl control = new GenerationEditorControl();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            if (args.Length > 0)
            {
                string path = Path.GetFullPath(args[0]);
                control.Editor.Text = File.ReadAllText(path);
                form.Text = Path.GetFileName(path) + " - Generation editor";
            }
            Application.Run(form);
        }
    }
}
