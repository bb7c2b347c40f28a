// Stand-in for the fiscal register core (printer part): the real core prints on the device's
// printer; the stand-in appends the text to a file, the path given by the printer settings key
// "File" (DeviceConfiguration.Drivers.Printer.Settings, e.g. "File=Data\Printer.txt"), by default
// Data\Printer.txt. The device's tables are read from DeviceTables.txt in the same folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using com.aldalin.neofiscal.Commons.Localization;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Emulators.Configurations;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.Printing
{
    internal static class PrinterStandIn
    {
        // The printer file of the last emulator configuration created, else the default.
        public static string FilePath
        {
            get
            {
                var configuration = StandartEmulatorConfiguration.Last;
                var settings = configuration == null || configuration.DeviceDriversConfiguration == null
                    ? null
                    : configuration.DeviceDriversConfiguration.PrinterSettings;
                string path;
                // The settings write Windows paths (Data\Printer.txt); the folder is needed apart
                // from the file name, so the separators are made this system's.
                if (settings != null && settings.TryGetValue("File", out path) && !string.IsNullOrWhiteSpace(path))
                    return path.Replace('\\', Path.DirectorySeparatorChar);
                return Path.Combine("Data", "Printer.txt");
            }
        }

        // Prints the stored text of a document marked as a copy.
        public static void PrintCopy(string text)
        {
            var mark = LocalizationContexts.ApplicationLocalizationContext.LocalizationManager.GetString("Printing.CopyMark");
            var path = FilePath;
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            File.AppendAllText(path, "*** " + mark + " ***" + Environment.NewLine + text + Environment.NewLine + "*** " + mark + " ***" + Environment.NewLine + Environment.NewLine, Encoding.UTF8);
        }
    }

    public static class ZReportCopyPrinter
    {
        // Prints a copy of the stored Z-report of the work session.
        public static void Print(int workSessionNumber)
        {
            var zReport = DbContext.Filter<ZReport>().FirstOrDefault(x => x.WorkSessionNumber == workSessionNumber);
            if (zReport == null)
                throw new Exception(string.Format("Z-отчет смены с номером {0} не найден в фискальной памяти", workSessionNumber));
            PrinterStandIn.PrintCopy(zReport.Text);
        }
    }

    public static class DocumentCopyPrinter
    {
        // Prints a copy of the stored document.
        public static void Print(int documentNumber)
        {
            var document = DbContext.Filter<Document>().FirstOrDefault(x => x.Number == documentNumber);
            if (document == null)
                throw new Exception(string.Format("Документ с номером {0} не найден в фискальной памяти", documentNumber));
            PrinterStandIn.PrintCopy(document.Text);
        }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.Tables
{
    using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.Printing;

    // Loads the device's tables into the fiscal memory (replacing those loaded before). The device
    // stand-in is the plain UTF-8 file DeviceTables.txt beside the printer file:
    //   # a comment
    //   [TableName]
    //   field=value
    // A table starts at its "[Name]" line; empty lines and lines starting with '#' are skipped.
    public static class DeviceTablesLoader
    {
        public static int Load()
        {
            var path = Path.Combine(Path.GetDirectoryName(PrinterStandIn.FilePath) ?? "", "DeviceTables.txt");
            if (!File.Exists(path))
                throw new Exception(string.Format("Устройство не ответило: файл таблиц устройства \"{0}\" не найден", path));

            var tables = new List<DeviceTable>();
            var lines = File.ReadAllLines(path, Encoding.UTF8);
            for (var i = 0; i < lines.Length; i++)
            {
                var line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    tables.Add(new DeviceTable { Name = line.Substring(1, line.Length - 2).Trim() });
                    continue;
                }
                var separator = line.IndexOf('=');
                if (tables.Count == 0 || separator <= 0)
                    throw new Exception(string.Format("Некорректная строка {0} файла таблиц устройства: {1}", i + 1, lines[i]));
                tables.Last().Fields.Add(new DeviceTableField { Name = line.Substring(0, separator).Trim(), Value = line.Substring(separator + 1).Trim() });
            }

            DbContext.Update(data => data.DeviceTables = tables);
            return tables.Count;
        }
    }
}
