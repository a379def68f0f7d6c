/*
 * Picks a script executer for an item by loading the referenced script from the store and
 * branching on its Language string, so the language decides the executer type. The facade and
 * store passed to the constructor are shared with every script and executer this factory creates.
 */
namespace Zenleza.OC.Core.Script
{
    using System;

    using Zenleza.OC.Shared.Script;
    using Zenleza.OC.Shared;

    public class ScriptExecuterFactory : IScriptExecuterFactory
    {
        private readonly IScriptFacade _scriptFacade;
        private readonly IScriptStore _scriptStore;

        public ScriptExecuterFactory(IScriptFacade scriptFacade, IScriptStore scriptStore)
        {
            _scriptFacade = scriptFacade;
            _scriptStore = scriptStore;
        }


        #region IScriptExecuterFactory Members

        /// <summary>
        /// Both arguments are required; a null for either throws ArgumentNullException before the
        /// store is touched.
        /// </summary>
        public IScriptExecuter GetExecuter(IItemBase currentItem, ScriptReference script)
        {
            if (currentItem == null)
            {
                throw new ArgumentNullException("currentItem");
            }

            if (script == null)
            {
                throw new ArgumentNullException("script");
            }

            if (script is ScriptReferenceCompiled)
            {
                throw new NotImplementedException();
            }

            // Every reference that reaches this cast is treated as uncompiled, and any other
            // subtype throws InvalidCastException here.
            var uncompiledScriptRef = (ScriptReferenceUncompiled) script;
            var scriptToExecute = new Script(uncompiledScriptRef.ScriptRef, _scriptStore);

            // Comparisons are ordinal and case-sensitive, so "vb" or "csharp" fall through to the
            // unsupported-language exception, and retired languages are rejected by name before
            // the supported ones are checked.
            if (scriptToExecute.Language == "VBScript")
            {
                throw new ScriptException("VBScript is not longer supported.");
            }

            if (scriptToExecute.Language == "VBNetScript")
            {
                throw new ScriptException("VBNetScript is not longer supported.");
            }

            // "VB" selects VbExecuter and "CSharp" selects CSharpExecuter.
            if (scriptToExecute.Language == DotNetLanguages.VisualBasic)
            {
                return new VbExecuter(currentItem, scriptToExecute, _scriptFacade);
            }

            if(scriptToExecute.Language == DotNetLanguages.CSharp)
            {
                return new CSharpExecuter(currentItem, scriptToExecute, _scriptFacade);
            }

            throw new ScriptException("Unsupported script language: " + scriptToExecute.Language);
        }

        #endregion
    }
}
