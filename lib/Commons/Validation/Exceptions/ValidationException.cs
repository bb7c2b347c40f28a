using System;

namespace com.aldalin.neofiscal.Commons.Validation.Exceptions
{
    /// <summary>
    /// A failed check; Context is what failed (e.g. the control to focus), or null.
    /// </summary>
    public class ValidationException : Exception
    {
        public object Context { get; }

        public ValidationException(string message, object context)
            : base(message)
        {
            this.Context = context;
        }
    }
}
