/*
 * Tests PurposeRuleParser, which evaluates a rule of purpose names joined by AND, OR, NOT and
 * parentheses against the project's active purposes. It also tests the nested hold that
 * ResourceLocker keeps on a named resource. The project and its purposes are interface proxies
 * that answer property getters from a name/value list.
 */
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Xunit;
using Zenleza.OC.Shared;
using Zenleza.OC.Shared.Util;

namespace Zenleza.OC.Tests.Shared
{
    public class PurposeRuleParserTests
    {
        /// <summary>
        /// Answers the property getters of an interface from a name/value table; the engine's own
        /// project and purpose classes live in a part that depends on this one.
        /// </summary>
        private class Fake<T> : RealProxy
        {
            /// <summary>
            /// Names and values alternate: each even index holds a name, and the index after it
            /// holds the value.
            /// </summary>
            private readonly object[] _values;

            private Fake(object[] values) : base(typeof(T))
            {
                _values = values;
            }

            public static T With(params object[] namesAndValues)
            {
                return (T)new Fake<T>(namesAndValues).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // A getter such as get_Name is looked up as Name; other methods use their full
                // name.
                string name = call.MethodName.StartsWith("get_") ? call.MethodName.Substring(4) : call.MethodName;
                for (int i = 0; i < _values.Length; i += 2)
                {
                    if ((string)_values[i] == name)
                    {
                        return new ReturnMessage(_values[i + 1], null, 0, call.LogicalCallContext, call);
                    }
                }
                // Anything not in the table returns null.
                return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
            }
        }

        private static PurposeRuleParser ParserFor(params string[] activePurposes)
        {
            // All four purposes exist, and only those passed in are active: ParserFor("Sale",
            // "Export") leaves Lease and Audit inactive.
            var purposes = new NamedEntityCollection(new[] { "Sale", "Lease", "Export", "Audit" }
                .Select(n => Fake<IPurpose>.With("Name", n, "Active", activePurposes.Contains(n))));
            return new PurposeRuleParser(Fake<IProject>.With("Name", "P1", "ProjectPurposes", purposes));
        }

        [Fact]
        public void Parse_EvaluatesTheRuleAgainstTheActivePurposes()
        {
            PurposeRuleParser parser = ParserFor("Sale", "Export");

            Assert.True(parser.Parse("Sale AND Export"));
            Assert.False(parser.Parse("Sale AND Lease"));
            Assert.True(parser.Parse("Lease OR Export"));
            Assert.True(parser.Parse("NOT Lease"));
            // Trace: Lease OR Audit is false, NOT makes it true, and Sale is true, so the rule
            // holds.
            Assert.True(parser.Parse("Sale AND NOT (Lease OR Audit)"));
            // Left to right without precedence: (Lease OR Sale) AND Audit.
            Assert.False(parser.Parse("Lease OR Sale AND Audit"));
            Assert.True(parser.Parse("Lease OR (Sale AND Export)"));
            Assert.True(parser.Parse(""));
        }

        [Fact]
        public void Parse_RejectsUnknownPurposesAndBadSyntax()
        {
            PurposeRuleParser parser = ParserFor("Sale");

            // A name that is not among the project's purposes raises its own exception type, apart
            // from syntax errors.
            Assert.Throws<MissingPurposeRulePurposeException>(() => parser.Parse("Sale OR Rent"));
            Assert.ThrowsAny<RuleParserException>(() => parser.Parse("(Sale AND Lease"));
            // Two names with no operator between them are a syntax error, and so is an unmatched
            // closing parenthesis.
            Assert.ThrowsAny<RuleParserException>(() => parser.Parse("Sale Lease"));
            Assert.ThrowsAny<RuleParserException>(() => parser.Parse("Sale)"));
        }

        [Fact]
        public void ResourceLocker_InnerDoneKeepsTheOuterHold()
        {
            IResourceLocker locker = ResourceLocker.Instance;
            // The same thread takes the lock twice, and it is held until it has been released as
            // often as it was taken.
            locker.WaitForResource("nested");
            locker.WaitForResource("nested");
            locker.DoneWithResource("nested");
            // Another thread waits for the same name and releases it once it has it.
            var other = System.Threading.Tasks.Task.Run(() => { locker.WaitForResource("nested"); locker.DoneWithResource("nested"); });

            // After one of the two releases, the other thread is still blocked 300 ms later.
            Assert.False(other.Wait(300));
            locker.DoneWithResource("nested");
            // The second release frees the other thread, which then finishes within five seconds.
            Assert.True(other.Wait(5000));
        }
    }
}
