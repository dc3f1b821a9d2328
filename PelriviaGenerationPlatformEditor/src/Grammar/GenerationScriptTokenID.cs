using System;
using ActiproSoftware.ComponentModel;
using ActiproSoftware.Drawing;
using ActiproSoftware.SyntaxEditor;

namespace Pelrivia.Generation.Platform.Editor.Grammar
{
  /// <summary>Defines token IDs.</summary>
  [Pelrivia.Util.ObfuscationExcludeAttribute]
  public class GenerationScriptTokenID
  {
    /// <summary>The invalid.</summary>
    public const int Invalid = 0;
    /// <summary>The document end.</summary>
    public const int DocumentEnd = 1;
    /// <summary>The language transition start.</summary>
    public const int LanguageTransitionStart = 2;
    /// <summary>The language transition end.</summary>
    public const int LanguageTransitionEnd = 3;
    /// <summary>The whitespace.</summary>
    public const int Whitespace = 4;
    /// <summary>The single line comment.</summary>
    public const int SingleLineComment = 5;
    /// <summary>The multi line comment.</summary>
    public const int MultiLineComment = 6;
    /// <summary>The literal start.</summary>
    public const int LiteralStart = 7;
    /// <summary>The decimal literal.</summary>
    public const int DecimalLiteral = 8;
    /// <summary>The hexadecimal integer literal.</summary>
    public const int HexadecimalIntegerLiteral = 9;
    /// <summary>The picosecond time literal.</summary>
    public const int PicosecondTimeLiteral = 10;
    /// <summary>The nanosecond time literal.</summary>
    public const int NanosecondTimeLiteral = 11;
    /// <summary>The microsecond time literal.</summary>
    public const int MicrosecondTimeLiteral = 12;
    /// <summary>The millisecond time literal.</summary>
    public const int MillisecondTimeLiteral = 13;
    /// <summary>The second time literal.</summary>
    public const int SecondTimeLiteral = 14;
    /// <summary>The byte array literal.</summary>
    public const int ByteArrayLiteral = 15;
    /// <summary>The literal end.</summary>
    public const int LiteralEnd = 16;
    /// <summary>The identifier.</summary>
    public const int Identifier = 17;
    /// <summary>The instruction.</summary>
    public const int Instruction = 18;
    /// <summary>The macro.</summary>
    public const int Macro = 19;
    /// <summary>The parameter name.</summary>
    public const int ParameterName = 20;
    /// <summary>The preprocessor directive.</summary>
    public const int PreprocessorDirective = 21;
    /// <summary>The keyword start.</summary>
    public const int KeywordStart = 22;
    /// <summary>The breakpoint.</summary>
    public const int Breakpoint = 23;
    /// <summary>The var.</summary>
    public const int Var = 24;
    /// <summary>The const.</summary>
    public const int Const = 25;
    /// <summary>The else.</summary>
    public const int Else = 26;
    /// <summary>The exit.</summary>
    public const int Exit = 27;
    /// <summary>The false.</summary>
    public const int False = 28;
    /// <summary>The if.</summary>
    public const int If = 29;
    /// <summary>The switch.</summary>
    public const int Switch = 30;
    /// <summary>The case.</summary>
    public const int Case = 31;
    /// <summary>The break.</summary>
    public const int Break = 32;
    /// <summary>The default.</summary>
    public const int Default = 33;
    /// <summary>The include.</summary>
    public const int Include = 34;
    /// <summary>The repeat.</summary>
    public const int Repeat = 35;
    /// <summary>The do.</summary>
    public const int Do = 36;
    /// <summary>The while.</summary>
    public const int While = 37;
    /// <summary>The for.</summary>
    public const int For = 38;
    /// <summary>The stop.</summary>
    public const int Stop = 39;
    /// <summary>The true.</summary>
    public const int True = 40;
    /// <summary>The void.</summary>
    public const int Void = 41;
    /// <summary>The count of.</summary>
    public const int CountOf = 42;
    /// <summary>The to.</summary>
    public const int To = 43;
    /// <summary>The return.</summary>
    public const int Return = 44;
    /// <summary>The namespace.</summary>
    public const int Namespace = 45;
    /// <summary>The using.</summary>
    public const int Using = 46;
    /// <summary>The enum.</summary>
    public const int Enum = 47;
    /// <summary>The public.</summary>
    public const int Public = 48;
    /// <summary>The private.</summary>
    public const int Private = 49;
    /// <summary>The internal.</summary>
    public const int Internal = 50;
    /// <summary>The in.</summary>
    public const int In = 51;
    /// <summary>The out.</summary>
    public const int Out = 52;
    /// <summary>The inout.</summary>
    public const int Inout = 53;
    /// <summary>The ref.</summary>
    public const int Ref = 54;
    /// <summary>The struct.</summary>
    public const int Struct = 55;
    /// <summary>The null.</summary>
    public const int Null = 56;
    /// <summary>The static.</summary>
    public const int Static = 57;
    /// <summary>The get.</summary>
    public const int Get = 58;
    /// <summary>The set.</summary>
    public const int Set = 59;
    /// <summary>The keyword end.</summary>
    public const int KeywordEnd = 60;
    /// <summary>The special register start.</summary>
    public const int SpecialRegisterStart = 61;
    /// <summary>The match occurred.</summary>
    public const int MatchOccurred = 62;
    /// <summary>The timeout occurred.</summary>
    public const int TimeoutOccurred = 63;
    /// <summary>The counter a.</summary>
    public const int CounterA = 64;
    /// <summary>The counter b.</summary>
    public const int CounterB = 65;
    /// <summary>The counter c.</summary>
    public const int CounterC = 66;
    /// <summary>The counter d.</summary>
    public const int CounterD = 67;
    /// <summary>The counter e.</summary>
    public const int CounterE = 68;
    /// <summary>The counter f.</summary>
    public const int CounterF = 69;
    /// <summary>The counter g.</summary>
    public const int CounterG = 70;
    /// <summary>The counter h.</summary>
    public const int CounterH = 71;
    /// <summary>The buffer.</summary>
    public const int Buffer = 72;
    /// <summary>The inline buffer.</summary>
    public const int InlineBuffer = 73;
    /// <summary>The protocol specific special register.</summary>
    public const int ProtocolSpecificSpecialRegister = 74;
    /// <summary>The special register end.</summary>
    public const int SpecialRegisterEnd = 75;
    /// <summary>The operator or punctuator start.</summary>
    public const int OperatorOrPunctuatorStart = 76;
    /// <summary>The open curly brace.</summary>
    public const int OpenCurlyBrace = 77;
    /// <summary>The close curly brace.</summary>
    public const int CloseCurlyBrace = 78;
    /// <summary>The open parenthesis.</summary>
    public const int OpenParenthesis = 79;
    /// <summary>The close parenthesis.</summary>
    public const int CloseParenthesis = 80;
    /// <summary>The open bracket.</summary>
    public const int OpenBracket = 81;
    /// <summary>The close bracket.</summary>
    public const int CloseBracket = 82;
    /// <summary>The comma.</summary>
    public const int Comma = 83;
    /// <summary>The semi colon.</summary>
    public const int SemiColon = 84;
    /// <summary>The parameter assignment.</summary>
    public const int ParameterAssignment = 85;
    /// <summary>The operator or punctuator end.</summary>
    public const int OperatorOrPunctuatorEnd = 86;
    /// <summary>The max token ID.</summary>
    public const int MaxTokenID = 87;

