using com.aldalin.neofiscal.Commons.Validation.Exceptions;

namespace com.aldalin.neofiscal.Commons.Validation.Assertions
{
    /// <summary>
    /// The outcome of one assertion.
    /// </summary>
    public class AssertionResult
    {
        private readonly bool passed;
        private readonly object[] messageArgs;

        /// <param name="messageArgs">The checked value ({0}) and the bounds ({1}, {2}).</param>
        internal AssertionResult(bool passed, params object[] messageArgs)
        {
            this.passed = passed;
            this.messageArgs = messageArgs;
        }

        /// <summary>
        /// Does nothing when the assertion passed, otherwise throws CoreValidationException.
        /// </summary>
        public void Return(string message)
        {
            this.Return(message, null);
        }

        /// <summary>
        /// Does nothing when the assertion passed, otherwise throws CoreValidationException with
        /// the message and the context. The message is formatted with the checked value as {0}
        /// and the bounds as {1}, {2}; a message without placeholders stays as it is.
        /// </summary>
        public void Return(string message, object context)
        {
            if (this.passed)
                return;

            throw new CoreValidationException(string.Format(message, this.messageArgs), context);
        }
    }
}
