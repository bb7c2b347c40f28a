// Stand-in for the fiscal register core (emulated device enumerations part): closed sets with only
// the values the program names, plus one code each where a setting has neither a default nor a
// named value (RoundingTarget, RoundingMethod, ContinuousDocumentNumberPart).
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums
{
    // Схема поведения устройства ("DEFAULT" is the setting's default)
    public sealed class BehaviourScheme
    {
        private static readonly Dictionary<string, BehaviourScheme> Map = new Dictionary<string, BehaviourScheme>();

        public static readonly BehaviourScheme DEFAULT = new BehaviourScheme("DEFAULT");

        public string Code { get; private set; }

        private BehaviourScheme(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        // An unknown code returns null, and a null code throws ArgumentNullException.
        public static BehaviourScheme GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Объект округления
    public sealed class RoundingTarget
    {
        private static readonly Dictionary<string, RoundingTarget> Map = new Dictionary<string, RoundingTarget>();

        public static readonly RoundingTarget TOTAL = new RoundingTarget("TOTAL");

        public string Code { get; private set; }

        private RoundingTarget(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        // Codes are split on '|'; an unknown code or a null source throws.
        public static RoundingTarget[] Parse(string source)
        {
            return source.Split('|').Select(x =>
            {
                if (!Map.ContainsKey(x))
                    throw new ArgumentException(string.Format("Неизвестный объект округления: {0}", x));
                return Map[x];
            }).ToArray();
        }
    }

    // Способ округления
    public sealed class RoundingMethod
    {
        private static readonly Dictionary<string, RoundingMethod> Map = new Dictionary<string, RoundingMethod>();

        public static readonly RoundingMethod MATH = new RoundingMethod("MATH");

        public string Code { get; private set; }

        private RoundingMethod(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static RoundingMethod GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Способ формирования запроса на чек
    public sealed class TicketRequestCreatorType
    {
        private static readonly Dictionary<string, TicketRequestCreatorType> Map = new Dictionary<string, TicketRequestCreatorType>();

        public static readonly TicketRequestCreatorType PRIMARY = new TicketRequestCreatorType("PRIMARY");

        public string Code { get; private set; }

        private TicketRequestCreatorType(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static TicketRequestCreatorType GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Источник номера документа
    public sealed class DocumentNumberSource
    {
        private static readonly Dictionary<string, DocumentNumberSource> Map = new Dictionary<string, DocumentNumberSource>();

        public static readonly DocumentNumberSource COUNTER = new DocumentNumberSource("COUNTER");

        public string Code { get; private set; }

        private DocumentNumberSource(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        public static DocumentNumberSource GetByCode(string code)
        {
            return Map.ContainsKey(code) ? Map[code] : null;
        }
    }

    // Составляющая сквозного номера документа
    public sealed class ContinuousDocumentNumberPart
    {
        private static readonly Dictionary<string, ContinuousDocumentNumberPart> Map = new Dictionary<string, ContinuousDocumentNumberPart>();

        public static readonly ContinuousDocumentNumberPart DOCUMENT_NUMBER = new ContinuousDocumentNumberPart("DOCUMENT_NUMBER");

        public string Code { get; private set; }

        public static IEnumerable<ContinuousDocumentNumberPart> Values { get { return Map.Values; } }

        private ContinuousDocumentNumberPart(string code)
        {
            Code = code;
            Map.Add(Code, this);
        }

        // Codes are split on '|'; an unknown code or a null source throws.
        public static ContinuousDocumentNumberPart[] Parse(string source)
        {
            return source.Split('|').Select(x =>
            {
                if (!Map.ContainsKey(x))
                    throw new ArgumentException(string.Format("Неизвестная составляющая сквозного номера документа: {0}", x));
                return Map[x];
            }).ToArray();
        }
    }

    // Часть данных QR-метки: the template is free text, its parts split on '|'
    public sealed class QRCodeMarkDataPart
    {
        public string Text { get; private set; }

        private QRCodeMarkDataPart(string text)
        {
            Text = text;
        }

        public static QRCodeMarkDataPart[] Parse(string source)
        {
            return source.Split('|').Select(x => new QRCodeMarkDataPart(x)).ToArray();
        }
    }

    // Шаблон данных QR-метки по умолчанию: the recipient code and the message version
    public static class QRCodeMarkDefaultDataTemplate
    {
        public static string Get(string recipientCode, string messageVersion)
        {
            return recipientCode + "|" + messageVersion;
        }
    }
}