    /// <summary>Gets the token key related to the specified token ID.</summary>
    /// <param name="id">The token ID.</param>
    /// <returns>A token key.</returns>
    public static string GetTokenKey(int id)
    {
      // The lookup is a linear reflection scan over every public field on each call, so its cost
      // grows with the token count; callers in hot paths like per-token colouring pay it every
      // time. Only public fields are returned by GetFields(), and the IsStatic and IsLiteral
      // checks narrow the match to the const token IDs.
      System.Reflection.FieldInfo[] keys = typeof(GenerationScriptTokenID).GetFields();
      // The first field whose value equals the ID wins, and field order from reflection is not
      // guaranteed, so every const here must keep a distinct value or the returned name becomes
      // unpredictable. The Start and End markers such as KeywordStart (22) and KeywordEnd (60)
      // bracket their groups, so range checks rely on new tokens being numbered inside those
      // bounds.
      foreach(System.Reflection.FieldInfo key in keys)
        if (key.IsStatic && key.IsLiteral && id.Equals(key.GetValue(null)))
          return key.Name;
      // An ID with no matching const, such as a negative number or MaxTokenID plus one, yields
      // null rather than throwing, so callers must handle a null key. MaxTokenID is itself a
      // const, so GetTokenKey(87) returns "MaxTokenID".
      return null;
    }
  }
}
