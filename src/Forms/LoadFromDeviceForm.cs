/*
 * Dialog whose Load button runs DeviceTablesLoader.Load and shows the returned table count. Any
 * exception is shown to the user and then logged. The form stays open for another attempt until
 * Close is pressed.
 */
using System;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.Tables;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
	public partial class LoadFromDeviceForm : Form
	{
		public LoadFromDeviceForm()
		{
			InitializeComponent();
		}

		private void sbClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void sbLoad_Click(object sender, EventArgs e)
		{
			try
			{
				// Runs synchronously on the UI thread, so the form does not respond until Load
				// returns.
				var tablesCount = DeviceTablesLoader.Load();
				MessageBox.Show("Загружено таблиц: {0}".FillWith(tablesCount), "Загрузка таблиц", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception exception)
			{
				MessageBox.Show("При загрузке таблиц с устройства произошла ошибка: \n" + exception.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Runs only after the user dismisses the message box.
				Log.Error(exception);
			}
		}
	}
}
