using System;
using System.IO;
using System.Net;
using System.Reflection;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.FRCore.Classes.Helpers;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers {
    /// <summary>
    /// These are startup steps. FixCurrentDirectory has to run first, because the others use
    /// relative "Data\" paths.
    /// </summary>
    public static class ApplicationUtils {

        // Коррекция текущей директории
        public static void FixCurrentDirectory() {

            // Получить текущую директорию
            var currentDirectory = Directory.GetCurrentDirectory();

            // Получить актуальную директорию
            var actualDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // Если директория отличается - необходимо выполнить корректировку
            if (!currentDirectory.Equals(actualDirectory, StringComparison.OrdinalIgnoreCase)) {

                // Если актуальная директория не существует - то необходимо выбросить исключение
                if (!Directory.Exists(actualDirectory)) {
                    // The working directory is left unchanged when the assembly's directory is
                    // missing.
                    throw new Exception("Актуальная рабочая директория \"{0}\" не найдена".FillWith(actualDirectory));
                }

                // Запись в лог
                Log.Info("Изменение рабочей директории с \"{0}\" на \"{1}\"", currentDirectory, actualDirectory);

                // Скорректировать рабочую директорию
                Directory.SetCurrentDirectory(actualDirectory);
            }
        }

        // Настроить проверки сертификатов соединения с сервером
        public static void ConfigureServerCertificateValidation() {

            //если указан CRYPTO_CORE в конфиг файле, то добавляем обработчик обработки ссоединения для проверки сертификата
            if (ApplicationSettings.Default.ApplicationServerCertificateValidationMethod == ServerCertificateValidationMethod.CRYPTO_CORE.Code) {
                // The callback is added with +=, so calling this twice attaches it twice. The
                // check compares against the configured code string exactly, with case mattering.
                ServicePointManager.ServerCertificateValidationCallback += CryptoCoreHelper.ValidateCertificate;
            }
        }

        // Установить сертификаты
        public static void InstallCertificates() {
            // This relative path resolves against the current directory.
            X509StoreHelper.InstallCertificates(new DirectoryInfo(@"Data\Certificates"));
        }
    }
}
