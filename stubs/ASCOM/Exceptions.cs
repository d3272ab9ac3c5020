// Stand-in for the ASCOM Platform: the exception types the drivers throw.
using System;

namespace ASCOM
{
    /// <summary>
    /// Only a message here; ASCOM's driver exceptions also carry an error number.
    /// </summary>
    public class DriverException : Exception
    {
        public DriverException(string message) : base(message) { }
    }

    public class NotConnectedException : DriverException
    {
        public NotConnectedException(string message) : base(message) { }
    }

    public class ActionNotImplementedException : DriverException
    {
        public ActionNotImplementedException(string message) : base(message) { }
    }

    public class InvalidValueException : DriverException
    {
        public InvalidValueException(string propertyOrMethod, string value, string range)
            : base(string.Format("{0}: '{1}' is not a valid value; the valid range is {2}.", propertyOrMethod, value, range)) { }
    }
}
