using System;
using NLog;

namespace com.aldalin.neofiscal.Commons.Logging
{
    /// <summary>
    /// Application log; everything goes through one NLog logger.
    /// </summary>
    public static class Log
    {
        private static readonly Logger Logger = LogManager.GetLogger(typeof(Log).FullName);

        /// <summary>
        /// The format uses positional placeholders ({0}, {1}, ...); without arguments the text is
        /// written as is.
        /// </summary>
        public static void Info(string format, params object[] args)
        {
            Logger.Info(format, args);
        }

        public static void Error(string format, params object[] args)
        {
            Logger.Error(format, args);
        }

        /// <summary>
        /// Writes the whole exception text (type, message, stack trace) as the message and attaches
        /// the exception to the event.
        /// </summary>
        public static void Error(Exception exception)
        {
            Logger.Error(exception, exception.ToString());
        }
    }
}
