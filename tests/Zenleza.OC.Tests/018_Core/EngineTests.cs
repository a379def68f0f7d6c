using Xunit;

namespace Zenleza.OC.Tests.Core
{
    public class EngineTests
    {
        [Fact]
        public void Project_RunsActivitiesInOrderOfPredecessorsAndPurposes()
        {
            using (var domain = new CoreServerDomain())
            {
                string[] result = domain.Create<EngineRunner>().RunProject();

                // Register comes first; Review waits for it and for its purpose.
                Assert.Equal("Register", result[0]);
                Assert.Equal("False", result[1]);
                // Closing the action closes Register (status 4); Review stays hidden while its
                // purpose is off and is offered once the purpose is added.
                Assert.Equal("4", result[2]);
                Assert.Equal("(none)", result[3]);
                Assert.Equal("Review", result[4]);
                Assert.Equal("True", result[5]);
            }
        }

        [Fact]
        public void CSharpScript_IsCompiledAndRunsAsItemEventHandler()
        {
            const string script =
                "Zenleza script v. 1.0\nGreeter\nCSharp\n" +
                "#reference Zenleza.OC.Shared;\n" +
                "using Zenleza.OC.Core.Script;\n" +
                "public class Greeter\n{\n" +
                "    public void OnStart()\n    {\n" +
                "        ScriptContext.CurrentItem.Text = \"started by \" + ScriptContext.CurrentItem.Name;\n" +
                "    }\n}\n";
            using (var domain = new CoreServerDomain("Greeter", script))
            {
                string[] result = domain.Create<EngineRunner>().RunScript("Greeter");

                Assert.StartsWith("True ", result[0]);
                Assert.Equal("started by Register", result[1]);
            }
        }
    }
}
