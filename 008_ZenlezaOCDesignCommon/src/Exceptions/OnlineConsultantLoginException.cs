/*
 * Login failure exception that carries an integer error code and can optionally wrap the
 * underlying cause. The cause-taking constructor passes a null message, so the base Exception
 * supplies its default message text.
 */
using System;

namespace Zenleza.OC.Design.Common.Exceptions
{
    public class OnlineConsultantLoginException : Exception
    {
        private int errorCode;

        public OnlineConsultantLoginException(Exception innerException, int errorCode)
            : base(null, innerException)
        {
            this.errorCode = errorCode;
        }

        public OnlineConsultantLoginException(int errorCode)
        {
            this.errorCode = errorCode;
        }

        public int ErrorCode
        {
            get { return errorCode; }
        }
    }
}
