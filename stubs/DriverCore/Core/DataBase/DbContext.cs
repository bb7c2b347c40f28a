// Stand-in for the fiscal register core (fiscal memory part): the fiscal memory is the plain XML
// file Data\FiscalMemory.db under the working folder, read on every call and editable by hand.
//
// Format (XmlSerializer of FiscalMemoryData; every element may be left out):
//   <FiscalMemory>
//     <KKMInfo> RNM, SerialNumber, TaxPayer, BIN, Taxation, Department, CashDeskCode, Address,
//               ShortAddress, OFDType, OFDUrl, AllowedOfflinePeriod (hours),
//               Mode (Normal|Autonomous|Lock), ModeChangedDateTime </KKMInfo>
//     <WorkSession> Number, OpeningDateTime, ClosureDateTime </WorkSession>
//     <SyncQueue> <Ticket> CreatedDateTime, DocumentNumber </Ticket> ... </SyncQueue>
//     <Documents> <Document> Number, DateTime, Text </Document> ... </Documents>
//     <ZReports> <ZReport> WorkSessionNumber, DateTime, Text </ZReport> ... </ZReports>
//     <DeviceTables> <DeviceTable Name="..."> <Field Name="..." Value="..." /> </DeviceTable> </DeviceTables>
//   </FiscalMemory>
// Times are xs:dateTime, e.g. 2024-05-20T09:00:00.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.SyncQueueItems;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.SyncQueueItems.Base;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.DataBase
{
    [XmlRoot("FiscalMemory")]
    public class FiscalMemoryData
    {
        public KKMInfo KKMInfo { get; set; }
        public WorkSession WorkSession { get; set; }

        [XmlArrayItem("Ticket", typeof(TicketSyncQueueItem))]
        public List<AbstractSyncQueueItem> SyncQueue { get; set; }

        public List<Document> Documents { get; set; }
        public List<ZReport> ZReports { get; set; }
        public List<DeviceTable> DeviceTables { get; set; }

        public FiscalMemoryData()
        {
            SyncQueue = new List<AbstractSyncQueueItem>();
            Documents = new List<Document>();
            ZReports = new List<ZReport>();
            DeviceTables = new List<DeviceTable>();
        }
    }

    public static class DbContext
    {
        private static readonly object Sync = new object();
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(FiscalMemoryData));

        // Relative to the working folder, the same file DeinitializationHelper replaces.
        public static readonly string FilePath = Path.Combine("Data", "FiscalMemory.db");

        // Runs the delegate under the one fiscal memory lock (re-entrant on the same thread).
        public static T ExecuteAsSingle<T>(Func<T> action)
        {
            lock (Sync)
            {
                return action();
            }
        }

        // Every stored entity of type T (subclasses included), read from the file on each call.
        public static IEnumerable<T> Filter<T>()
        {
            var data = ExecuteAsSingle(Read);
            var entities = new object[] { data.KKMInfo, data.WorkSession }
                .Concat(data.SyncQueue)
                .Concat(data.Documents)
                .Concat(data.ZReports)
                .Concat(data.DeviceTables);
            return entities.OfType<T>().ToList();
        }

        // Reads the fiscal memory, lets the delegate change it and writes it back, as one unit.
        public static void Update(Action<FiscalMemoryData> update)
        {
            ExecuteAsSingle(() =>
            {
                var data = Read();
                update(data);
                Write(data);
                return true;
            });
        }

        private static FiscalMemoryData Read()
        {
            // A missing file starts from the empty fiscal memory.
            if (!File.Exists(FilePath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.WriteAllBytes(FilePath, Properties.Resources.FiscalMemory);
            }
            using (var stream = File.OpenRead(FilePath))
            {
                return (FiscalMemoryData)Serializer.Deserialize(stream);
            }
        }

        private static void Write(FiscalMemoryData data)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var writer = XmlWriter.Create(FilePath, settings))
            {
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add("", "");
                Serializer.Serialize(writer, data, namespaces);
            }
        }
    }
}
