/*
 * Event data carrying the raw XML element of an imported interview, set at construction and
 * exposed read-only.
 */
using System;
using System.Xml;

namespace Zenleza.OC.Shared.Eventing
{
    public class InterviewImportedEventArgs : EventArgs
    {
        private readonly XmlElement _rawInterview;

        public InterviewImportedEventArgs(XmlElement rawInterview)
        {
            this._rawInterview = rawInterview;
        }

        public XmlElement RawInterview
        {
            get { return this._rawInterview; }
        }
    }
}
