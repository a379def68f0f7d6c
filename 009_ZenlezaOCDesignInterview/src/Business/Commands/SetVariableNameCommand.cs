/*
 * Sets an input element's VariableName together with its GetProjectVariable and SetProjectVariable
 * flags, as an aggregate command. The name is fixed at construction: either given, or the
 * element's Id plus "_" plus a generated code. Execute chooses which SetValueCommands to queue
 * from the new name and the element's current name, then hands over to base.Execute.
 */
using System;
using System.Globalization;
using System.Text;
using Zenleza.OC.Design.Interview.Interface.Nodes.Interview.Elements;

namespace Zenleza.OC.Design.Interview.Business.Commands
{
    public class SetVariableNameCommand : AbstractAggregateCommand
    {
        private readonly IInputElement _node;
        private readonly String _variablename;

        public SetVariableNameCommand(IInputElement node, String variablename)
        {
            _variablename = variablename;
            _node = node;
        }

        public SetVariableNameCommand(IInputElement node, bool timeBasedUniqueCode)
        {
            _variablename = node.Id + "_" + GenerateUniqueCode(timeBasedUniqueCode);
            _node = node;
        }

        public override void Execute()
        {
            // There are three cases. A non-blank name on an element with no name sets the name and
            // turns both flags on. A non-blank name on an element that already has one only
            // renames it, leaving the flags untouched. A null or blank name turns both flags off
            // first and then writes that value as the name.
            if (_variablename != null && _variablename.Trim() != String.Empty)
            {
                if (_node.VariableName == null || _node.VariableName.Trim() == String.Empty)
                {
                    Commands.Add(new SetValueCommand(_node, _variablename, "VariableName"));
                    Commands.Add(new SetValueCommand(_node, true, "GetProjectVariable"));
                    Commands.Add(new SetValueCommand(_node, true, "SetProjectVariable"));
                }
                else
                {
                    Commands.Add(new SetValueCommand(_node, _variablename, "VariableName"));
                }
            }
            else
            {
                Commands.Add(new SetValueCommand(_node, false, "GetProjectVariable"));
                Commands.Add(new SetValueCommand(_node, false, "SetProjectVariable"));
                Commands.Add(new SetValueCommand(_node, _variablename, "VariableName"));
            }

            base.Execute();
        }


        /// <summary>
        /// Time-based mode turns the hundredths of a second elapsed since the current decade began
        /// into a base-36 string. Otherwise it returns seven characters drawn at random from the
        /// same 36-character alphabet.
        /// </summary>
        private static string GenerateUniqueCode(bool timeBased)
        {
            StringBuilder sb = new StringBuilder();

            if (timeBased)
            {
                DateTime dt = DateTime.Now;
                // The reference point is 1 January of the year obtained by rounding the current
                // year down to a multiple of ten. A decade is about 3.16e8 seconds, so the value
                // below stays under about 3.2e10, eleven digits, well inside a long.
                TimeSpan ts = dt.Subtract(new DateTime(dt.Year - dt.Year % 10, 1, 1));
                // TotalMilliseconds divided by 10 gives hundredths of a second.
                long timeBasedCode = (long) ts.TotalMilliseconds/10;
                string str = timeBasedCode.ToString(CultureInfo.InvariantCulture);
                // Interleaves digits from both ends. "123456" becomes "162534", and for odd
                // lengths the middle digit goes last, so "12345" becomes "15243". The first output
                // digit is the original leading digit, so the parse below keeps the same length.
                for (int i = 0; i < str.Length/2; i++)
                {
                    sb.Append(str[i]);
                    sb.Append(str[str.Length - i - 1]);
                }
                if (str.Length%2 == 1)
                {
                    sb.Append(str[str.Length/2]);
                }
                timeBasedCode = long.Parse(sb.ToString(), NumberFormatInfo.InvariantInfo);
                sb = new StringBuilder();
                // Standard base-36 conversion, building from the least significant digit. For
                // example, 100 gives 100 % 36 = 28, which is 'S'. That leaves 2, which is below
                // 36, so it is inserted in front, giving "2S".
                while (timeBasedCode >= 36)
                {
                    sb.Insert(0, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[(int) (timeBasedCode%36)]);
                    timeBasedCode /= 36;
                }
                sb.Insert(0, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[(int) timeBasedCode]);
            }
            else
            {
                Random rnd = new Random();
                while (sb.Length < 7)
                {
                    sb.Append("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[rnd.Next(36)]);
                }
            }

            return sb.ToString();
        }
    }
}
