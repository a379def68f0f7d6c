using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using Zenleza.OC.Design.Interview.Business.Nodes;
using Zenleza.OC.Design.Interview.Interface.Nodes;
using Microsoft.JScript;

namespace Zenleza.OC.Design.Interview.Business
{
    public static class JavaScriptFacade
    {
        /// <summary>
        /// Resolved element ids are rewritten as calls to this function, which is declared in the
        /// checked script so that the calls compile.
        /// </summary>
        private const string FunctionName = "Hn7Zp";
  
        private static readonly JScriptCodeProvider JScriptProvider = new JScriptCodeProvider();
        /// <summary>
        /// Shared across calls. These static instances are not guarded for concurrent compiles.
        /// </summary>
        private static readonly CompilerParameters CompilerParameters = new CompilerParameters();
        
        /// <summary>
        /// Wraps the rewritten expression in an if condition so that only its syntax and references
        /// are compiled. It returns None when the rewrite yields nothing.
        /// </summary>
        public static JavaScriptResult CheckExpression(string expression, INode node)
        {
            
            IList<string> trackedElements;
            
            var functionList = new StringBuilder();
            functionList.AppendFormat("function {0}(args) {{}}; ", FunctionName);
            
            var thisExpression = ParseExpression(expression, node, FunctionName, out trackedElements);

            if (string.IsNullOrEmpty(thisExpression))
                return new JavaScriptResult { Status = JavaScriptResultStatus.None };

            // Declares getdate as a stub so that expressions that use it still compile.
            functionList.AppendFormat(
                "var getdate = new function() {{}}; if ({0}){{}};", thisExpression);
 

            return CheckJavaScript(functionList.ToString());
        }

        public static JavaScriptResult CheckJavaScript(string javaScript)
        {
            var result = new JavaScriptResult();

            // if there is no script just leave with no errors;
            if (string.IsNullOrEmpty(javaScript))
                return result;

            // Listed error numbers are not treated as errors. Only JS1135 is reported, as a
            // warning, and the others are dropped silently.
            var warningErrors = new List<string>
            {
                "JS1135", // Return not allowed outside of functions
                // some commands cannot be compiled
                "JS1028", "JS1234", "JS5040", "JS1151", "JS0438", "JS1204"
            };

            var results = JScriptProvider.CompileAssemblyFromSource(CompilerParameters, javaScript);

            foreach (CompilerError error in results.Errors)
            {
                if (!warningErrors.Contains(error.ErrorNumber))
                {
                    result.Status = JavaScriptResultStatus.Error;
                    result.Errors.Add(error.ErrorText);
                }
                else if (result.Status != JavaScriptResultStatus.Error && error.ErrorNumber == "JS1135")
                {
                    result.Status = JavaScriptResultStatus.Warning;
                    result.Errors.Add(error.ErrorText);
                }
            }

            return result;
        }

