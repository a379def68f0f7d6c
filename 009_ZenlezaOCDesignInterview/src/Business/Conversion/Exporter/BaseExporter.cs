/*
 * Holds the shared export settings (file name, XML, encoding, author, version, extension,
 * namespaces) and measures the depth of a predecessor graph. GetLevelFigure starts
 * CalculateAndSetLevel from every entry that has no predecessors. That method follows successors
 * recursively and raises each node's Level to its longest distance from a root.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System;
namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter
{
    public class BaseExporter : IExporter
    {
        public string ExportFileName{ get; set; }
        public string XmlToConvertAndExport{ get; set; }
        public string Encoding{ get; set; }
        public string Author{ get; set; }
        public string Version{ get; set; }
        public string Extension{ get; set; }
        public IDictionary<string, string> NameSpace { get; set; }

        /// <summary>
        /// Returns 1 when every entry is a root or when none is; otherwise it returns the deepest
        /// level reached from any root. Example: A, then B with predecessor A, then C with
        /// predecessor B gives levels 0, 1 and 2 and returns 2.
        /// </summary>
        protected static int GetLevelFigure<T>(IDictionary<string, T> dictionary) where T : RequireInfoBase
        {
            var infos = dictionary.Where(tt => tt.Value.Predecessor.Count == 0).Select(tt => tt.Key);
            int totalDepth = 1;
            foreach (string b in infos)
            {
                if(infos.Count() != dictionary.Count)
                {
                    int singleDepth = 1;
                    CalculateAndSetLevel(dictionary, b, 0, ref singleDepth);
                    if(singleDepth > totalDepth)
                        totalDepth = singleDepth;
                }
            }
            return totalDepth;
        }

        private static  void CalculateAndSetLevel<T>(IDictionary<string, T> dictionary, string keyValue, int level, ref int totalDepth) where T:RequireInfoBase
        {
            if (dictionary == null)
            {
                throw new ArgumentNullException("dictionary");
            }

            if (keyValue == null)
            {
                throw new ArgumentNullException("keyValue");
            }

            T node = dictionary[keyValue];
            // Keeps the larger level, so a node reached by several paths ends at its longest path
            // from a root.
            node.Level = level > node.Level ? level : node.Level;
            var result = dictionary.Where(info => info.Value.Predecessor.Contains(keyValue));
            bool isFirstTime = true;
            foreach (var found in result)
            {
                if(isFirstTime)
                {
                    // The level rises once per call, not once per successor, so all direct
                    // successors share the same next level.
                    level++;
                    isFirstTime = false;
                }
                var curFoundDepth = dictionary[found.Key].Level;
                dictionary[found.Key].Level = level > curFoundDepth ? level : curFoundDepth;
            }
            totalDepth = totalDepth > level ? totalDepth : level;
            if(result.Count() >0)
            foreach (var found in result)
            {
                CalculateAndSetLevel(dictionary, found.Key, level, ref totalDepth);
            }
                
        }
        
    }
}
