namespace com.aldalin.neofiscal.Commons.Logging
{
    public static class LogExtensions
    {
        /// <summary>
        /// Writes the string to the log at Info level.
        /// </summary>
        public static void Info(this string message)
        {
            Log.Info(message);
        }
    }
}
