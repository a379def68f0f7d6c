using System;

using Zenleza.OC.Shared;

namespace Zenleza.OC.Core.Script {
public class ScriptManager {

	public ScriptManager() {}

	/// <summary>
	/// This method return @ScriptExecuter base on script language of script 
	/// that is pass in and the current process item that is use to call the 
	/// script
	/// </summary>
	/// <param name="currentItem">
	/// The current process item passed in
	/// </param>
	/// <param name="script">
	/// The reference to the script
	/// </param>
	/// <returns>
	/// The corresponding @ScriptExecuter which can be used to execute the
	/// the script
	/// </returns>
	public ScriptExecuter GetExecuter(ItemBase currentItem, ScriptReference script) {
		if (currentItem == null) {
			throw new ArgumentNullException(@"currentItem");
		}
		if (script == null) {
			throw new ArgumentNullException(@"script");
		}

		// Only uncompiled references are accepted; any other subtype fails the cast below.
		ScriptReferenceCompiled ssc = script as ScriptReferenceCompiled;
		if (ssc != null) {
			throw new NotSupportedException("Compiled script references are not supported.");
		}

		ScriptReferenceUncompiled scriptSourceCode = (ScriptReferenceUncompiled)script;
		// The script is loaded by its reference, and the language value chooses the compiler.
		Script referedScript = new Script(scriptSourceCode.ScriptRef);

		// Legacy language names get their own messages so users know they were removed, rather
		// than seeing an unsupported-language error.
		if (referedScript.Language == @"VBScript") {
			throw new ScriptException("VBScript is not longer supported.");
		}
		if (referedScript.Language == @"VBNetScript") {
			throw new ScriptException("VBNetScript is not longer supported.");
		}
		if (referedScript.Language == @"VB") {
			return new VBCompiler(currentItem, referedScript);
		}
		if (referedScript.Language == @"CSharp") {
			return new CSharpCompiler(currentItem, referedScript);
		}
		throw new ScriptException("Unsupported script language: " + referedScript.Language);
	}
}
}
