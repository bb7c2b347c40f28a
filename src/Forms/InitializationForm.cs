using System;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Helpers.Objects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Exceptions;
using com.aldalin.neofiscaldriver.FRCore.FiscalizationService;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Forms
{
    /// <summary>
    /// Asks for the initialization token, fetches the registration data for it and hands them to
    /// ConfirmationForm. OK means the initialization was confirmed; Cancel closes with Abort.
    /// </summary>
    public partial class InitializationForm : Form
    {
        private readonly InitializationRequiredStateChangedEventArgs initializationRequiredState;

        public InitializationForm(InitializationRequiredStateChangedEventArgs e)
        {
            initializationRequiredState = e;

            InitializeComponent();
        }

        private void sbOk_Click(object sender, EventArgs e)
        {
            var initializationToken = teInitializationToken.Text;
            if (initializationToken.IsEmpty())
            {
                MessageBox.Show("Укажите токен инициализации ККМ", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            KKMInitializationView initializationData = null;
            // The data are fetched on a pool thread; the other steps run on the UI thread.
            this.DoAsync(() => { this.ShowProgressPanel(); }, () => {
                initializationData = initializationRequiredState.InitializationManager.GetInitializationData(initializationToken);
            }, () => {
                this.HideProgressPanel();
                using (var confirmationForm = new ConfirmationForm(initializationRequiredState, initializationToken, initializationData))
                {
                    // Anything but Yes leaves this form open, so the operator can try again.
                    if (confirmationForm.ShowDialog(this) == DialogResult.Yes)
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }, exception => {
                this.HideProgressPanel();
                Log.Error("Получение данных инициализации ККМ завершилось с ошибкой: \n{0}", exception);
                // OnlineFiscalizationException derives from FiscalizationException, so it is
                // checked first.
                if (exception is OnlineFiscalizationException)
                {
                    MessageBox.Show(
                        "При обращении к сервису фискализатора возникла ошибка, попробуйте отправить запрос еще раз",
                        "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (exception is FiscalizationException)
                {
                    MessageBox.Show(exception.Message.Truncate(300, "..."), "Ошибка", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
                else
                {
                    MessageBox.Show("При получении данных инициализации ККМ произошла ошибка: \n" + exception.Message, "Ошибка",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            });
        }

        private void sbCancel_Click(object sender, EventArgs e)
        {
            // The tray turns Abort into "Инициализация ККМ была отменена".
            this.DialogResult = DialogResult.Abort;
            this.Close();
        }

        private void ShowProgressPanel()
        {
            // As in ConfirmationForm: no closing and no second request while the call runs.
            this.DisableCloseButton();
            progressPanel.Visible = true;
            pcMain.Enabled = false;
        }

        private void HideProgressPanel()
        {
            this.EnableCloseButton();
            progressPanel.Visible = false;
            pcMain.Enabled = true;
        }
    }
}
