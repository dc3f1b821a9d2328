using System;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.Drawing;
using ActiproSoftware.SyntaxEditor;

namespace Pelrivia.Generation.Platform.Editor.Grammar
{
  /// <summary>Defines lexical states.</summary>
  public class GenerationScriptLexicalStateID
  {
    /// <summary>The default.</summary>
    public const int Default = 0;

    /// <summary>Gets the lexical state key related to the specified lexical state ID.</summary>
    /// <param name="id">The lexical state ID.</param>
    /// <returns>A lexical state key.</returns>
    public static string GetLexicalStateKey(int id)
    {
      // A linear reflection scan over the public const fields; with only Default defined, the scan
      // covers a single field.
      System.Reflection.FieldInfo[] keys = typeof(GenerationScriptLexicalStateID).GetFields();
      foreach(System.Reflection.FieldInfo key in keys)
        if (key.IsStatic && key.IsLiteral && id.Equals(key.GetValue(null)))
          return key.Name;
      // Any ID other than 0 has no matching const and returns null.
      return null;
    }
  }
}
