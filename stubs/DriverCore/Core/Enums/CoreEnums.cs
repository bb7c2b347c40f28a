// Stand-in for the fiscal register core (enumerations part): closed sets with only the values the
// program names (SerialNumberType: one code, since its setting has neither a default nor a named value).
using System.Collections.Generic;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Enums
{
    // Источник аппаратного отпечатка
    public sealed class HardwareFootprintSourceType
    {
        private static readonly Dictionary<string, HardwareFootprintSourceType> Map = new Dictionary<string, HardwareFootprintSourceType>();

        public static readonly HardwareFootprintSourceType DEFAULT = new HardwareFootprintSourceType("DEFAULT");

        public string Code { get; private set; }

        private HardwareFootprintSourceType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        // An unknown code returns null, and a null code throws ArgumentNullException.
        public static HardwareFootprintSourceType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Тип эмулируемого устройства
    public sealed class EmulatorType
    {
        private static readonly Dictionary<string, EmulatorType> Map = new Dictionary<string, EmulatorType>();

        public static readonly EmulatorType SHTRIH_FR_F_KZ = new EmulatorType("SHTRIH_FR_F_KZ");

        public string Code { get; private set; }

        public static IEnumerable<EmulatorType> Values { get { return Map.Values; } }

        private EmulatorType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static EmulatorType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Вид печатаемого адреса
    public sealed class PrintAddressType
    {
        private static readonly Dictionary<string, PrintAddressType> Map = new Dictionary<string, PrintAddressType>();

        public static readonly PrintAddressType SHORT = new PrintAddressType("SHORT");

        public string Code { get; private set; }

        private PrintAddressType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static PrintAddressType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Тип прокси для обращения к сервису фискализации
    public sealed class ProxyType
    {
        private static readonly Dictionary<string, ProxyType> Map = new Dictionary<string, ProxyType>();

        public static readonly ProxyType NONE = new ProxyType("NONE");
        // The settings form offers it as "use the system settings".
        public static readonly ProxyType DEFAULT = new ProxyType("DEFAULT");
        public static readonly ProxyType CUSTOM = new ProxyType("CUSTOM");

        public string Code { get; private set; }

        private ProxyType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static ProxyType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Тип заводского номера
    public sealed class SerialNumberType
    {
        private static readonly Dictionary<string, SerialNumberType> Map = new Dictionary<string, SerialNumberType>();

        public static readonly SerialNumberType FACTORY = new SerialNumberType("FACTORY");

        public string Code { get; private set; }

        private SerialNumberType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static SerialNumberType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Оператор фискальных данных
    public sealed class OFDType
    {
        private static readonly Dictionary<string, OFDType> Map = new Dictionary<string, OFDType>();

        public static readonly OFDType KTC = new OFDType("KTC", "АО «Казахтелеком»");

        public string Code { get; private set; }

        public string Name { get; private set; }

        private OFDType(string code, string name)
        {
            Code = code;
            Name = name;
            Map.Add(Code, this);
        }

        public static OFDType GetByCode(string code)
        {
            return code != null && Map.ContainsKey(code) ? Map[code] : null;
        }
    }
}
