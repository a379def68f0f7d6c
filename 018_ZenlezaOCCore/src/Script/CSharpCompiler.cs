/*
 * Executer that ScriptManager creates for scripts whose language is CSharp; all compiling and
 * running is inherited from DotNetCompiler.
 */
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Resources;
using System.Security.Permissions;

namespace Zenleza.OC.Core.Script {
public class CSharpCompiler : DotNetCompiler {

	#region Constructor

	public CSharpCompiler(ItemBase currentItem, Script script) : base(currentItem, script) {}

	#endregion
}
}
