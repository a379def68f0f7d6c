using Microsoft.CSharp;
using System.CodeDom.Compiler;

using System.Security.Permissions;   

namespace Zenleza.OC.Core.Script {
/// <summary>
/// Adds nothing to DotNetCompiler; the language is taken from the script itself.
/// </summary>
public class VBCompiler : DotNetCompiler {

	#region Constructor

	public VBCompiler(ItemBase currentItem, Script script) : base(currentItem, script) {}

	#endregion
}
}
