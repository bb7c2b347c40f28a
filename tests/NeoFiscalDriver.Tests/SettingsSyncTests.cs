/*
 * Tests how the central settings are applied once a register is initialized. Sync points the FSC
 * address in the config file at Fsc.Url and hands the given pairs to Fsc.Settings. It then starts
 * an ApplicationManager until the test's condition holds, stops it, and returns four stored
 * values. An accepted value replaces the stored one. A refused one keeps the old value and leaves
 * a logged message.
 */
using System;
using System.Linq;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class SettingsSyncTests
    {
        /// <summary>
        /// The starting values are an OFD address on port 18398 and 72 offline hours, which the
        /// second test expects to survive the refused values.
        /// </summary>
        private const string FiscalMemory = "<FiscalMemory><KKMInfo><RNM>600300000001</RNM><SerialNumber>SN-3</SerialNumber><OFDType>KTC</OFDType><OFDUrl>http://127.0.0.1:18398/ofd/</OFDUrl><AllowedOfflinePeriod>72</AllowedOfflinePeriod><Mode>Normal</Mode></KKMInfo><WorkSession><Number>1</Number></WorkSession></FiscalMemory>";
        private const string UrlKey = "FiscalizationConfiguration.FSCServiceUrl";
        private const string TimeoutKey = "FiscalizationConfiguration.SettingsSynchronizationTimeout";

        /// <summary>
        /// Single throws unless fiscal memory holds exactly one KKMInfo row.
        /// </summary>
        private static KKMInfo Kkm
        {
            get { return DbContext.Filter<KKMInfo>().Single(); }
        }

        [Fact]
        public void FirstSynchronizationAppliesTheCentralSettings()
        {
            // The same service under another address: it answers the ping, so it is saved.
            var newUrl = Fsc.Url.TrimEnd('/');
            // The wait ends when the offline period reads 48, and all four new values must then be
            // stored.
            var stored = Sync(() => Kkm.AllowedOfflinePeriod == 48, "FSCServiceUrl=" + newUrl, "SettingsSynchronizationTimeout=45", "OFDUrl=http://127.0.0.1:18399/ofd/", "AllowedOfflinePeriod=48");
            Assert.Equal(new[] { newUrl, "45", "http://127.0.0.1:18399/ofd/", "48" }, stored);
        }

        [Fact]
        public void UnreachableAddressAndBadValuesAreRefusedAndTheRestApplied()
        {
            // The wait ends on the logged refusal of 73 hours. Port 1 fails the ping, and
            // "ofd.example" has no scheme, so the old address and the old OFD address are kept.
            // The timeout of 30 is still applied.
            var stored = Sync(() => Logged.Contains("Допустимый период работы в автономном режиме не может превышать 72 часа"),
                "FSCServiceUrl=http://127.0.0.1:1/fsc/", "SettingsSynchronizationTimeout=30", "OFDUrl=ofd.example", "AllowedOfflinePeriod=73");
            Assert.Equal(new[] { Fsc.Url, "30", "http://127.0.0.1:18398/ofd/", "72" }, stored);
            Assert.True(Logged.Contains("Не удалось обратиться к сервису фискализации по ссылке: http://127.0.0.1:1/fsc/"));
            Assert.True(Logged.Contains("Переданный адрес ОФД имеет некорректный формат"));
        }

        /// <summary>
        /// Runs the driver over the initialized register until the first synchronization is done and
        /// gives what is stored then: the FSC address and the synchronization timeout in the config
        /// file, the OFD address and the allowed offline period in fiscal memory.
        /// </summary>
        private static string[] Sync(Func<bool> synchronized, params string[] settings)
        {
            string[] stored = null;
            Ui.Run(() =>
            {
                using (new WorkFolder(FiscalMemory))
                {
                    Config.Use(UrlKey, Fsc.Url);
                    Fsc.Settings(settings);
                    // Clearing the log first means the conditions and assertions see only this
                    // run's messages.
                    Logged.Clear();
                    var manager = new ApplicationManager();
                    try
                    {
                        manager.Start();
                        Ui.WaitFor(synchronized);
                    }
                    finally
                    {
                        // Stop runs even when the wait throws, and Fsc.Settings is then called
                        // with no pairs.
                        manager.Stop();
                        Fsc.Settings();
                        // The values are read before Config.Use below, while the config file still
                        // holds what the synchronization wrote.
                        stored = new[] { Config.Read(UrlKey), Config.Read(TimeoutKey), Kkm.OFDUrl, Kkm.AllowedOfflinePeriod.ToString() };
                        Config.Use();
                    }
                }
            });
            return stored;
        }
    }
}
