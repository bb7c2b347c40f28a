/*
 * Checks that the Z-report copy and document copy forms print a stored item marked "КОПИЯ" and
 * show an error for a number that fiscal memory does not hold. Each test runs under Ui.Run and
 * seeds a WorkFolder with the XML below. It shows the form, sets the number through the form's
 * SpinEdit field and calls sbPrint_Click through Ui.Invoke. The printout is read back from
 * Printer.txt in the folder's data area, and Ui.Message captures the error box text.
 */
using System.IO;
using System.Windows.Forms;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms;
using DevExpress.XtraEditors;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    public class CopyPrintingTests
    {
        /// <summary>
        /// Fiscal memory holds exactly one document, number 15, and one Z report, for work session
        /// 3. So 15 and 3 can be printed, while 16 and 4 have nothing to copy.
        /// </summary>
        private const string FiscalMemory = @"<FiscalMemory>
  <Documents><Document><Number>15</Number><Text>ЧЕК ПРОДАЖИ №15</Text></Document></Documents>
  <ZReports><ZReport><WorkSessionNumber>3</WorkSessionNumber><Text>Z-ОТЧЕТ смена 3</Text></ZReport></ZReports>
</FiscalMemory>";

        [Fact]
        public void ZReportCopyIsPrintedMarkedAsCopyAndAnUnknownNumberIsReported()
        {
            Ui.Run(() =>
            {
                using (var folder = new WorkFolder(FiscalMemory))
                using (var form = new PrintZReportCopyForm())
                {
                    form.Show();
                    var number = Ui.Field<SpinEdit>(form, "spWorkSessionNumber");
                    number.Value = 3;
                    Ui.Invoke(form, "sbPrint_Click", null, null);
                    var printed = File.ReadAllText(folder.Data("Printer.txt"));
                    Assert.Contains("Z-ОТЧЕТ смена 3", printed);
                    Assert.Contains("КОПИЯ", printed);

                    // Session 4 has no Z report, so the same click must show an error box that
                    // names the number instead of printing.
                    number.Value = 4;
                    var message = Ui.Message(() => Ui.Invoke(form, "sbPrint_Click", null, null));
                    Assert.Contains("При печати копии Z-отчета произошла ошибка", message);
                    Assert.Contains("4", message);
                }
            });
        }

        [Fact]
        public void DocumentCopyIsPrintedMarkedAsCopyAndAnUnknownNumberIsReported()
        {
            Ui.Run(() =>
            {
                using (var folder = new WorkFolder(FiscalMemory))
                using (var form = new PrintDocumentCopyForm())
                {
                    form.Show();
                    var number = Ui.Field<SpinEdit>(form, "spDocumentNumber");
                    number.Value = 15;
                    Ui.Invoke(form, "sbPrint_Click", null, null);
                    var printed = File.ReadAllText(folder.Data("Printer.txt"));
                    Assert.Contains("ЧЕК ПРОДАЖИ №15", printed);
                    Assert.Contains("КОПИЯ", printed);

                    number.Value = 16;
                    var message = Ui.Message(() => Ui.Invoke(form, "sbPrint_Click", null, null));
                    Assert.Contains("При печати копии документа произошла ошибка", message);
                    Assert.Contains("16", message);
                }
            });
        }
    }
}
