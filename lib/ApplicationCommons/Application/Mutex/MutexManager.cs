namespace com.aldalin.neofiscaldriver.ApplicationCommons.Application.Mutex
{
    /// <summary>
    /// Имя мьютекса приложения, одно на сборку T.
    /// </summary>
    public static class MutexManager<T>
    {
        /// <summary>
        /// The simple name of T's assembly, e.g. "NeoFiscalDriver".
        /// </summary>
        public static string MutexName
        {
            get
            {
                return typeof(T).Assembly.GetName().Name;
            }
        }
    }
}
