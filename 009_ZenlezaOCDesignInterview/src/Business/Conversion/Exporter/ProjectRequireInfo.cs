/*
 * Adds the task's outline depth (0–3) and dotted outline number.
 */
namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter {
    internal class ProjectRequireInfo : RequireInfoBase {
        public int OutlineLevel { get; set; }

        public string OutlineNo { get; set; }
    }
}
