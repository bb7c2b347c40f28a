namespace com.aldalin.neofiscal.Commons.Validation.Exceptions
{
    /// <summary>
    /// Thrown by the assertions (AssertionResult.Return).
    /// </summary>
    public class CoreValidationException : ValidationException
    {
        public CoreValidationException(string message, object context)
            : base(message, context)
        {
        }
    }
}
