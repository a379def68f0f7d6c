using System.Xml.Linq;
using System;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;
namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter
{
    public class ExporterFacade
    {
        /// <summary>
        /// This method helps to convert the Current time to 19 length character
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static string ConvertDateFormatForExport(DateTime dateTime)
        {
            return dateTime.ToUniversalTime().ToString("o").Remove(19);
        }
    }
}
