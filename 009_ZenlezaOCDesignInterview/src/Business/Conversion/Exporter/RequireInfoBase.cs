/*
 * Plain settable data filled by the exporter: UID, predecessor ids, a GUID, a level figure and
 * display text.
 */
using System;
using System.Collections.Generic;
using Zenleza.OC.Design.Interview.Interface.Nodes;

namespace Zenleza.OC.Design.Interview.Business.Conversion.Exporter {
    public class RequireInfoBase : IRequire {

        public int Uid {
            get;
            set;
        }

        /// <summary>
        /// Null unless assigned; summary entries leave it null.
        /// </summary>
        public List<string> Predecessor {
            get;
            set;
        }

        public Guid UniqueId {
            get;
            set;
        }

        public int Level {
            get;
            set;
        }

        public string Text {
            get;
            set;
        }

    }
}
