/*
 * Chains several workflow converters into one, running them in ascending SourceVersion order on
 * the same project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenleza.OC.Design.Interview.Business.Nodes.Workflow;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Transformers {
    internal class CompositeConverter : BaseWorkflowConverter {
        /// <summary>
        /// Keyed by SourceVersion, so two converters sharing a source version make the constructor
        /// throw ArgumentException.
        /// </summary>
        private readonly SortedList<Version, BaseWorkflowConverter> _converters
            = new SortedList<Version, BaseWorkflowConverter>();

        public CompositeConverter(BaseWorkflowConverter converter, params BaseWorkflowConverter[] converters) {
            if (converter == null) {
                throw new ArgumentNullException("converter");
            }

            _converters.Add(converter.SourceVersion, converter);
            foreach (var conv in converters) {
                _converters.Add(conv.SourceVersion, conv);
            }
        }

        public override Version SourceVersion {
            get { return _converters.First().Value.SourceVersion; }
        }

        /// <summary>
        /// Source comes from the lowest-keyed converter and target from the highest, so converters
        /// 1→2 and 2→3 give 1→3.
        /// </summary>
        public override Version TargetVersion {
            get { return _converters.Last().Value.TargetVersion; }
        }

        protected override void Transform(IProject inputProject) {
            foreach (var conv in _converters) {
                // Passing true makes each step modify the project in place; any cloning happens
                // once in the inherited Convert.
                conv.Value.Convert(inputProject, true);
            }
        }
    }
}
