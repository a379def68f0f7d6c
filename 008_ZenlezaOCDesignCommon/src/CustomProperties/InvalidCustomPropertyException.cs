using System;

namespace Zenleza.OC.Design.Common.CustomProperties
{
    /// <summary>
    /// Thrown when custom property XML or one of its values cannot be read.
    /// </summary>
    [Serializable]
    public class InvalidCustomPropertyException : Exception
    {
        private readonly ErrorCode _errorCode;

        public InvalidCustomPropertyException(ErrorCode errorCode)
            : base(errorCode.ToString())
        {
            _errorCode = errorCode;
        }

        public ErrorCode ErrorCode
        {
            get { return _errorCode; }
        }
    }
}
