/*
 * Closed set of application modes, built like an enum: each private constructor call adds its
 * instance to a static map keyed by code, and GetByCode turns a stored code string back into that
 * shared instance.
 */
using System.Collections.Generic;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums {
    public sealed class ApplicationMode {

        // Режимы приложения
        private static readonly Dictionary<string, ApplicationMode> Map = new Dictionary<string, ApplicationMode>();

        // Режимы приложения
        public static readonly ApplicationMode DEFAULT = new ApplicationMode("DEFAULT", "Стандартный режим");
        /// <summary>
        /// Map is declared before these fields, so it already exists when each constructor adds to
        /// it.
        /// </summary>
        public static readonly ApplicationMode SERVICE = new ApplicationMode("SERVICE", "Режим сервиса");


        // Строковый код
        public string Code { get; private set; }

        // Представление
        public string Name { get; private set; }

        // Значения
        public static IEnumerable<ApplicationMode> Values { get { return Map.Values; } }


        // Конструктор
        private ApplicationMode(string code, string name) {

            // Установить начальные значения
            Code = code;
            // Map.Add throws on a repeated code, so every code must be unique.
            Name = name;

            // Записать значения в карту
            Map.Add(Code, this);
        }


        // Получить элемент по его строковому коду
        public static ApplicationMode GetByCode(string code) {
            // Lookup is case-sensitive; an unknown code yields null, while a null code throws.
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }
}
