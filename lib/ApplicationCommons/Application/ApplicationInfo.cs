using System.Reflection;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Application
{
    /// <summary>
    /// Сведения о приложении, взятые из сборки T.
    /// </summary>
    public static class ApplicationInfo<T>
    {
        /// <summary>
        /// The AssemblyDescription of T's assembly (null when the assembly has none).
        /// </summary>
        public static string ApplicationDescription
        {
            get
            {
                return typeof(T).Assembly.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description;
            }
        }
    }
}
