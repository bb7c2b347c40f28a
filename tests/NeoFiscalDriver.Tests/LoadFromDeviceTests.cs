/*
 * Checks LoadFromDeviceForm. With no DeviceTables.txt in the data folder, loading shows an error
 * box and stores no DeviceTable. Once the file exists, each bracketed section becomes a stored
 * table in file order, with its lines as fields. Load clicks sbLoad and returns the box text.
 */
using System.IO;
using System.Linq;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class LoadFromDeviceTests
    {
        [Fact]
        public void TablesAreLoadedIntoFiscalMemoryAndAMissingDeviceIsReported()
        {
            Ui.Run(() =>
            {
                using (var folder = new WorkFolder("<FiscalMemory />"))
                using (var form = new LoadFromDeviceForm())
                {
                    form.Show();
                    Assert.Contains("При загрузке таблиц с устройства произошла ошибка", Load(form));
                    Assert.Empty(DbContext.Filter<DeviceTable>());

                    // Two sections give two tables; the blank line between them adds nothing.
                    // Отделы lists 1=Товары then 2=Услуги, so Fields[1], the second field, holds
                    // Услуги.
                    File.WriteAllLines(folder.Data("DeviceTables.txt"), new[] { "[Налоги]", "1=НДС 12%", "", "[Отделы]", "1=Товары", "2=Услуги" });
                    Assert.Equal("Загружено таблиц: 2", Load(form));
                    var tables = DbContext.Filter<DeviceTable>().ToList();
                    Assert.Equal(new[] { "Налоги", "Отделы" }, tables.Select(x => x.Name));
                    Assert.Equal("Услуги", tables[1].Fields[1].Value);
                }
            });
        }

        private static string Load(LoadFromDeviceForm form)
        {
            return Ui.Message(() => Ui.Invoke(form, "sbLoad_Click", null, null));
        }
    }
}
