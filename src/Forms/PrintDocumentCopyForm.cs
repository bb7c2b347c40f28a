/*
 * A dialog that passes the number in spDocumentNumber to DocumentCopyPrinter.Print when the print
 * button is clicked, and shows any exception in a message box and the log instead of letting it
 * escape.
 */
using System;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.Printing;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
	public partial class PrintDocumentCopyForm : Form
	{
		public PrintDocumentCopyForm()
		{
			InitializeComponent();
		}

		private void sbClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void sbPrint_Click(object sender, EventArgs e)
		{
			try
			{
				DocumentCopyPrinter.Print((int) spDocumentNumber.Value);
			}
			catch (Exception exception)
			{
				// The dialog stays open after a failure, so the number can be changed and the
				// print tried again.
				MessageBox.Show("При печати копии документа произошла ошибка: \n" + exception.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Log.Error(exception);
			}
		}
	}
}
