// Stands in for Microsoft.JScript.JScriptCodeProvider (JScript .NET, not on Mono) as far as the
// designer calls it: CompileAssemblyFromSource to check a script. The check is the syntax check of
// Jint's parser; no assembly is produced.
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;

namespace Microsoft.JScript
{
    /// <summary>
    /// Checks JavaScript sources for syntax errors. A syntax error is reported as error JS1002 with
    /// the parser's message and position.
    /// </summary>
    public class JScriptCodeProvider : CodeDomProvider
    {
        public const string SyntaxErrorNumber = "JS1002";

        public override string FileExtension
        {
            get { return "js"; }
        }

        public override CompilerResults CompileAssemblyFromSource(CompilerParameters options, params string[] sources)
        {
            var results = new CompilerResults(options == null ? null : options.TempFiles);
            foreach (var source in sources ?? new string[0])
            {
                try
                {
                    // Parsing only: the script is never run.
                    Jint.Engine.PrepareScript(source ?? string.Empty);
                }
                catch (Exception exception) when (IsSyntaxError(exception))
                {
                    results.Errors.Add(new CompilerError(string.Empty, 0, 0, SyntaxErrorNumber, exception.Message));
                }
            }
            return results;
        }

        private static bool IsSyntaxError(Exception exception)
        {
            return exception is Acornima.ParseErrorException || exception is Jint.ScriptPreparationException;
        }

        [Obsolete("Only the source check is available.")]
        public override ICodeGenerator CreateGenerator()
        {
            throw new NotSupportedException();
        }

        [Obsolete("Only the source check is available.")]
        public override ICodeCompiler CreateCompiler()
        {
            throw new NotSupportedException();
        }
    }
}
