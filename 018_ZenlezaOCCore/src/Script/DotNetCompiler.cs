using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.Data;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;
using Zenleza.OC.Core.Logging;
using Zenleza.OC.Core.Extensibility;

namespace Zenleza.OC.Core.Script {
/// <summary>
/// Lets a script and its reference list be adjusted after directives are stripped and before
/// compilation.
/// </summary>
public interface IScriptPreProcessor {
	void PreProcessScript(Script script, List<string> references);
}

/// <summary>
/// Only checks its arguments; it leaves both the script and the references unchanged.
/// </summary>
public class TracingScriptPreProcessor : IScriptPreProcessor {
	public void PreProcessScript(Script script, List<string> references) {
		if (script == null) throw new ArgumentNullException("script");
		if (references == null) throw new ArgumentNullException("references");
	}
}

/// <summary>
/// Compiles a script to a library in the script directory, loads it from bytes, and runs a named
/// handler from it.
/// </summary>
public abstract class DotNetCompiler : ScriptExecuter {
	private static readonly string _scriptDir = GetScriptDir();
	private const int CompileTempFileDeleteEventId = 2;
	private const string CompileTempFileDeleteEventName = "Temp Compiled File Delete";
	private const string ComponentName = "Zenleza.OC.Core.Script.DotNetCompiler";

	#region Constructor

	protected DotNetCompiler(ItemBase currentItem, Script script) : base(currentItem, script) {}

	/// <summary>
	/// The script facade of the execution context that the calling thread works in.
	/// </summary>
	private static Zenleza.OC.Shared.Script.IScriptFacade Facade {
		get { return OCServer.Instance.CurrentContext.Services.GetService<Zenleza.OC.Shared.Script.IScriptFacade>(); }
	}

	#endregion

	/// <summary>
	/// Cached after the first read. There is no lock, so two threads may both read the section, and
	/// the last one stored wins.
	/// </summary>
	private static DotNetCompilerConfigurationSection _configSection;

	internal static DotNetCompilerConfigurationSection GetConfiguration() {
		if (_configSection == null) {
			// When the section is missing, an empty default section is used so that callers never
			// see null.
			_configSection = (DotNetCompilerConfigurationSection)System.Configuration.ConfigurationManager.GetSection("Zenleza.DotNetCompiler");
			if (_configSection == null) {
				_configSection = new DotNetCompilerConfigurationSection();
			}
		}
		return _configSection;
	}

	public static string GetScriptDir() {
		return Globals.ScriptDir;
	}

	#region Private member functions

	/// <summary>
	/// Both providers target the v4.0 compiler. Any other language value throws here, inside the
	/// compile try block, so it reaches the caller as a ScriptException.
	/// </summary>
	private static CodeDomProvider CreateDomProvider(Script script) {
		switch (script.Language) {
			case @"CSharp": return new CSharpCodeProvider(new Dictionary<string,string> {{"CompilerVersion", "v4.0"}});
			case @"VB": return new Microsoft.VisualBasic.VBCodeProvider(new Dictionary<string,string> {{"CompilerVersion", "v4.0"}});
		}
		throw new Exception("Unknown language: " + script.Language);
	}

	public static string GetOutputFileName(Script script) {
		return GetOutputFileName(script, @"dll");
	}

	internal static string GetOutputFileName(string scriptName) {
		return GetOutputFileName(scriptName, @"dll");
	}

	private static string GetOutputFileName(Script script, string extension) {
		return GetOutputFileName(script.Name, extension);
	}

	/// <summary>
	/// Example: script "Invoice" gives ScriptDir + "/Invoice.dll". Script names are used as file
	/// names without escaping.
	/// </summary>
	private static string GetOutputFileName(string scriptName, string extension) {
		if (scriptName == null) throw new ArgumentNullException("scriptName");
		if (extension == null) throw new ArgumentNullException("extension");

		return _scriptDir + "/" + scriptName + "." + extension;
	}

	private static string GetCorePath() {
		return AppDomain.CurrentDomain.BaseDirectory + 
		       "bin/Zenleza.OC.Core.dll";
	}