        /// <summary>
        /// A method to make markup associated with
        /// a designer expression value
        /// formidable for compiler checking.
        /// </summary>
        /// <remarks>
        /// The Designer expression variables are in the
        /// form data.&lt;uniqueID&gt;.value or so.
        /// They are marked up here as - <em>functionName(parameter)</em>. This enables
        /// the Compiler/JIT to check whether the uniqueID actually resolves to an element of the Designer.
        /// 
        /// The regular expression used requires thinking about 
        /// how variable expressions look, and then having
        /// the discipline to restate that thinking in 
        /// regular expression form, hopefully in a way that works.
        /// </remarks> 
        /// <param name="expression">The original value's expression. Can be an html expression of a markup of a single value in the Interview Designer.</param>
        /// <param name="node">The node the value appears in.</param>
        /// <param name="functionName">A function with
        /// which to markup the variable.</param>
        /// <returns>A valid ECMAScript function that can be checked for syntax errors relating to the value's markup.</returns>
        public static string ParseExpression(string expression, INode node, string functionName,
            out IList<string> trackedElements)
        {
           // Always assigned first, so callers get an empty list even on the early return.
           trackedElements = new List<string>();

            /* First identify where the value is.
             * A starting assumption is that value (expression) will always
             * either be empty or have qualifier before it.
             * So open the test for a match with a test for zero size of expression.
             * Otherwise, we wander into uncertain territory. 
             */
            
            if (string.IsNullOrEmpty(expression))
                return string.Empty;
            
            if (node == null)
                throw new ArgumentNullException("node");

            if (string.IsNullOrEmpty(functionName))
                throw new ArgumentNullException("functionName");

            /* This is the match test for a syntactically correct expression
             * which is or can be evaluated within the scope of
             * an Interview designer component.
             */
            const string validDesignerElementsOnly = @"([\\/]*(?:(?<=[^0-9a-zA-Z\._\-:]|\A+)[a-zA-Z])+(?:[a-zA-Z\._\-:0-9]|(?:[\\/](?![0-9])))*)";

          /* Quotation marks are assumed to
         * come in pairs, i.e. the string contains two quotation marks
         * that delimit a valid ECMAScript string.
         */

            /* Look ahead
             * and do not make a replacement when the variable
             * appears in a double quoted string.
            */
            string plainStringDetector = @"(?=([^""\\]*(\\.|""([^""\\]*\\.)*[^""\\]*""))*[^""]*$)";

            /* This is the corresponding test for single
             * quoted strings.
             */

            string singleQuoteDetector;
            singleQuoteDetector = @"(?=([^\'\\]*(\\.|\'([^\'\\]*\\.)*[^\'\\]*\'))*[^\']*$)";

            string completeMatch;
            completeMatch = validDesignerElementsOnly + plainStringDetector + singleQuoteDetector;

            /* using the detector above,
             * find a matching expression and create
             * an evaluator for it
             */
            var validDesignerIdMatcher = new Regex(completeMatch);

            var findElementName = new FindElementName(node, trackedElements, functionName);

            // Each token is looked up in the node's tree; tokens that do not resolve stay
            // unchanged.
            return validDesignerIdMatcher.Replace(expression, findElementName.MatchEvaluatorMethod);
        }
        
        public class JavaScriptResult
        {
            public JavaScriptResult()
            {
                Status = JavaScriptResultStatus.Success;
                _errors = new List<string>();
            }
            
            public JavaScriptResultStatus Status { get; set; }
            
            public IList<string> Errors
            {
                get { return _errors; }
            }

            private readonly IList<string> _errors;
        }

        public enum JavaScriptResultStatus
        {
            Success,
            Warning,
            Error,
            /// <summary>
            /// None means there was no expression to check, as distinct from Success.
            /// </summary>
            None
        }
    }

    public class FindElementName
    {
        private readonly INode _node;
        private readonly IList<string> _trackedElements;
        private readonly string _functionName;

        public FindElementName(INode node, IList<string> trackedElements, string functionName)
        {
            _node = node;
            _trackedElements = trackedElements;
            _functionName = functionName;
        }
        
        public string MatchEvaluatorMethod(Match match)
        {
            // Replace the \ by :- to find the unique_id
            string id = match.ToString().Replace("\\", ":-").Replace("/", ":-");
            
            Interface.Nodes.Interview.Elements.IElement element = null;
            // Drops one leading separator so that a path starting with a slash still resolves.
            if (id.StartsWith(":-"))
            {
                id = id.Remove(0, 2);
            }
            
            IRootnode root = _node.FindRoot();
            if (root != null)
                element = ((INode)root).FindNodeByUniqueID(id) as Interface.Nodes.Interview.Elements.IElement;

            // Could not find the element, so leave this part undone
            if (element == null)
                return match.ToString();

            // Found it, make element formidable...
            _trackedElements.Add(((INode)element).UniqueID);
            // Restores slashes inside the quoted argument; for example "a:-b" is emitted as
            // Hn7Zp("a/b").
            return string.Format("{0}(\"{1}\")", _functionName, ((INode)element).UniqueID.Replace(":-", "/"));
        }
    }
}
