namespace Pelrivia.Generation.Platform.Editor
{
    partial class GenerationEditorControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.editor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.SuspendLayout();
            // 
            // editor
            // 
            this.editor.AllowDrop = true;
            this.editor.BracketHighlightingInclusive = true;
            this.editor.BracketHighlightingVisible = true;
            this.editor.CurrentLineHighlightingVisible = true;
            this.editor.Dock = System.Windows.Forms.DockStyle.Fill;
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            document1.LineModificationMarkingEnabled = true;
            document1.SemanticParsingEnabled = false;
            this.editor.Document = document1;
            this.editor.IndentationGuidesVisible = false;
            this.editor.Location = new System.Drawing.Point(0, 0);
            this.editor.Name = "editor";
            ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer syntaxEditorRenderer1 = new ActiproSoftware.SyntaxEditor.VisualStudio2005SyntaxEditorRenderer();
            syntaxEditorRenderer1.Border = new ActiproSoftware.Drawing.SimpleBorder(ActiproSoftware.Drawing.SimpleBorderStyle.SolidSingle,
                System.Drawing.SystemColors.ControlDark);
            syntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
            this.editor.Renderer = syntaxEditorRenderer1;
            this.editor.Size = new System.Drawing.Size(448, 344);
            this.editor.TabIndex = 2;
            this.editor.UnicodeEnabled = false;
            // 
            // GenerationEditorControl
            // 
            this.Controls.Add(this.editor);
            this.Name = "GenerationEditorControl";
            this.Size = new System.Drawing.Size(448, 344);
            this.ResumeLayout(false);

        }

        #endregion

        private ActiproSoftware.SyntaxEditor.SyntaxEditor editor;
    }
}
