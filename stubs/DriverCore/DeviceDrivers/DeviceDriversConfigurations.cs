// Stand-in for the fiscal register core (device drivers part): the printer driver and the device
// port settings, kept as plain property bags. The stand-in opens no port.
using System.Collections.Generic;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums.Drivers;

namespace com.aldalin.neofiscaldriver.DeviceDrivers.Drivers.Configuration
{
    public class DeviceDriversConfiguration
    {
        public PrinterDriverType Printer { get; set; }
        public MoneyBoxDriverType MoneyBox { get; set; }
        // Parsed from "DeviceConfiguration.Drivers.Printer.Settings"; the printer stand-in reads
        // the key "File" (the file the printed text is appended to).
        public IDictionary<string, string> PrinterSettings { get; set; }
        public bool AcceptMultilineText { get; set; }
        public bool SplitTextOnOverflow { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.DeviceDrivers.Protocol.Configurations
{
    public class ProtocolConfiguration
    {
        public string PortName { get; set; }
        public int BaudRate { get; set; }
        public bool DtrEnable { get; set; }
        public int Timeout { get; set; }
        public int CommandTimeout { get; set; }
    }
}
