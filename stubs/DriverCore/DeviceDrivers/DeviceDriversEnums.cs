// Stand-in for the fiscal register core (device drivers part): the closed sets of the printer and
// money box drivers and of the QR code printing, with only the values the program names.
using System;
using System.Collections.Generic;

namespace com.aldalin.neofiscaldriver.DeviceDrivers.Enums
{
    // Уровень коррекции ошибок QR-кода
    public sealed class QRCodeECCLevel
    {
        private static readonly Dictionary<string, QRCodeECCLevel> Map = new Dictionary<string, QRCodeECCLevel>();

        public static readonly QRCodeECCLevel Q = new QRCodeECCLevel("Q");

        public string Code { get; private set; }

        private QRCodeECCLevel(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        // An unknown code throws: the start fails with the code in the message.
        public static QRCodeECCLevel Parse(string source)
        {
            if (source == null || !Map.ContainsKey(source))
                throw new ArgumentException(string.Format("Неизвестный уровень коррекции ошибок QR-кода: {0}", source));
            return Map[source];
        }
    }

    // Масштаб QR-кода
    public sealed class QRCodeScale
    {
        private static readonly Dictionary<string, QRCodeScale> Map = new Dictionary<string, QRCodeScale>();

        public static readonly QRCodeScale Auto = new QRCodeScale("AUTO");

        public string Code { get; private set; }

        private QRCodeScale(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static QRCodeScale Parse(string source)
        {
            if (source == null || !Map.ContainsKey(source))
                throw new ArgumentException(string.Format("Неизвестный масштаб QR-кода: {0}", source));
            return Map[source];
        }
    }

    // Подстановки шаблона содержимого чека
    public sealed class BillContentPlaceholders
    {
        public static readonly BillContentPlaceholders LINE = new BillContentPlaceholders("{LINE}");
        public static readonly BillContentPlaceholders QR_CODE_MARK = new BillContentPlaceholders("{QR_CODE_MARK}");

        public string Placeholder { get; private set; }

        private BillContentPlaceholders(string placeholder)
        {
            Placeholder = placeholder;
        }
    }
}

namespace com.aldalin.neofiscaldriver.DeviceDrivers.Enums.Drivers
{
    // Тип драйвера принтера
    public sealed class PrinterDriverType
    {
        private static readonly Dictionary<string, PrinterDriverType> Map = new Dictionary<string, PrinterDriverType>();

        public static readonly PrinterDriverType DEFAULT = new PrinterDriverType("DEFAULT");
        public static readonly PrinterDriverType FILE = new PrinterDriverType("FILE");

        public string Code { get; private set; }

        public static IEnumerable<PrinterDriverType> Values { get { return Map.Values; } }

        private PrinterDriverType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        // An unknown code returns null, and a null code throws ArgumentNullException.
        public static PrinterDriverType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Тип драйвера денежного ящика
    public sealed class MoneyBoxDriverType
    {
        private static readonly Dictionary<string, MoneyBoxDriverType> Map = new Dictionary<string, MoneyBoxDriverType>();

        public static readonly MoneyBoxDriverType DEFAULT = new MoneyBoxDriverType("DEFAULT");

        public string Code { get; private set; }

        private MoneyBoxDriverType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static MoneyBoxDriverType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }
}