	/// <summary>
	/// Resolution order: the application's bin folder, then the file of a loaded plug-in whose
	/// assembly name matches, then the bare name with ".dll" added, which is left for the compiler
	/// to find.
	/// </summary>
	private static string LookupExtReference(string assemblyName) {
		if (assemblyName == null) throw new ArgumentNullException("assemblyName");

		string localAssemblyPath = AppDomain.CurrentDomain.BaseDirectory + 
		       "bin/" + assemblyName + ".dll";
		if (File.Exists(localAssemblyPath)) return localAssemblyPath;

		foreach (PlugIn plugIn in OCServer.Instance.Extensibility.PlugIns) {
			if (plugIn.SourceAssembly.GetName().Name == assemblyName) {
				return plugIn.FileName;
			}
		}

		// Return the short name if this is not an extension
		return assemblyName.IndexOf(@".dll") > 0 ? assemblyName : assemblyName + @".dll";
	}

	/// <summary>
	/// Strips every "#include name;" and "#reference name;" directive from the code and returns the
	/// compiler reference list. The script's code is replaced with the stripped text, so the
	/// caller's Script object is changed.
	/// </summary>
	private static List<string> GetReferences(Script script, Stack<string> names, AssemblyReferenceRedirector assemblyReferenceRedirector) {
		// Dependencies
		if (script == null) throw new ArgumentNullException("script");
		if (names == null) throw new ArgumentNullException("names");

		// These defaults are always present. Directives only add to this list and never remove
		// from it.
		List<string> lst = new List<string> {
			@"System.dll",
			@"System.Core.dll",
			@"System.Data.Dll",
			@"mscorlib.dll",
			GetCorePath()
		};

		string code = script.Code;
		for (;;) {
			// Each pass removes one directive, so the loop ends once no "#include" text remains.
			// The search is plain text, so matches inside comments or strings are removed too.
			int index = code.IndexOf(@"#include");
			if (index == -1) break;

			// If there is no ';' after the directive, end is -1 and Substring throws.
			int end = code.IndexOf(@";", index);
			// The offset 8 is the length of "#include". Example: "#include Utils;" gives "Utils".
			string scriptName = code.Substring(index + 8, end - index - 8).Trim();
			code = code.Substring(0, index) + code.Substring(end + 1);

			// Check we are not creating a cyclic reference set
			if (names.Contains(scriptName)) {
				throw new Exception("Circular script reference");
			}

			names.Push(scriptName);
			// An included script must already be stored and compiled, because its dll is
			// referenced here and its source is not compiled again.
			Script refScript = (Script)Facade.GetScript(scriptName, true);
			if (refScript == null) {
				throw new ScriptException(
					String.Format("The script {0} ({1}) has a reference to the script {2} which could not be loaded.",
					              script.Name, 
					              script.Language, 
					              scriptName));
			}
			
			// Script is already compiled, so save some time and just use the compiled binary
			lst.Add(GetOutputFileName(refScript));

			if (names.Pop() != scriptName) throw new Exception(@"Unexpected exception: Circular Reference Stack corrupted");
		}

		for (;;) {
			int index = code.IndexOf(@"#reference");
			if (index == -1) break;

			int end = code.IndexOf(@";", index);
			// The offset 10 is the length of "#reference".
			string assemblyFileName = code.Substring(index + 10, end - index - 10).Trim();

			// Give clients a chance to redirect references.
			string redirectedAssemblyName = assemblyReferenceRedirector.GetRedirectedReference(assemblyFileName);

			code = code.Substring(0, index) + code.Substring(end + 1);

			lst.Add(LookupExtReference(redirectedAssemblyName));
		}

		// NOTE!: We are forced to update the code since we are removing statements.
		script.ReplaceCode(code);

		return lst;
	}

	#endregion

