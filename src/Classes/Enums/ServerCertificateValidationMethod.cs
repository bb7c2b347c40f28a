/*
 * Closed set of server certificate validation methods, built like an enum: each private
 * constructor call registers its instance in a static map keyed by code. ApplicationUtils compares
 * the configured setting with CRYPTO_CORE.Code to decide whether to add
 * CryptoCoreHelper.ValidateCertificate to ServicePointManager's validation callback.
 */
using System.Collections.Generic;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums {
    public sealed class ServerCertificateValidationMethod {

        // Методы проверки сертификата сервера
        private static readonly Dictionary<string, ServerCertificateValidationMethod> Map = new Dictionary<string, ServerCertificateValidationMethod>();

        // Методы проверки сертификата сервера
        public static readonly ServerCertificateValidationMethod DEFAULT = new ServerCertificateValidationMethod("DEFAULT", "Проверка стандартными средствами");
        /// <summary>
        /// Map must stay declared above these fields; static fields initialize in textual order,
        /// and a later Map would still be null when the constructors call Add.
        /// </summary>
        public static readonly ServerCertificateValidationMethod CRYPTO_CORE = new ServerCertificateValidationMethod("CRYPTO_CORE", "Проверка сертификата сервера средствами текущего криптопровайдера");

        // Строковый код
        public string Code { get; private set; }

        // Представление
        public string Name { get; private set; }

        // Значения
        public static IEnumerable<ServerCertificateValidationMethod> Values { get { return Map.Values; } }


        // Конструктор
        private ServerCertificateValidationMethod(string code, string name) {

            // Установить начальные значения
            Code = code;
            // A repeated code makes Map.Add throw during static initialization.
            Name = name;

            // Записать значения в карту
            Map.Add(Code, this);
        }


        // Получить элемент по его строковому коду
        public static ServerCertificateValidationMethod GetByCode(string code) {
            // Case-sensitive match: "crypto_core" returns null, and a null code throws.
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }
}
