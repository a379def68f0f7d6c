using System;

namespace Zenleza.OC.Design.Interview.Business.Services
{
    /// <summary>
    /// The outcome of a node's validation: the node, the error code and how severe it is.
    /// </summary>
    [Serializable]
    public class StatusInfo
    {
        public StatusInfo(object node, ErrorCode code, StatusFlag flag)
        {
            Node = node;
            Code = code;
            Flag = flag;
        }

        public object Node { get; private set; }

        public ErrorCode Code { get; private set; }

        public StatusFlag Flag { get; private set; }
    }
}
