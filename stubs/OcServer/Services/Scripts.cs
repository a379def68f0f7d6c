// Stands in for the OC server's Scripts web service (OC4/Scripts.asmx): only the methods the designer calls.
// Scripts are stored as files under <data>/Scripts and compiled for real with CodeDom's C# compiler.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Microsoft.CSharp;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Script;

namespace OcServer.Services
{
    /// <summary>
    /// Lists, returns, stores and compiles scripts kept as one XML file per script name.
    /// </summary>
    [WebService(Namespace = "http://Zenleza.com/OC/ScriptService")]
    public class Scripts : WebService
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ScriptData));

        [WebMethod(MessageName = "GetListFilteredWithGetAllVersionsParameter")]
        public ScriptListItem[] GetList(QueryFilter scriptNameFilter, QueryFilter codeFilter, QueryFilter languageFilter, bool getAllVersions)
        {
            // One version of each script is kept, so getAllVersions changes nothing.
            return Directory.GetFiles(Folder, "*.xml")
                .Select(Read)
                .Where(s => Matches(scriptNameFilter, s.Name) && Matches(codeFilter, s.Code) && Matches(languageFilter, s.Language))
                .OrderBy(s => s.Name, StringComparer.OrdinalIgnoreCase)
                .Select(s => new ScriptListItem(s.Name, s.Language))
                .ToArray();
        }

        [WebMethod]
        public ScriptData[] GetScripts(ScriptIdentifier[] scripts)
        {
            return scripts.Select(id => Find(id.Name)).ToArray();
        }

        [WebMethod(MessageName = "PutScriptsWithCompileOption")]
        public CompileResult[] PutScripts(ScriptData[] data, bool compile)
        {
            foreach (ScriptData script in data)
            {
                using (var writer = new StreamWriter(FileOf(script.Name), false, Encoding.UTF8))
                {
                    Serializer.Serialize(writer, script);
                }
            }
            return compile ? data.Select(CompileScript).ToArray() : new CompileResult[0];
        }

        [WebMethod]
        public CompileResult[] Compile(ScriptIdentifier[] scripts)
        {
            return scripts.Select(id => CompileScript(Find(id.Name))).ToArray();
        }

        private static string Folder
        {
            get { return Directory.CreateDirectory(Path.Combine(Data.Root, "Scripts")).FullName; }
        }

        private static string FileOf(string name)
        {
            return Path.Combine(Folder, name + ".xml");
        }

        private static ScriptData Read(string file)
        {
            using (var reader = File.OpenText(file))
            {
                return (ScriptData)Serializer.Deserialize(reader);
            }
        }

        private static ScriptData Find(string name)
        {
            if (!File.Exists(FileOf(name)))
            {
                throw new SoapException("Script error - can't find script " + name, SoapException.ServerFaultCode);
            }
            return Read(FileOf(name));
        }

        private static bool Matches(QueryFilter filter, string value)
        {
            if (filter == null)
            {
                return true;
            }
            bool match;
            switch (filter.MatchType)
            {
                case QueryFilterMatchType.EqualTo:
                    match = string.Equals(value, filter.MatchExpression, StringComparison.OrdinalIgnoreCase);
                    break;
                case QueryFilterMatchType.Contains:
                    match = (value ?? string.Empty).IndexOf(filter.MatchExpression ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
                    break;
                default:
                    throw new SoapException("Unsupported match type " + filter.MatchType, SoapException.ClientFaultCode);
            }
            return match != filter.NegativeMatchType;
        }

        /// <summary>
        /// Compiles the script into <data>/Scripts/bin/<name>.dll; the errors become the result's message.
        /// </summary>
        private static CompileResult CompileScript(ScriptData script)
        {
            if (!string.Equals(script.Language, "CSharp", StringComparison.OrdinalIgnoreCase))
            {
                throw new SoapException("Unknown language: " + script.Language, SoapException.ClientFaultCode);
            }
            string output = Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "bin")).FullName, script.Name + ".dll");
            var parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Data.dll" }, output, false);
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, script.Code);
                var message = new StringBuilder("Error compiling script " + script.Name + ":\n");
                foreach (CompilerError error in results.Errors)
                {
                    message.AppendFormat("Line {0}: {1} {2}\n", error.Line, error.ErrorNumber, error.ErrorText);
                }
                return results.Errors.HasErrors ? new CompileResult(false, script.Name, message.ToString()) : new CompileResult(true, script.Name, "Compiled");
            }
        }
    }
}
