using System.Configuration;
using com.aldalin.neofiscal.Commons.Logging;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Application.Logging
{
    /// <summary>
    /// Общие записи в лог для приложения, собранного в сборке T.
    /// </summary>
    public static class CommonLogging<T>
    {
        private static string ApplicationName
        {
            get
            {
                var assemblyName = typeof(T).Assembly.GetName();
                return string.Format("{0} {1}", assemblyName.Name, assemblyName.Version);
            }
        }

        public static void LogApplicationStart()
        {
            Log.Info("Приложение {0} запущено", ApplicationName);
        }

        public static void LogApplicationStop()
        {
            Log.Info("Приложение {0} остановлено", ApplicationName);
        }

        public static void MutexObtainFailedSameKKM(string rnm, string serialNumber)
        {
            Log.Error("Запуск приложения {0} отменен: уже запущена другая копия приложения с той же ККМ (РНМ: {1}, заводской номер: {2})", ApplicationName, rnm, serialNumber);
        }

        public static void MutexObtainFailedSeveralNotInitializedCopies()
        {
            Log.Error("Запуск приложения {0} отменен: уже запущена другая копия приложения с неинициализированной ККМ", ApplicationName);
        }

        public static void MutexObtainFailed()
        {
            Log.Error("Запуск приложения {0} отменен: не удалось получить мьютекс приложения", ApplicationName);
        }

        /// <summary>
        /// The executable's configuration file, opened anew on every call, so it holds what was
        /// last saved rather than what was loaded at startup.
        /// </summary>
        public static object ApplicationConfiguration
        {
            get
            {
                return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
        }

        /// <summary>
        /// Logs every appSettings entry of the configuration (a System.Configuration.Configuration,
        /// as given by ApplicationConfiguration).
        /// </summary>
        public static void LogConfiguration(object configuration)
        {
            var config = (Configuration) configuration;
            Log.Info("Настройки приложения из файла {0}:", config.FilePath);
            var settings = config.AppSettings.Settings;
            foreach (var key in settings.AllKeys)
            {
                Log.Info("    {0} = {1}", key, settings[key].Value);
            }
        }
    }
}
