// Stand-in for the fiscal register core (domain part): the entities kept in the fiscal memory file
// (see DbContext for the file format).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;

namespace com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums
{
    // Режим работы ККМ
    public enum Mode
    {
        Normal = 0,
        Online = Normal,
        Autonomous,
        Lock
    }

    internal static class ModeNames
    {
        // Normal and Online are one value; ToString may give either, the name used is Normal.
        public static string Name(this Mode mode)
        {
            return mode == Mode.Normal ? "Normal" : mode.ToString();
        }
    }
}

namespace com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities
{
    // Регистрационные данные ККМ и её режим работы
    public class KKMInfo
    {
        public string RNM { get; set; }
        public string SerialNumber { get; set; }
        public string TaxPayer { get; set; }
        public string BIN { get; set; }
        public string Taxation { get; set; }
        public string Department { get; set; }
        public string CashDeskCode { get; set; }
        public string Address { get; set; }
        public string ShortAddress { get; set; }
        public string OFDType { get; set; }
        public string OFDUrl { get; set; }
        // Hours the KKM may work without the FSC before it is locked.
        public int AllowedOfflinePeriod { get; set; }
        public Mode Mode { get; set; }
        public DateTime ModeChangedDateTime { get; set; }
    }

    // Текущая смена: never opened (no opening time), open, or closed (closure time set)
    public class WorkSession
    {
        public int Number { get; set; }
        public DateTime? OpeningDateTime { get; set; }
        public DateTime? ClosureDateTime { get; set; }

        // A time that is not set is left out of the file.
        public bool ShouldSerializeOpeningDateTime() { return OpeningDateTime != null; }
        public bool ShouldSerializeClosureDateTime() { return ClosureDateTime != null; }
    }

    // Напечатанный документ (копии печатаются с его текста)
    public class Document
    {
        public int Number { get; set; }
        public DateTime DateTime { get; set; }
        public string Text { get; set; }
    }

    // Напечатанный Z-отчет смены
    public class ZReport
    {
        public int WorkSessionNumber { get; set; }
        public DateTime DateTime { get; set; }
        public string Text { get; set; }
    }

    // Таблица устройства, загруженная с устройства
    public class DeviceTable
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlElement("Field")]
        public List<DeviceTableField> Fields { get; set; }

        public DeviceTable()
        {
            Fields = new List<DeviceTableField>();
        }
    }

    public class DeviceTableField
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.SyncQueueItems.Base
{
    // Автономная операция, ожидающая отправки в сервис фискализации
    public abstract class AbstractSyncQueueItem
    {
        public DateTime CreatedDateTime { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.SyncQueueItems
{
    // Документ, оформленный в автономном режиме и ещё не отправленный
    public class TicketSyncQueueItem : Base.AbstractSyncQueueItem
    {
        public int DocumentNumber { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.NFDDomain.Classes.Helpers.FetchingHelpers
{
    public static class FetchingExtensions
    {
        // The elements that satisfy the predicate.
        public static IEnumerable<T> ThatHas<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return source.Where(predicate);
        }
    }
}