	# region Internal member functions
	/// <summary>
	/// Compiles script into a CLR assemly.
	/// </summary>
	/// <param name="script">
	/// Script that is to be compiled
	/// </param>
	/// <param name="names">
	/// Names of the scripts currently being resolved, used to detect circular references
	/// </param>
	/// <returns>
	/// Compiled script (assembly file)
	/// </returns>
	/// <remarks>
	/// the assembly file that gets returned is an in-memory assembly, not the one
	/// where the compiled code has been written to physically.
	/// </remarks>
	public static Assembly CompileScript(Script script, Stack<string> names, AssemblyReferenceRedirector assemblyReferenceRedirector) {
		if (script == null) {
			throw new ArgumentNullException(@"script");
		}
		if (names == null) {
			throw new ArgumentNullException(@"names");
		}

		using (ITraceSourceProxy traceSource =
			       Tracing.GetSourceRegion(String.Format("DotNetCompiler.CompileScript script:'{0}' language:'{1}'", script.Name, script.Language))) {
			try {
				// References must be gathered first, because this step also strips the directives
				// that the compiler would reject.
				List<string> references = GetReferences(script, names, assemblyReferenceRedirector);

				script = PreProcessScript(script, references);

				// Set the file names
				string fileName = GetOutputFileName(script);
				// The script is compiled into a unique temp folder and then copied over, so a
				// failed compile never overwrites the existing library.
				string tmpFileName = CompileToTempFileName(script, fileName, references);

				CopyTempFileToPermanentLocation(fileName, tmpFileName);

				DeleteTempFile(script, tmpFileName);

				// Create assembly from file name provided and return it
				return LoadAssembly(fileName);
			} catch (CompiledScriptCopyException) {
				throw;
			} catch (Exception exc) {
				throw new ScriptException("Error compiling script: " + script.Name, exc);
			}
		}
	}
	
