using System;

namespace Pelrivia.Util
{
    /// <summary>
    /// Marks a type whose names must be kept as written, such as one whose field names are read by
    /// reflection.
    /// </summary>
    public class ObfuscationExcludeAttribute : Attribute
    {
    }
}
