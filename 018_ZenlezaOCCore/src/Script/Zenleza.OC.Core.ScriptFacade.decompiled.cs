/*
 * Compiles stored C# scripts into DLL files in the script directory, loads them into the current
 * AppDomain and keeps both the script objects and the loaded assemblies in static,
 * case-insensitive caches shared by every instance. Script text is read and saved through the
 * injected IScriptStore. Compiling strips #include and #reference directives into a reference
 * list, compiles into a GUID-named folder, copies the result over the permanent DLL, deletes the
 * folder and loads the DLL's bytes. When the DLL cannot be overwritten, a .tmp copy is left beside
 * it and swapped in by the static constructor at the next start. DLLs of deleted scripts are
 * recorded in an XML list and removed at that same point, after the .tmp swap.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.CSharp;
using Microsoft.VisualBasic;
using Zenleza.OC.Core.Extensibility;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Logging;
using Zenleza.OC.Shared.Script;

namespace Zenleza.OC.Core.Script
{
	public sealed class ScriptFacade : IScriptFacade
	{
		/// <summary>
		/// Persistent set of DLL paths queued for deletion, stored as an XML-serialized string
		/// array in DllFileList.xml in the script directory. Keys are compared case-insensitively
		/// and the dictionary values are always null; only the keys matter.
		/// </summary>
		private class DllFileList
		{
			/// <summary>
			/// Single shared instance; the file is read once, when the static constructor creates
			/// it.
			/// </summary>
			public static readonly DllFileList Instance;

			private static readonly object Sync;

			/// <summary>
			/// Resolved once per instance from the script directory, so a later change of that
			/// directory does not move the list file.
			/// </summary>
			private readonly string _dataFile = GetDataFilePath();

			private Dictionary<string, string> _pathIndex;

			public IEnumerable<string> DllFilePaths => this._pathIndex.Keys;

			static DllFileList()
			{
				ScriptFacade.DllFileList.Sync = new object();
				ScriptFacade.DllFileList.Instance = new ScriptFacade.DllFileList();
			}

			private DllFileList()
			{
				this.LoadData();
			}

			/// <summary>
			/// Indexer assignment rather than Add, so queuing the same path twice, in any casing,
			/// keeps one entry instead of throwing. Nothing reaches disk until Save.
			/// </summary>
			public void AddDllPath(string path)
			{
				this._pathIndex[path] = null;
			}

			/// <summary>
			/// Rewrites the whole file (append is false) with the current keys; an empty set writes
			/// an empty array.
			/// </summary>
			public void Save()
			{
				object sync = ScriptFacade.DllFileList.Sync;
				bool lockTaken = false;
				try
				{
					Monitor.Enter(sync, ref lockTaken);
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
					using (TextWriter textWriter = new StreamWriter(this._dataFile, false))
					{
						string[] paths = new string[this._pathIndex.Keys.Count];
						this._pathIndex.Keys.CopyTo(paths, 0);
						xmlSerializer.Serialize(textWriter, paths);
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(sync);
					}
				}
			}

			public void Clear()
			{
				this._pathIndex.Clear();
			}

			/// <summary>
			/// A missing file leaves the set empty, as does a file that deserializes to null.
			/// </summary>
			private void LoadData()
			{
				this._pathIndex = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
				if (File.Exists(this._dataFile))
				{
					string[] paths = null;
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(string[]));
					using (FileStream fileStream = new FileStream(this._dataFile, FileMode.Open, FileAccess.Read, FileShare.Read))
					{
						paths = (xmlSerializer.Deserialize(fileStream) as string[]);
					}
					if (paths != null)
					{
						foreach (string path in paths)
						{
							// Add throws ArgumentException if the file holds two paths that differ
							// only by case, which makes the constructor and the type initializer
							// fail.
							this._pathIndex.Add(path, null);
						}
					}
				}
			}

			private static string GetDataFilePath()
			{
				string scriptDir = ScriptFacade.GetScriptDir();
				return Path.Combine(scriptDir, "DllFileList.xml");
			}
		}

		private const string TempScriptDir = "Temp";

		/// <summary>
		/// Script name to loaded assembly. GetCompiledScript, CompileScript and the status methods
		/// all read this, and DeleteScripts removes entries from it.
		/// </summary>
		private static readonly Dictionary<string, Assembly> _assemblyCache;

		/// <summary>
		/// Script name to the Script object last built by CreateScript; each CreateScript call
		/// replaces the entry.
		/// </summary>
		private static readonly Dictionary<string, Script> _scriptCache;

		/// <summary>
		/// Guards compilation and assembly loading. Monitor is reentrant, so a compile that
		/// triggers a nested compile through #include on the same thread does not block itself.
		/// </summary>
		private static readonly object _sync;

		/// <summary>
		/// "&lt;script dir&gt;/Temp", which holds the numbered copies that LoadCompiledScript loads
		/// with LoadFrom.
		/// </summary>
		private static readonly string _temporaryScriptDir;

		private readonly IScriptStore _scriptStore;

		/// <summary>
		/// Set on first call to GetConfiguration.
		/// </summary>
		private static DotNetCompilerConfigurationSection _configSection;

		private string TemporaryScriptDir => ScriptFacade._temporaryScriptDir;

		/// <summary>
		/// Runs once before first use. The Temp directory must exist before any LoadCompiledScript
		/// copy. A failure to create it is traced and rethrown as ScriptException, which makes the
		/// type initializer, and so every later use of ScriptFacade, fail.
		/// </summary>
		static ScriptFacade()
		{
			ScriptFacade._sync = new object();
			ScriptFacade._assemblyCache = new Dictionary<string, Assembly>(StringComparer.InvariantCultureIgnoreCase);
			ScriptFacade._scriptCache = new Dictionary<string, Script>(StringComparer.InvariantCultureIgnoreCase);
			ScriptFacade._temporaryScriptDir = Path.Combine(GetScriptDir(), TempScriptDir);
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("Initializing ScriptFacade", 0))
			{
				trace.TraceEvent(TraceEventType.Verbose, 0, $"Relative search path is: '{AppDomain.CurrentDomain.RelativeSearchPath}'");
				if (!Directory.Exists(ScriptFacade._temporaryScriptDir))
				{
					trace.TraceEvent(TraceEventType.Verbose, 0, $"Temporary script directory '{ScriptFacade._temporaryScriptDir}' does not exist. Attempting to create it.");
					try
					{
						Directory.CreateDirectory(ScriptFacade._temporaryScriptDir);
					}
					catch (Exception ex)
					{
						string message = $"Error initializing the ScriptFacade. An error occurred while creating the directory for compiled script dll-files '{ScriptFacade._temporaryScriptDir}'. The error was: '{ex.ToString()}'.";
						trace.TraceEvent(TraceEventType.Critical, 0, message);
						throw new ScriptException($"Error initializing the ScriptFacade. An error occurred while creating the directory for compiled script dll-files '{ScriptFacade._temporaryScriptDir}'", ex);
					}
				}
				// Order matters: pending .tmp files are first promoted to .dll, then DLLs of
				// deleted scripts are removed. A .tmp left for a script deleted in the same
				// session therefore becomes a .dll and is then deleted.
				ManageTempFiles();
				CleanUpCompiledFiles();
			}
		}

		public ScriptFacade(IScriptStore scriptStore)
		{
			this._scriptStore = scriptStore;
		}

		/// <summary>
		/// Only scripts whose language passes CanCompile are compiled; others get no entry in the
		/// result, so the result can be shorter than the list.
		/// </summary>
		public CompileResult[] CompileAll()
		{
			ScriptListItem[] items = this.GetList();
			List<CompileResult> results = new List<CompileResult>();
			foreach (ScriptListItem scriptListItem in items)
			{
				if (CanCompile(scriptListItem.Language))
				{
					// A fresh Script replaces any cached one, so the code compiled is the store's
					// current text.
					Script script = CreateScript(new ScriptIdentifier(scriptListItem.Name));
					CompileResult item = CompileScript(script);
					results.Add(item);
				}
			}
			return results.ToArray();
		}

		/// <summary>
		/// Returns one result per identifier, in order. Compile errors come back as unsuccessful
		/// results, but a null identifier or a language CanCompile rejects throws and ends the
		/// whole call.
		/// </summary>
		public CompileResult[] Compile(ScriptIdentifier[] scripts)
		{
			List<CompileResult> results = new List<CompileResult>();
			foreach (ScriptIdentifier scriptId in scripts)
			{
				CompileResult item = CompileScript(scriptId);
				results.Add(item);
			}
			return results.ToArray();
		}

		/// <summary>
		/// AssemblyPath is null when no DLL exists. TempAssemblyPath is set only when the cached
		/// assembly's Location differs from that path. An example is a load through
		/// LoadCompiledScript from Temp/Foo_1.dll. An assembly loaded from bytes has an empty
		/// Location, so it yields an empty string.
		/// </summary>
		public ScriptStatus[] GetScriptStatus()
		{
			ScriptListItem[] items = this.GetList();
			if (items == null || items.Length < 1)
			{
				return new ScriptStatus[0];
			}
			ScriptStatus[] statuses = new ScriptStatus[items.Length];
			for (int i = 0; i != items.Length; i++)
			{
				ScriptListItem itm = items[i];
				ScriptStatus scriptStatus = new ScriptStatus
				{
					ScriptName = itm.Name,
					Language = itm.Language,
					AssemblyPath = GetStatusAssemblyPath(itm),
					IsLoaded = GetStatusIsLoaded(itm),
					ScriptVersion = itm.ScriptVersion
				};
				scriptStatus.TempAssemblyPath = GetStatusTempAssemblyPath(itm, scriptStatus.AssemblyPath);
				statuses[i] = scriptStatus;
			}
			return statuses;
		}

		/// <summary>
		/// A null array throws and an empty one gives an empty result. Each entry goes through
		/// GetScriptData, which also replaces the script's cache entry.
		/// </summary>
		public ScriptData[] GetScripts(ScriptIdentifier[] scripts)
		{
			if (scripts == null)
			{
				throw new ArgumentNullException("scripts");
			}
			if (scripts.Length < 1)
			{
				return new ScriptData[0];
			}
			ScriptData[] result = new ScriptData[scripts.Length];
			for (int i = 0; i != result.Length; i++)
			{
				ScriptData scriptData = this.GetScriptData(scripts[i]);
				result[i] = scriptData;
			}
			return result;
		}

		public void PutScripts(IScriptData[] data)
		{
			PutScripts(data, compile: false);
		}

		/// <summary>
		/// Each item is checked and then saved before the next item is checked. An invalid item
		/// therefore throws with the earlier items already stored. The cast requires the concrete
		/// ScriptData type and throws InvalidCastException for any other IScriptData.
		/// </summary>
		public CompileResult[] PutScripts(IScriptData[] data, bool compile)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			if (data.Length < 1)
			{
				return new CompileResult[0];
			}
			foreach (IScriptData item in data)
			{
				ScriptData scriptData = (ScriptData)item;
				if (string.IsNullOrEmpty(scriptData.Name))
				{
					throw new ScriptException("A script name cannot be empty. The script cannot be saved.");
				}
				// The trimmed name is used only for the whitespace test. The untrimmed name is
				// what gets checked and saved, and it becomes the DLL file name.
				string trimmedName = scriptData.Name.Trim();
				if (trimmedName.Length < 1)
				{
					throw new ScriptException("Cannot save a script with only white space characters in the name.");
				}
				// The name becomes the DLL file name in GetOutputFileName, so characters the file
				// system rejects are refused here, for example a name containing ':' on Windows.
				char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
				foreach (char invalidChar in invalidFileNameChars)
				{
					int position = scriptData.Name.IndexOf(invalidChar);
					if (position >= 0)
					{
						throw new ScriptException($"The script name {scriptData.Name} contains the invalid character {invalidChar} at position {position}. The script cannot be saved.");
					}
				}
				this._scriptStore.Save(scriptData);
			}
			if (compile)
			{
				// With compile set, the results of Compile are returned and the cache update below
				// is skipped, because compiling rebuilds the Script objects anyway.
				ScriptIdentifier[] identifiers = GetIdentifiers(data);
				return this.Compile(identifiers);
			}
			// Without compilation, cached Script objects get the new code but _assemblyCache is
			// untouched, so GetCompiledScript keeps returning the previously compiled assembly.
			foreach (IScriptData item in data)
			{
				ScriptData scriptData = (ScriptData)item;
				if (!ScriptFacade._scriptCache.TryGetValue(scriptData.Name, out Script cachedScript))
				{
					CreateScript(new ScriptIdentifier(scriptData.Name));
				}
				else
				{
					cachedScript.Code = scriptData.Code;
				}
			}
			return new CompileResult[0];
		}

		/// <summary>
		/// Removes each script from the store and from both caches. An existing DLL is not deleted
		/// now; it is queued in DllFileList and deleted by CleanUpCompiledFiles at the next start.
		/// The list is saved once, after the loop.
		/// </summary>
		public void DeleteScripts(ScriptIdentifier[] scripts)
		{
			if (scripts == null)
			{
				throw new ArgumentNullException("scripts");
			}
			if (scripts.Length < 1)
			{
				return;
			}
			foreach (ScriptIdentifier scriptIdentifier in scripts)
			{
				this._scriptStore.Delete(scriptIdentifier.Name);
				if (ScriptFacade._scriptCache.ContainsKey(scriptIdentifier.Name))
				{
					ScriptFacade._scriptCache.Remove(scriptIdentifier.Name);
				}
				if (ScriptFacade._assemblyCache.ContainsKey(scriptIdentifier.Name))
				{
					ScriptFacade._assemblyCache.Remove(scriptIdentifier.Name);
				}
				string outputFileName = GetOutputFileName(scriptIdentifier.Name);
				if (File.Exists(outputFileName))
				{
					DllFileList.Instance.AddDllPath(outputFileName);
				}
			}
			DllFileList.Instance.Save();
		}

		public ScriptListItem[] GetList()
		{
			return this.GetList(getAllVersions: false);
		}

		public ScriptListItem[] GetList(bool getAllVersions)
		{
			return this.GetList(null, null, null, getAllVersions);
		}

		public ScriptListItem[] GetList(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter)
		{
			return this.GetList(scriptNameFilter, codeFilter, languageFilter, getAllVersions: false);
		}

		/// <summary>
		/// Name and code filters must use Contains and the language filter must use EqualTo. A null
		/// filter or an empty expression reaches the store as a null argument.
		/// </summary>
		public ScriptListItem[] GetList(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, bool getAllVersions)
		{
			if (scriptNameFilter != null && scriptNameFilter.MatchType != QueryFilterMatchType.Contains)
			{
				throw new ArgumentException("Script name match type must be 'Contains'.", "scriptNameFilter");
			}
			if (codeFilter != null && codeFilter.MatchType != QueryFilterMatchType.Contains)
			{
				throw new ArgumentException("Code match type must be 'Contains'.", "codeFilter");
			}
			if (languageFilter != null && languageFilter.MatchType != QueryFilterMatchType.EqualTo)
			{
				throw new ArgumentException("Laguage match type must be 'EqualTo'.", "languageFilter");
			}
			string nameExpression = (scriptNameFilter != null) ? ((!string.IsNullOrEmpty(scriptNameFilter.MatchExpression)) ? scriptNameFilter.MatchExpression : null) : null;
			string codeExpression = (codeFilter != null) ? ((!string.IsNullOrEmpty(codeFilter.MatchExpression)) ? codeFilter.MatchExpression : null) : null;
			string languageExpression = (languageFilter != null) ? ((!string.IsNullOrEmpty(languageFilter.MatchExpression)) ? languageFilter.MatchExpression : null) : null;
			return this._scriptStore.GetList(nameExpression, codeExpression, languageExpression).ToArray();
		}

		/// <summary>
		/// Only loads an existing DLL and never compiles. When no DLL exists, LoadCompiledScript
		/// throws ScriptException.
		/// </summary>
		public Assembly GetCompiledScript(IScriptData script)
		{
			if (script == null)
			{
				throw new ArgumentNullException("script");
			}
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion($"ScriptFacade.GetCompiledScript (name:{script.Name})", 0))
			{
				if (ScriptFacade._assemblyCache.ContainsKey(script.Name))
				{
					trace.TraceEvent(TraceEventType.Verbose, 0, "Found in _assemblyCache.");
					return ScriptFacade._assemblyCache[script.Name];
				}
				// Double-checked lookup: another thread may have loaded the assembly while this
				// one waited. Without the second check, LoadCompiledScript's Add would throw on
				// the duplicate key.
				object sync = ScriptFacade._sync;
				bool lockTaken = false;
				try
				{
					Monitor.Enter(sync, ref lockTaken);
					if (ScriptFacade._assemblyCache.ContainsKey(script.Name))
					{
						trace.TraceEvent(TraceEventType.Verbose, 0, "Found in _assemblyCache after waiting for lock.");
						return ScriptFacade._assemblyCache[script.Name];
					}
					trace.TraceEvent(TraceEventType.Verbose, 0, "Not found in _assemblyCache, loading.");
					this.LoadCompiledScript(script);
					return ScriptFacade._assemblyCache[script.Name];
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(sync);
					}
				}
			}
		}

		public IScriptData GetScript(string name)
		{
			return this.GetScript(name, compileIfNecessary: false);
		}

		/// <summary>
		/// Without compileIfNecessary, an uncached script returns null even if it exists in the
		/// store.
		/// </summary>
		public IScriptData GetScript(string name, bool compileIfNecessary)
		{
			if (ScriptFacade._scriptCache.TryGetValue(name, out Script value))
			{
				return value;
			}
			if (!compileIfNecessary)
			{
				return null;
			}
			object sync = ScriptFacade._sync;
			bool lockTaken = false;
			try
			{
				Monitor.Enter(sync, ref lockTaken);
				if (ScriptFacade._scriptCache.TryGetValue(name, out value))
				{
					return value;
				}
				// The CompileResult is not examined, so the Script is returned and cached whether
				// or not compilation succeeded.
				value = this.CreateScript(new ScriptIdentifier(name));
				this.CompileScript(value);
				return value;
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(sync);
				}
			}
		}

		/// <summary>
		/// Picks the first free numbered name in the Temp directory. For script "Foo", if
		/// Temp/Foo_1.dll and Temp/Foo_2.dll exist, the result is Temp/Foo_3.dll. Each load
		/// therefore gets its own file, even while earlier copies remain loaded.
		/// </summary>
		private string CreateTempAssemblyFileName(IScriptData script)
		{
			string outputFileName = GetOutputFileName(script);
			string extension = Path.GetExtension(outputFileName);
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(outputFileName);
			string pathFormat = Path.Combine(this.TemporaryScriptDir, fileNameWithoutExtension + "_{0}" + extension);
			int index = 1;
			while (File.Exists(string.Format(pathFormat, index)))
			{
				index++;
			}
			return string.Format(pathFormat, index);
		}

		private CompileResult CompileScript(ScriptIdentifier scriptId)
		{
			return this.CompileScript(scriptId, noRecompile: false);
		}

		private CompileResult CompileScript(Script script)
		{
			return this.CompileScript(script, noRecompile: false);
		}

		/// <summary>
		/// Rebuilds the Script from the store through CreateScript before compiling, replacing the
		/// cached object.
		/// </summary>
		private CompileResult CompileScript(ScriptIdentifier scriptId, bool noRecompile)
		{
			if (scriptId == null)
			{
				throw new ArgumentNullException("scriptId");
			}
			Script script = this.CreateScript(scriptId);
			if (script == null)
			{
				throw new ScriptException($"Data for the script {scriptId.Name} could not be loaded.");
			}
			return this.CompileScript(script, noRecompile);
		}

		/// <summary>
		/// With noRecompile, an assembly already in the cache is reported as success without
		/// compiling. Both callers in this class pass false, so they always recompile.
		/// </summary>
		private CompileResult CompileScript(Script script, bool noRecompile)
		{
			if (script == null)
			{
				throw new ArgumentNullException("script");
			}
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion($"ScriptFacade.CompileScript script:'{script.Name}' language:'{script.Language}'", 0))
			{
				if (!CanCompile(script.Language))
				{
					throw new ScriptException($"The script {script.Name} ({script.Language}) has a script language which does not support compilation by the ScriptFacade.");
				}
				Assembly assembly;
				if (noRecompile && ScriptFacade._assemblyCache.TryGetValue(script.Name, out assembly))
				{
					trace.TraceEvent(TraceEventType.Verbose, 0, "The script was already compiled.");
					return new CompileResult(success: true, script.Name, "The script was already compiled.");
				}
				object sync = ScriptFacade._sync;
				bool lockTaken = false;
				try
				{
					Monitor.Enter(sync, ref lockTaken);
					try
					{
						// Starts with an empty include stack and a new redirector for every
						// top-level compile. On success the new assembly replaces the cached one.
						assembly = this.CompileScript(script, new Stack<string>(), new AssemblyReferenceRedirector());
						ScriptFacade._assemblyCache[script.Name] = assembly;
						trace.TraceEvent(TraceEventType.Verbose, 0, "The script was compiled and added to the assembly cache.");
						return new CompileResult(success: true, script.Name);
					}
					catch (CompiledScriptCopyException copyException)
					{
						try
						{
							File.Copy(copyException.TemporaryFile, Path.ChangeExtension(copyException.DestinationFile, ".tmp"), overwrite: true);
							trace.TraceEvent(TraceEventType.Verbose, 0, "The script was compiled, but a restart is required for the changes to take effect.");
							return new CompileResult(success: true, script.Name, "The script was compiled, but a restart is required for the changes to take effect.", requiresRestart: true);
						}
						catch (Exception ex)
						{
							string message = "Unable to create temporary script file to be used after restart: " + ex;
							trace.TraceEvent(TraceEventType.Error, 0, message);
							return new CompileResult(success: false, script.Name, message);
						}
					}
					catch (Exception ex)
					{
						string message = "Error compiling script: " + ex;
						trace.TraceEvent(TraceEventType.Error, 0, message);
						return new CompileResult(success: false, script.Name, ex.ToString());
					}
				}
				finally
				{
					if (lockTaken)
					{
						Monitor.Exit(sync);
					}
				}
			}
		}

		/// <summary>
		/// Directives are resolved and stripped before compiling, so the compiler never sees them.
		/// A CompiledScriptCopyException is rethrown unchanged so the caller can schedule the
		/// restart copy. Every other failure is wrapped in a ScriptException naming the script.
		/// </summary>
		public Assembly CompileScript(Script script, Stack<string> names, AssemblyReferenceRedirector assemblyReferenceRedirector)
		{
			if (script == null)
			{
				throw new ArgumentNullException("script");
			}
			if (names == null)
			{
				throw new ArgumentNullException("names");
			}
			using (Tracing.GetSourceRegion($"DotNetCompiler.CompileScript script:'{script.Name}' language:'{script.Language}'", 0))
			{
				try
				{
					// Resolving #include can compile the included scripts first, through GetScript
					// with compileIfNecessary.
					List<string> references = this.GetReferences(script, names, assemblyReferenceRedirector);
					script = PreProcessScript(script, references);
					string outputFileName = GetOutputFileName(script);
					string tempFileName = CompileToTempFileName(script, outputFileName, references);
					CopyTempFileToPermanentLocation(outputFileName, tempFileName);
					DeleteTempFile(script, tempFileName);
					return LoadAssembly(outputFileName);
				}
				catch (CompiledScriptCopyException)
				{
					throw;
				}
				catch (Exception ex)
				{
					throw new ScriptException("Error compiling script: " + script.Name, ex);
				}
			}
		}

		/// <summary>
		/// Builds the compiler reference list: four framework assemblies, the core DLL, then one
		/// entry per directive. It rewrites the script's code without the directives. Any
		/// occurrence of the directive text counts, including one inside a comment or a string
		/// literal.
		/// </summary>
		private List<string> GetReferences(Script script, Stack<string> names, AssemblyReferenceRedirector assemblyReferenceRedirector)
		{
			if (script == null)
			{
				throw new ArgumentNullException("script");
			}
			if (names == null)
			{
				throw new ArgumentNullException("names");
			}
			List<string> references = new List<string>();
			references.Add("System.dll");
			references.Add("System.Core.dll");
			references.Add("System.Data.dll");
			references.Add("mscorlib.dll");
			references.Add(GetCorePath());
			string code = script.Code;
			int position;
			while (true)
			{
				position = code.IndexOf("#include");
				if (position == -1)
				{
					break;
				}
				// The directive runs to the next ';'. For "#include Helpers;" the name is
				// "Helpers", because 8 is the length of "#include". Without a following ';', end
				// is -1 and Substring throws, and the public CompileScript wraps that in a
				// ScriptException.
				int end = code.IndexOf(";", position);
				string includeName = code.Substring(position + 8, end - position - 8).Trim();
				code = code.Substring(0, position) + code.Substring(end + 1);
				// Throws when the name is already on the stack passed in. The name is pushed while
				// the included script is fetched and popped afterwards, so the stack returns to
				// its incoming state.
				if (names.Contains(includeName))
				{
					throw new Exception("Circular script reference");
				}
				names.Push(includeName);
				IScriptData includedScript = this.GetScript(includeName, compileIfNecessary: true);
				if (includedScript == null)
				{
					throw new ScriptException($"The script {script.Name} ({script.Language}) has a reference to the script {includeName} which could not be loaded.");
				}
				// The reference is the included script's permanent DLL path, so that file must
				// exist when the compiler runs.
				references.Add(GetOutputFileName(includedScript));
				if (!names.Pop().Equals(includeName))
				{
					throw new Exception("Unexpected exception: Circular Reference Stack corrupted");
				}
			}
			// Runs only after every #include has been removed. 10 is the length of "#reference",
			// and the name may be redirected before it is looked up.
			while (true)
			{
				position = code.IndexOf("#reference");
				if (position == -1)
				{
					break;
				}
				int end = code.IndexOf(";", position);
				string assemblyName = code.Substring(position + 10, end - position - 10).Trim();
				string redirectedReference = assemblyReferenceRedirector.GetRedirectedReference(assemblyName);
				code = code.Substring(0, position) + code.Substring(end + 1);
				references.Add(LookupExtReference(redirectedReference));
			}
			script.ReplaceCode(code);
			return references;
		}

		/// <summary>
		/// Search order: "&lt;base dir&gt;bin/&lt;name&gt;.dll", then a plug-in whose assembly
		/// simple name equals the name, then the bare name. For example, "System.Xml" with neither
		/// match becomes "System.Xml.dll" and is left for the compiler to resolve.
		/// </summary>
		private static string LookupExtReference(string assemblyName)
		{
			if (assemblyName == null)
			{
				throw new ArgumentNullException("assemblyName");
			}
			string path = AppDomain.CurrentDomain.BaseDirectory + "bin/" + assemblyName + ".dll";
			if (File.Exists(path))
			{
				return path;
			}
			foreach (PlugIn plugIn in OCServer.Instance.Extensibility.PlugIns)
			{
				if (plugIn.SourceAssembly.GetName().Name == assemblyName)
				{
					return plugIn.FileName;
				}
			}
			if (assemblyName.IndexOf(".dll") > 0)
			{
				return assemblyName;
			}
			return assemblyName + ".dll";
		}

		/// <summary>
		/// Added to every compile so scripts can use the core assembly's types.
		/// </summary>
		private static string GetCorePath()
		{
			return AppDomain.CurrentDomain.BaseDirectory + "bin/Zenleza.OC.Core.dll";
		}

		private static Script PreProcessScript(Script script, List<string> references)
		{
			// The last configured entry whose wildcard matches the script name decides, and no
			// match means false. With entries "*" (include) followed by "Temp*" (exclude), script
			// "TempJob" is not preprocessed.
			bool adviceEnabled = Enumerable.LastOrDefault(Enumerable.Select(Enumerable.Where(Enumerable.OfType<ScriptConfigurationElement>(GetConfiguration().AdviceEnabledScripts), (ScriptConfigurationElement s) => CompareWildcard(script.Name, s.Name, ignoreCase: true)), (ScriptConfigurationElement s) => s.Include));
			if (adviceEnabled)
			{
				new TracingScriptPreProcessor().PreProcessScript(script, references);
			}
			return script;
		}

		/// <summary>
		/// '?' matches any one character and '*' any run. A ';' reached in the mask right after the
		/// whole name matched also counts as a match, so "Foo" matches "Foo;Bar" but "Bar" does
		/// not. An empty name matches only an empty mask or one starting with ';' or '*'.
		/// </summary>
		private static bool CompareWildcard(string wildString, string mask, bool ignoreCase)
		{
			int maskIndex = 0;
			int index = 0;
			for (; index != wildString.Length; index++)
			{
				if (maskIndex > mask.Length - 1)
				{
					return false;
				}
				switch (mask[maskIndex])
				{
				case '?':
					break;
				// A trailing '*' accepts the rest at once. Otherwise the rest of the mask is tried
				// against the name after each position from the current one, so a middle '*'
				// covers at least one character: "abc" matches "a*c", but "ac" does not.
				case '*':
					if (maskIndex + 1 == mask.Length)
					{
						return true;
					}
					while (index != wildString.Length)
					{
						if (CompareWildcard(wildString.Substring(index + 1), mask.Substring(maskIndex + 1), ignoreCase))
						{
							return true;
						}
						index++;
					}
					return false;
				default:
					if (!ignoreCase && wildString[index] != mask[maskIndex])
					{
						return false;
					}
					if (ignoreCase && char.ToLower(wildString[index]) != char.ToLower(mask[maskIndex]))
					{
						return false;
					}
					break;
				}
				maskIndex++;
			}
			// After the name is used up, remaining mask text is accepted only when it starts with
			// ';' or '*'. For example, "ab" against "ab*" gives true, and "ab" against "abc" gives
			// false.
			if (index == wildString.Length && (maskIndex == mask.Length || mask[maskIndex] == ';' || mask[maskIndex] == '*'))
			{
				return true;
			}
			return false;
		}

		internal static DotNetCompilerConfigurationSection GetConfiguration()
		{
			// Read lazily and kept for the process lifetime. A missing "Zenleza.DotNetCompiler"
			// section falls back to default settings instead of failing.
			if (ScriptFacade._configSection == null)
			{
				ScriptFacade._configSection = (DotNetCompilerConfigurationSection)ConfigurationManager.GetSection("Zenleza.DotNetCompiler");
				if (ScriptFacade._configSection == null)
				{
					ScriptFacade._configSection = new DotNetCompilerConfigurationSection();
				}
			}
			return ScriptFacade._configSection;
		}

		public static string GetOutputFileName(IScriptData script)
		{
			return GetOutputFileName(script, "dll");
		}

		internal static string GetOutputFileName(string scriptName)
		{
			return GetOutputFileName(scriptName, "dll");
		}

		private static string GetOutputFileName(IScriptData script, string extension)
		{
			return GetOutputFileName(script.Name, extension);
		}

		/// <summary>
		/// Every DLL path comes from the script name alone, for example "Foo" becomes ScriptDir +
		/// "/Foo.dll", joined with '/' rather than Path.Combine. A script saved under a new name
		/// therefore gets a new file.
		/// </summary>
		private static string GetOutputFileName(string scriptName, string extension)
		{
			if (scriptName == null)
			{
				throw new ArgumentNullException("scriptName");
			}
			if (extension == null)
			{
				throw new ArgumentNullException("extension");
			}
			string scriptDir = GetScriptDir();
			string dir = scriptDir;
			scriptDir = dir + "/" + scriptName + "." + extension;
			return scriptDir;
		}

		public static string GetScriptDir()
		{
			return Globals.ScriptDir;
		}

		/// <summary>
		/// The output path comes from GetTempCompiledFileName, and its GUID folder is created first
		/// because the compiler does not create it. Debug information is off, so no .pdb is
		/// written.
		/// </summary>
		private static string CompileToTempFileName(Script script, string fileName, List<string> references)
		{
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("DotNetCompiler.CompileToTempFileName", 0))
			{
				using (CodeDomProvider codeDomProvider = CreateDomProvider(script))
				{
					string tempCompiledFileName = GetTempCompiledFileName(fileName);
					trace.TraceEvent(TraceEventType.Verbose, 0, $"Temp compilation file name :'{tempCompiledFileName}'");
					CompilerParameters options = new CompilerParameters(references.ToArray(), tempCompiledFileName, includeDebugInformation: false);
					Directory.CreateDirectory(Path.GetDirectoryName(tempCompiledFileName));
					CompilerResults compilerResults = codeDomProvider.CompileAssemblyFromSource(options, script.Code);
					// Only entries that are errors fail the compile, and every entry, warnings
					// included, is listed in the message.
					if (compilerResults.Errors.HasErrors)
					{
						StringBuilder stringBuilder = new StringBuilder();
						stringBuilder.Append("Compile errors: ");
						foreach (CompilerError error in compilerResults.Errors)
						{
							stringBuilder.Append("Description: ");
							stringBuilder.Append(error.ErrorText);
							stringBuilder.Append(" \n\r");
							stringBuilder.Append("Line number: ");
							stringBuilder.Append(error.Line.ToString());
							stringBuilder.Append(" \n\r");
						}
						trace.TraceEvent(TraceEventType.Error, 0, new Func<string>(stringBuilder.ToString));
						throw new ScriptException(stringBuilder.ToString());
					}
					// A non-zero compiler exit code with no error entries still fails. The raw
					// compiler output is then thrown as a plain Exception.
					if (compilerResults.NativeCompilerReturnValue != 0)
					{
						StringBuilder outputBuilder = new StringBuilder();
						foreach (string line in compilerResults.Output)
						{
							outputBuilder.Append(line);
							outputBuilder.Append(" \n\r");
						}
						trace.TraceEvent(TraceEventType.Error, 0, new Func<string>(outputBuilder.ToString));
						throw new Exception(outputBuilder.ToString());
					}
					return tempCompiledFileName;
				}
			}
		}

		/// <summary>
		/// Language names are matched exactly and case-sensitively: "CSharp" or "VB". Both
		/// providers are asked for compiler version v4.0, and any other value throws.
		/// </summary>
		private static CodeDomProvider CreateDomProvider(Script script)
		{
			string language = script.Language;
			if (language != null)
			{
				switch (language)
				{
				case "CSharp":
					return new CSharpCodeProvider(new Dictionary<string, string>
					{
						{
							"CompilerVersion",
							"v4.0"
						}
					});
				case "VB":
					return new VBCodeProvider(new Dictionary<string, string>
					{
						{
							"CompilerVersion",
							"v4.0"
						}
					});
				}
			}
			throw new Exception("Unknown language: " + script.Language);
		}

		/// <summary>
		/// Keeps the final file name inside a fresh GUID folder beside the final file. For example,
		/// "&lt;dir&gt;/Foo.dll" becomes "&lt;dir&gt;/&lt;guid&gt;/Foo.dll", so the compiled
		/// assembly's file name matches the permanent one.
		/// </summary>
		private static string GetTempCompiledFileName(string fileName)
		{
			if (fileName == null)
			{
				throw new ArgumentNullException("fileName");
			}
			string folderName = Guid.NewGuid().ToString();
			string folder = Path.Combine(Path.GetDirectoryName(fileName), folderName);
			return Path.Combine(folder, Path.GetFileName(fileName));
		}

		/// <summary>
		/// Retries once after 1.5 seconds on IOException, for instance when the target DLL is in
		/// use. A second failure becomes CompiledScriptCopyException with both paths. Other
		/// exception types pass through unchanged.
		/// </summary>
		private static void CopyTempFileToPermanentLocation(string fileName, string tmpFileName)
		{
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("DotNetCompiler.CopyTempFileToPermanentLocation", 0))
			{
				try
				{
					trace.TraceEvent(TraceEventType.Verbose, 0, $"Copying temp file :'{tmpFileName}' to final destination :'{fileName}'");
					File.Copy(tmpFileName, fileName, overwrite: true);
				}
				catch (IOException)
				{
					trace.TraceEvent(TraceEventType.Verbose, 0, "First attempt to copy failed. Waiting to try again.");
					Thread.Sleep(1500);
					try
					{
						trace.TraceEvent(TraceEventType.Verbose, 0, "Second attempt to copy.");
						File.Copy(tmpFileName, fileName, overwrite: true);
					}
					catch (IOException ex)
					{
						string message = $"It was not possible to copy the temporary compiled script file '{tmpFileName}' to its destination ('{fileName}').";
						trace.TraceEvent(TraceEventType.Error, 0, message);
						throw new CompiledScriptCopyException(tmpFileName, fileName, message, ex);
					}
				}
			}
		}

		/// <summary>
		/// Deletes the whole GUID folder, not just the file. Failure is only traced as a warning,
		/// so a stray folder never fails a compile that already succeeded.
		/// </summary>
		private static void DeleteTempFile(Script script, string tmpFileName)
		{
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("DotNetCompiler.DeleteTempFile", 0))
			{
				try
				{
					trace.TraceEvent(TraceEventType.Verbose, 0, $"Deleting temporary file '{tmpFileName}' and its directory.");
					Directory.Delete(Path.GetDirectoryName(tmpFileName), recursive: true);
				}
				catch (Exception ex)
				{
					string message = $"An error occurred while attempting to delete folder with the file '{tmpFileName}' which was used temporarily during compilation of the script '{script.Name}' --> {ex}";
					trace.TraceEvent(TraceEventType.Warning, 0, message);
				}
			}
		}

		/// <summary>
		/// Loads from a byte array rather than the path, which leaves the permanent DLL file free
		/// to be overwritten by the next compile.
		/// </summary>
		private static Assembly LoadAssembly(string fileName)
		{
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("DotNetCompiler.LoadAssembly", 0))
			{
				byte[] bytes;
				using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
				{
					bytes = new byte[fileStream.Length];
					fileStream.Read(bytes, 0, (int)fileStream.Length);
				}
				trace.TraceEvent(TraceEventType.Verbose, 0, "Loading assembly into app domain.");
				Assembly assembly = Assembly.Load(bytes);
				trace.TraceEvent(TraceEventType.Verbose, 0, FluentString.Append(FluentString.Append(FluentString.Append(FluentString.Append(FluentString.Append("Loaded assembly: ", FluentString.Surround(assembly.FullName, '\'')), " from location: "), FluentString.Surround(assembly.Location, '\'')), " into context: "), assembly.HostContext.ToString()));
				// The handler always returns null, so module resolution is left to the runtime.
				// Mono throws when a handler is added to a loaded assembly, so it is added on .NET only.
				if (Type.GetType("Mono.Runtime") == null)
					assembly.ModuleResolve += tmp_ModuleResolve;
				return assembly;
			}
		}

		private static Module tmp_ModuleResolve(object sender, ResolveEventArgs e)
		{
			return null;
		}

		/// <summary>
		/// Always builds a new Script bound to the store and replaces any cached entry with the
		/// same name.
		/// </summary>
		private Script CreateScript(ScriptIdentifier scriptId)
		{
			Script script = new Script(scriptId.Name, this._scriptStore);
			ScriptFacade._scriptCache[script.Name] = script;
			return script;
		}

		/// <summary>
		/// Copies the permanent DLL to a new numbered file in Temp and loads that copy with
		/// LoadFrom, leaving the permanent DLL free for recompiling. Add throws if the name is
		/// already cached, which is why GetCompiledScript checks again under the lock.
		/// </summary>
		private void LoadCompiledScript(IScriptData script)
		{
			using (Tracing.GetSourceRegion("ScriptFacade.LoadCompiledScript", 0))
			{
				if (script == null)
				{
					throw new ArgumentNullException("script");
				}
				string outputFileName = GetOutputFileName(script);
				if (!File.Exists(outputFileName))
				{
					throw new ScriptException($"It was not possible to load the script {script.Name} ({script.Language}). It has not been compiled.");
				}
				string tempFileName = this.CreateTempAssemblyFileName(script);
				File.Copy(outputFileName, tempFileName, overwrite: true);
				Assembly assembly = Assembly.LoadFrom(tempFileName);
				ScriptFacade._assemblyCache.Add(script.Name, assembly);
			}
		}

		/// <summary>
		/// Only "csharp", in any casing, is accepted. VB scripts are never compiled through this
		/// class even though CreateDomProvider supports them.
		/// </summary>
		private static bool CanCompile(string scriptLanguage)
		{
			return StringComparer.InvariantCultureIgnoreCase.Compare(scriptLanguage, "csharp") == 0;
		}

		private static string GetStatusAssemblyPath(ScriptListItem itm)
		{
			string outputFileName = GetOutputFileName(itm.Name);
			if (!File.Exists(outputFileName))
			{
				return null;
			}
			return outputFileName;
		}

		/// <summary>
		/// True only when the cached assembly object is among the assemblies currently loaded in
		/// this AppDomain.
		/// </summary>
		private bool GetStatusIsLoaded(ScriptListItem itm)
		{
			if (!ScriptFacade._assemblyCache.TryGetValue(itm.Name, out Assembly cachedAssembly))
			{
				return false;
			}
			foreach (Assembly loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (loadedAssembly == cachedAssembly)
				{
					return true;
				}
			}
			return false;
		}

		private string GetStatusTempAssemblyPath(ScriptListItem itm, string originalAssemblyPath)
		{
			if (!ScriptFacade._assemblyCache.TryGetValue(itm.Name, out Assembly value))
			{
				return null;
			}
			if (value.Location != originalAssemblyPath)
			{
				return value.Location;
			}
			return null;
		}

		/// <summary>
		/// Goes through CreateScript, so reading a script also refreshes its cache entry from the
		/// store.
		/// </summary>
		private ScriptData GetScriptData(ScriptIdentifier scriptId)
		{
			if (scriptId == null)
			{
				throw new ArgumentNullException("scriptId");
			}
			Script script = this.CreateScript(scriptId);
			if (script == null)
			{
				return null;
			}
			return new ScriptData(script.Name, script.Language, script.Code);
		}

		private static ScriptIdentifier[] GetIdentifiers(IScriptData[] scriptData)
		{
			if (scriptData == null || scriptData.Length < 1)
			{
				return new ScriptIdentifier[0];
			}
			ScriptIdentifier[] identifiers = new ScriptIdentifier[scriptData.Length];
			for (int i = 0; i != identifiers.Length; i++)
			{
				IScriptData item = scriptData[i];
				ScriptIdentifier scriptIdentifier = new ScriptIdentifier(item.Name);
				identifiers[i] = scriptIdentifier;
			}
			return identifiers;
		}

		/// <summary>
		/// Every *.tmp file at the top level of the script directory, not only ones left by
		/// CompileScript, is copied over the same-name .dll and then deleted. A second failed copy
		/// throws out of the static constructor.
		/// </summary>
		private static void ManageTempFiles()
		{
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("ScriptFacade.ManageTempFiles", 0))
			{
				string scriptDir = GetScriptDir();
				string[] tmpFiles = Directory.GetFiles(scriptDir, "*.tmp");
				foreach (string tmpFile in tmpFiles)
				{
					string dllFile = Path.ChangeExtension(tmpFile, ".dll");
					trace.TraceEvent(TraceEventType.Verbose, 0, FluentString.Append(FluentString.Append(FluentString.Append("Copying file ", FluentString.Surround(tmpFile, '\'')), " to "), FluentString.Surround(dllFile, '\'')));
					try
					{
						File.Copy(tmpFile, dllFile, overwrite: true);
					}
					catch (IOException)
					{
						trace.TraceEvent(TraceEventType.Verbose, 0, "First attempt to copy failed. Waiting to try again.");
						Thread.Sleep(1500);
						trace.TraceEvent(TraceEventType.Verbose, 0, "Second attempt to copy.");
						File.Copy(tmpFile, dllFile, overwrite: true);
					}
					trace.TraceEvent(TraceEventType.Verbose, 0, FluentString.Append("Deleting file ", FluentString.Surround(tmpFile, '\'')));
					File.Delete(tmpFile);
				}
			}
		}

		/// <summary>
		/// Deletes each queued DLL that still exists and then empties and saves the list. A failed
		/// delete throws before Clear, so the list on disk keeps every entry and the attempt
		/// repeats at the next start.
		/// </summary>
		private static void CleanUpCompiledFiles()
		{
			using (ITraceSourceProxy trace = Tracing.GetSourceRegion("ScriptFacade.CleanUpCompiledFiles", 0))
			{
				IEnumerable<string> dllFilePaths = DllFileList.Instance.DllFilePaths;
				foreach (string path in dllFilePaths)
				{
					if (File.Exists(path))
					{
						try
						{
							trace.TraceEvent(TraceEventType.Verbose, 0, FluentString.Append("Deleting file ", FluentString.Surround(path, '\'')));
							File.Delete(path);
						}
						catch (Exception innerException)
						{
							throw new ScriptException($"Failed to delete the dll-file {path}. The file was marked for deletion because its script was deleted.", innerException);
						}
					}
				}
				DllFileList.Instance.Clear();
				DllFileList.Instance.Save();
			}
		}
	}
}
