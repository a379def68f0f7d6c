/*
 * Language identifiers that the executer factory and the preprocessor compare against
 * Script.Language.
 */
namespace Zenleza.OC.Core.Script
{
    public struct DotNetLanguages
    {
      public const string CSharp = "CSharp";
      public const string VisualBasic = "VB";
    }
}
