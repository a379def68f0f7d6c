/*
 * Rewrites C# script source so that every method body runs inside a using block that opens a
 * tracing region named after the method. The script is parsed with NRefactory into a syntax tree,
 * each class method with a body is rewritten in place, and the tree is printed back to C# text.
 * The result replaces Script.Code, and the runtime assembly the injected call needs is appended to
 * the caller's reference list. The flow must run in the order parse, transform, format, because
 * the tree is the only state passed between the steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using ICSharpCode.NRefactory;
using ICSharpCode.NRefactory.Ast;
using ICSharpCode.NRefactory.PrettyPrinter;

using Zenleza.OC.Core.Script;

namespace Zenleza.OC.Core.Script
{
    internal class TracingScriptPreProcessor
    {
        /// <summary>
        /// Absolute path, built from the application base directory, of the assembly that holds
        /// InstrumentationTracer, which the injected code calls.
        /// </summary>
        private static readonly List<string> RequiredReferences = new List<string>{ AppDomain.CurrentDomain.BaseDirectory + @"bin/Zenleza.OC.Scripting.Runtime.Impl.dll" };

        /// <summary>
        /// Private exception type, so callers outside this class can only catch it as a general
        /// Exception.
        /// </summary>
        private class PreprocessingException : Exception
        {
            public PreprocessingException()
            {
            }

            public PreprocessingException(string message) : base(message)
            {
            }

            public PreprocessingException(string message, Exception innerException) : base(message, innerException)
            {
            }

            protected PreprocessingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// Mutates both arguments: references gains the required assembly and script.Code is
        /// overwritten; the same Script instance is returned. Any language other than "CSharp"
        /// throws before either argument is changed.
        /// </summary>
        public Script PreProcessScript(Script script, List<string> references)
        {
            if (script.Language == DotNetLanguages.CSharp)
            {
                AddRequredReferencesIfNecesasary(references);
				var compilationUnit = GetCompilationUnit(script.Code);
                compilationUnit = TransformCompilationUnit(compilationUnit);
                script.Code = FormatCompilationUnit(compilationUnit);
            }
            else
            {
                throw new PreprocessingException(string.Format("Language '{0}' is not supported by preprocessor.", script.Language));
            }

            return script;
        }

        private static void AddRequredReferencesIfNecesasary(List<string> references)
        {
            // Adds only the paths not already in the list, so calling this twice on the same list
            // does not duplicate entries.
            references.AddRange(RequiredReferences.Where(r => !references.Contains(r)));
        }

        private static CompilationUnit GetCompilationUnit(string script)
        {
            using(var p = ParserFactory.CreateParser(SupportedLanguage.CSharp, new StringReader(script)))
            {
                p.Parse();
                p.Lexer.SpecialTracker.RetrieveSpecials();

                // Any parse error aborts preprocessing, so scripts with syntax errors never reach
                // the rewrite step.
                if (p.Errors.Count > 0)
                    throw new PreprocessingException("Could not parse script");

                return p.CompilationUnit;
            }
        }

        private static CompilationUnit TransformCompilationUnit(CompilationUnit compilationUnit)
        {
            var methods = FindAllMethodsInCompilationUnit(compilationUnit);

            // ToList finishes the lazy tree query before any method body is rewritten, so the walk
            // does not run over nodes that are being moved.
            methods.ToList().ForEach(RefactorMethod);

            return compilationUnit;
        }

        private static IEnumerable<MethodDeclaration> FindAllMethodsInCompilationUnit(CompilationUnit compilationUnit)
        {
            var allNodes = AggChildren(compilationUnit);
            // Keeps only class declarations; methods in structs or interfaces are never collected.
            var types = from
                            c in allNodes
                        where
                            c is TypeDeclaration
                        && 
                            ((TypeDeclaration)c).Type == ClassType.Class
                        select
                            (TypeDeclaration)c;

            return from
                        c in types
                    from
                        ch in AggChildren(c)
                    where
                        ch is MethodDeclaration
                    select 
                        (MethodDeclaration)ch;
        }

        /// <summary>
        /// Flattens a subtree into its direct children followed by all deeper descendants; a leaf
        /// gives an empty sequence, and Union removes repeated nodes under the default equality.
        /// </summary>
        private static IEnumerable<INode> AggChildren(INode node)
        {
            if (node.Children == null || node.Children.Count == 0)
                return new INode[0];

			return node.Children.Union(node.Children.SelectMany(AggChildren));
        }

        private static void RefactorMethod(MethodDeclaration methodDeclaration)
        {
            // Methods with no body, such as abstract or extern ones, are left untouched.
            if (methodDeclaration.Body == null)
                return;

            var parentClass = FindClassOf(methodDeclaration);
            // Fallback name used when no enclosing type declaration is found.
            var parentClassName = "UNKNOWN";
            if (parentClass != null)
            {
                parentClassName = parentClass.Name;
            }

            var methodName = methodDeclaration.Name;

            InsertTracing(methodDeclaration, parentClassName, methodName);
        }

        /// <summary>
        /// Walks Parent links up to the nearest TypeDeclaration, so for a method in a nested class
        /// this is the inner class.
        /// </summary>
        private static TypeDeclaration FindClassOf(MethodDeclaration methodDeclaration)
        {
            var node = methodDeclaration.Parent;
            while(node != null && !(node is TypeDeclaration))
            {
                node = node.Parent;
            }

            if (node == null)
                return null;

            return (TypeDeclaration)node;
        }

        private static void InsertTracing(MethodDeclaration methodDeclaration, string parentClassName, string methodName)
        {
            #region instrumentation
            // Builds the call GetSourceRegion("Foo.Run", 0) for method Run in class Foo, and the
            // resulting object is the resource of the using statement.
            var tracingOut = new InvocationExpression(
                new IdentifierExpression("Zenleza.OC.Scripting.Runtime.Impl.InstrumentationTracer.GetSourceRegion"),
                new List<Expression>( new[] {
                    new PrimitiveExpression(parentClassName + "." + methodName),
                    new PrimitiveExpression(0),
                }));

            var tracingOutStatement = new ExpressionStatement(tracingOut);
            var newBody = new BlockStatement();
            // Copies the original statements into the new block before the old body is cleared,
            // because clearing first would discard them.
            methodDeclaration.Body.Children.ForEach(newBody.AddChild);

            // Because the original statements sit inside the using block, the region is disposed
            // on every exit path, including return and thrown exceptions.
            UsingStatement tracing = new UsingStatement(tracingOutStatement, newBody);

            methodDeclaration.Body.Children.RemoveAll(n => true);
            methodDeclaration.Body.AddChild(tracing);
            #endregion
        }

        /// <summary>
        /// Regenerates source text from the tree with CSharpOutputVisitor, so the output layout
        /// follows the printer, not the original script.
        /// </summary>
        private static string FormatCompilationUnit(CompilationUnit compilationUnit)
        {
            var outputFormatter = new CSharpOutputVisitor();

            outputFormatter.VisitCompilationUnit(compilationUnit, null);

            return outputFormatter.Text;
        }
    }
}