	private static string CompileToTempFileName(Script script, string fileName, List<string> references) {
		using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion(string.Format("DotNetCompiler.CompileToTempFileName"))) {
			using (CodeDomProvider provider = CreateDomProvider(script)) {
				// Set the temporary file names
				string tmpFileName = GetTempCompiledFileName(fileName);
				traceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format(@"Temp compilation file name :'{0}'", tmpFileName));
				
				// The final false means the result is a library, not an executable.
				CompilerParameters compilerParameters = new CompilerParameters(references.ToArray(), tmpFileName, false);

				// Ensure directory for the temp copy exists
				Directory.CreateDirectory(Path.GetDirectoryName(tmpFileName));

				// Do the compilation
				CompilerResults results = provider.CompileAssemblyFromSource(compilerParameters, script.Code);
				if (results.Errors.Count > 0) {
					StringBuilder strError = new StringBuilder();
					strError.Append("Compile errors: ");

					foreach (CompilerError compErr in results.Errors) {
						strError.Append("Description: ");
						strError.Append(compErr.ErrorText);
						strError.Append(" \n\r");
						strError.Append("Line number: ");
						strError.Append(compErr.Line.ToString());
						strError.Append(" \n\r");
					}
					// A method group is passed here, so the message can be built lazily.
					traceSource.TraceEvent(TraceEventType.Error, 0, strError.ToString);

					throw new ScriptException(strError.ToString());
				}
				// Kept for failures that report a nonzero exit code without any listed errors.
				if (results.NativeCompilerReturnValue != 0) {
					// Compiling error
					StringBuilder strMsg = new StringBuilder();
					foreach (string strOutput in results.Output) {
						strMsg.Append(strOutput);
						strMsg.Append(" \n\r");
					}
					traceSource.TraceEvent(TraceEventType.Error, 0, strMsg.ToString);

					throw new Exception(strMsg.ToString());
				}
				return tmpFileName;
			}
		}
	}

	/// <summary>
	/// The copy is tried once more after 1.5 seconds on an IOException, since the destination can
	/// be briefly locked. A second failure throws CompiledScriptCopyException.
	/// </summary>
	private static void CopyTempFileToPermanentLocation(string fileName, string tmpFileName) {
		using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion(string.Format("DotNetCompiler.CopyTempFileToPermanentLocation"))) {
			try {
				// copy the temp file to the final permanent location, replacing any existing file
				traceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format(@"Copying temp file :'{0}' to final destination :'{1}'", tmpFileName, fileName));
				File.Copy(tmpFileName, fileName, true);
			} catch (IOException) {
				traceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format(@"First attempt to copy failed. Waiting to try again."));
				
				// Take a small break then try again, usually it went well on a second attempt.
				System.Threading.Thread.Sleep(1500);
				try {
					traceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format(@"Second attempt to copy."));
					
					File.Copy(tmpFileName, fileName, true);
				} catch (IOException exc) {
					string msg = string.Format(@"It was not possible to copy the temporary compiled script file '{0}' to its destination ('{1}').", tmpFileName, fileName);
					// so log the give exception, giving the reason and details (precise file names and such)
					traceSource.TraceEvent(TraceEventType.Error, 0, msg);

					// then throw compiled error to other programmers
					throw new CompiledScriptCopyException(tmpFileName, fileName, msg, exc);
				}
			}
		}
	}

	/// <summary>
	/// Removes the whole GUID folder. Failures are only logged, because the compiled library is
	/// already in place.
	/// </summary>
	private static void DeleteTempFile(Script script, string tmpFileName) {
		using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion(string.Format("DotNetCompiler.DeleteTempFile"))) {
			// delete the temp file
			try {
				string directoryName = Path.GetDirectoryName(tmpFileName);
				traceSource.TraceEvent(TraceEventType.Verbose, 0, string.Format(@"Deleting temporary file '{0}' and its directory.", tmpFileName));
				// Delete the directory as well since it was only created for this usage in the first place
				Directory.Delete(directoryName, true);
			} catch (Exception exc) {
				//we dont care if we cant cleanup, just write a log message, secondary to the copy of the script to its expected folder.
				string msg = string.Format(@"An error occurred while attempting to delete folder with the file '{0}' which was used temporarily during compilation of the script '{1}' --> {2}",
				                           tmpFileName,
				                           script.Name,
				                           exc);
				traceSource.TraceEvent(TraceEventType.Warning, 0, msg);
				
				//log the message, but use the logging context not associated with being inside a script that just completed execution
				LoggingFacade.Instance.WriteLogEntry(null, ComponentName, CompileTempFileDeleteEventName, CompileTempFileDeleteEventId, EventType.Deleted, LogLevel.Warning, msg);
			}
		}
	}

	/// <summary>
	/// The file is read into memory and loaded from bytes, so the dll on disk is not locked and can
	/// be replaced by a later compile. The loaded assembly therefore has an empty Location.
	/// </summary>
	private static Assembly LoadAssembly(string fileName) {

		using (ITraceSourceProxy traceSource = Tracing.GetSourceRegion(string.Format("DotNetCompiler.LoadAssembly"))) {
			// Load the file into a binary array to prevent locking of the file. The preferable method would be to use the Assembly.ReflectionOnlyLoadFrom functionality, but as this does not allow invoking
			// any methods on the assembly it is not feasable to use this for scripting. It is not possible to pass an external Appdomain as a parameter either, thus we cannot reflection-only load the assembly into another appdomain -and then load it into the current appdomain. Suggested as a natural feature: http://connect.microsoft.com/VisualStudio/feedback/ViewFeedback.aspx?FeedbackID=332328
			byte[] bin;
			using (FileStream fs = new FileStream(fileName, FileMode.Open)) {
				bin = new byte[fs.Length];
				// A single Read call is assumed to fill the buffer. A file larger than
				// int.MaxValue bytes cannot be handled.
				fs.Read(bin, 0, (int)fs.Length);
			}

			traceSource.TraceEvent(TraceEventType.Verbose, 0, @"Loading assembly into app domain.");
			Assembly assemb = Assembly.Load(bin);
			
			traceSource.TraceEvent(TraceEventType.Verbose, 0, "Loaded assembly: ".Append(assemb.FullName.Surround('\'')).Append(" from location: ").Append(assemb.Location.Surround('\'')).Append(" into context: " ).Append(assemb.HostContext.ToString()));

			// For some reasons we had to write this useless code due to a visual studio bug.
			// refer to http://blogs.msdn.com/tmarq/archive/2006/12/21/debugging-and-an-unexpected-stack-overflow.aspx
			// Contrary to the claim in the post, changing the Just-My-Code option does not fix the problem.
			assemb.ModuleResolve += tmp_ModuleResolve;

			return assemb;
		}
	}

	/// <summary>
	/// The last matching wildcard entry decides, so later configuration entries override earlier
	/// ones. If nothing matches, the result is false and preprocessing is skipped.
	/// </summary>
	private static Script PreProcessScript(Script script, List<string> references) {
		bool enabled = GetConfiguration()
			.AdviceEnabledScripts
			.OfType<ScriptConfigurationElement>()
			.Where(s => CompareWildcard(script.Name, s.Name, true))
			.Select(s => s.Include)
			.LastOrDefault();

		if (enabled) {
			IScriptPreProcessor preProcessor = new TracingScriptPreProcessor();
			preProcessor.PreProcessScript(script, references);
		}

		return script;
	}

	/// <summary>
	/// Matches a mask where '?' stands for one character and '*' for any run of characters. A
	/// trailing ';' or '*' in the mask is accepted once the input is used up. Example: "Inv*"
	/// matches "Invoice".
	/// </summary>
	private static bool CompareWildcard(string wildString, string mask, bool ignoreCase) {
		int iWild;
		int iMask = 0;
		for (iWild = 0; iWild != wildString.Length; iWild++) {
			if (iMask > mask.Length - 1) {
				return false;
			}

			switch (mask[iMask]) 
			{
				case '?':
					 break;
				case '*':
					if ((iMask + 1) == mask.Length) {
						return true;
					}
					do 
					{
						// Tries every split point after the '*' recursively, so the cost can grow
						// quickly when a mask has many stars.
						if (CompareWildcard(wildString.Substring(iWild + 1), mask.Substring(iMask + 1), ignoreCase)) {
							return true;
						}
						iWild++;
					} while (iWild != wildString.Length);
					return false;
				default:
					if (!ignoreCase && wildString[iWild] != mask[iMask]) {
						return false;
					}
					if (ignoreCase && Char.ToLower(wildString[iWild]) != Char.ToLower(mask[iMask])) {
						return false;
					}
					break;
			}

			iMask++;
		}

		// If the input is empty, iMask is 0 here, and an empty mask is accepted. Any other mask
		// has its first character checked.
		if ((iMask == mask.Length || mask[iMask] == ';' || mask[iMask] == '*') && iWild == wildString.Length) {
			return true;
		} else {
			return false;
		}
	}

	private static string GetTempCompiledFileName(string fileName) {
		if (fileName == null) throw new ArgumentNullException("fileName");
		
		// A fresh GUID folder per compile means parallel compiles of the same script never share a
		// temp path.
		string uniquePseudoDirName = Guid.NewGuid().ToString();

		return Path.Combine(Path.Combine(Path.GetDirectoryName(fileName), uniquePseudoDirName), Path.GetFileName(fileName));
	}

	#endregion

	#region non-SandcastleTags - method
	public static Assembly GetScript(Script script) {
		using (ITraceSourceProxy trace = Tracing.GetSourceRegion("DotNetCompiler.GetScript")) {
			if (script == null) {
				throw new ArgumentNullException(@"script");
			}

			// Only returns an already compiled assembly; this method never compiles.
			Assembly assembly = Facade.GetCompiledScript(script);
			if (assembly == null) {
				throw new ScriptException(string.Format("The script {0} ({1}) was requested, but has not been compiled", script.Name, script.Language));
			}
			return assembly;
		}
	}

	#endregion
	
	/// <summary>
	/// Executes the script.
	/// </summary>
	/// <param name="EventName">
	/// The name of the script event that is invoked if the script executes properly
	/// </param>
	/// <param name="Arguments">
	/// The arguments from the calling object
	/// </param>
	/// <returns>
	/// Returns any result of the calling script
	/// </returns>
	/// <remarks>
	/// Script developers must provide a method in the script having exactly 
	/// the same name as @EventName.
	/// </remarks>
	public object Execute(string EventName, ref object[] Arguments, IDictionary<string, string> projectVars, IDictionary<string, string> userVars) {
		using (ITraceSourceProxy trace = Tracing.GetSourceRegion(string.Format("DotNetCompiler.Execute(script:'{0}')", this.Script.Name))) {
			if (EventName == null) {
				throw new ArgumentNullException(@"EventName");
			}

			try {
				// Every failure, including a missing compiled script, is wrapped in OCException
				// together with the script's name and language.
				using (ScriptContext.Begin((Project)CurrentItem.Owner, CurrentItem, CurrentItem.ExecutionContext.User, CurrentItem.ExecutionContext)) {
					// Get compiled assembly
					Assembly assembly = GetScript((Script)this.Script);
					// The handler is attached only while the handler runs, so script-to-script
					// assembly loads resolve through stored scripts. It is detached in the finally
					// block even on failure.
					AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

					try {
						MethodInfo eventMember = GetEventHandlerMethodFromAssembly(assembly, EventName, Arguments);
						if (eventMember != null) {
							object scriptInstance = GetScriptInstance(eventMember);
							return InvokeEventMember(scriptInstance, eventMember, Arguments);
						}
						// A missing handler is not an error; the result is simply null.
						return null;
					} finally {
						AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
					}
				}
			} catch (Exception exc) {
				string msg = string.Format("There was an error executing the script {0} ({1})", Script.Name, Script.Language);
				trace.TraceEvent(TraceEventType.Critical, 0, msg);
				throw new OCException(msg, exc);
			}
		}
	}

	/// <summary>
	/// Arguments must not contain null, because GetType is called on each one. The first public
	/// class with a matching method that passes every EventHookAttribute wins.
	/// </summary>
	private static MethodInfo GetEventHandlerMethodFromAssembly(Assembly assembly, string eventName, Object[] args) {
		Type[] argTypes = args.Select(x => x.GetType()).ToArray();
		Type[] candidateEventHandlerTypes = assembly.GetTypes().Where(IsEventSink).ToArray();
		MethodInfo eventMember = candidateEventHandlerTypes.Select(t => SelectEventHandlerMethodFromCandidateType(t, eventName, argTypes)).Where(t => t != null).FirstOrDefault(IsEventHook);

		return eventMember;
	}

	private static MethodInfo SelectEventHandlerMethodFromCandidateType(Type candidateType, string eventName, Type[] argTypes) {
		// An exact signature match is tried first. The name-only lookup throws
		// AmbiguousMatchException when the name is overloaded.
		return candidateType.GetMethod(eventName, argTypes) ?? candidateType.GetMethod(eventName);
	}

	private static bool IsEventSink(Type type) {
		return type.IsClass && (type.GetCustomAttributes(typeof (NoEventSinkAttribute), true).Any() == false);
	}

	private static bool IsEventHook(MemberInfo member) {
		// With no hook attributes, All returns true, so the method counts as a hook.
		return member.GetCustomAttributes(typeof (EventHookAttribute), true).Cast<EventHookAttribute>().All(eh => eh.ShouldHook(member));
	}

	private static object GetScriptInstance(MemberInfo eventHandlerMemberInfo) {
		// The handler's type must have a public parameterless constructor; otherwise ctor is null
		// and invoking it throws.
		ConstructorInfo ctor = eventHandlerMemberInfo.ReflectedType.GetConstructor(Type.EmptyTypes);
		using (Tracing.GetSourceRegion(string.Format("Invoking contructor on type:'{0}'", eventHandlerMemberInfo.ReflectedType))) {

			return ctor.Invoke(new Object[] {});
		}
	}
	private static object InvokeEventMember(object scriptInstance, MemberInfo eventMember, object[] args) {
		using (Tracing.GetSourceRegion(string.Format("Invoking member '{1}' on type:'{0}'", eventMember.ReflectedType.Name, eventMember.Name))) {
			// The call is late bound by name, ignoring case, so it can choose a different overload
			// than the MethodInfo found earlier.
			object retVal = eventMember.ReflectedType.InvokeMember(eventMember.Name,
			                                                       BindingFlags.IgnoreCase |
			                                                       BindingFlags.Instance | BindingFlags.Public |
			                                                       BindingFlags.InvokeMethod, null, scriptInstance,
			                                                       args);
			return retVal;
		}
	}
	
	private static Module tmp_ModuleResolve(object sender, ResolveEventArgs e) {
		// Not used
		return null;
	}

	/// <summary>
	/// Assembly names are looked up as script names. The null check on sender runs before any
	/// script lookup.
	/// </summary>
	private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
		using (ITraceSourceProxy trace = Tracing.GetSourceRegion("DotNetCompiler.CurrentDomain_AssemblyResolve")) {
			if (sender == null) {
				throw new ArgumentNullException(@"sender");
			}

			trace.TraceEvent(TraceEventType.Information, 0, string.Format("Resolving '{0}'", args.Name));
			Script script = (Script)Facade.GetScript(args.Name);
			if (script != null) {
				trace.TraceEvent(TraceEventType.Information, 0, string.Format("Resolved from script with name: '{0}'", args.Name));
				return Facade.GetCompiledScript(Facade.GetScript(args.Name));
			} else {
				return null;
			}
		}
	}
}
}
