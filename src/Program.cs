/*
 * Starts the desktop fiscal driver. It fixes the working directory and takes a startup mutex, and
 * if another copy holds it, logs the reason and exits. Once the mutex is held it installs
 * certificates, hooks logging for unhandled exceptions, applies the DevExpress skin and
 * localization, then runs a message loop whose context depends on the configured application mode.
 * The stop entry is written in the finally block, so it is logged on every exit, including the
 * early return.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using com.aldalin.neofiscal.Commons.Localization;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.Logging;
using com.aldalin.neofiscaldriver.FRCore.Classes.Helpers.Mutexes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Enums;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Settings.Localization;
using DevExpress.LookAndFeel;
using DevExpress.Skins;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver
{
	public class Program
	{
		[STAThread]
		static void Main()
		{
			try
			{
				ApplicationUtils.FixCurrentDirectory();
                // The base name provider is assigned before ObtainStartupMutex is called, so the
                // name it supplies is in place when the startup mutex is taken.
                NFDMutexManager.AssignBaseMutexNameProvider(() => ApplicationCommons.Application.Mutex.MutexManager<Program>.MutexName);
			    NFDMutexObtainError mutexObtainError = NFDMutexManager.ObtainStartupMutex();

				// Any result other than NO_ERROR ends Main here. The switch only picks which
				// failure message is logged, adding the RNM and serial number when another copy
				// holds the same KKM.
				if (mutexObtainError != NFDMutexObtainError.NO_ERROR)
				{
					switch (mutexObtainError)
					{
						case NFDMutexObtainError.OTHER_COPY_WITH_SAME_KKM:
                            CommonLogging<Program>.MutexObtainFailedSameKKM(NFDMutexManager.KkmInfo.RNM, NFDMutexManager.KkmInfo.SerialNumber);
							break;

						case NFDMutexObtainError.OTHER_COPIES_WITHOUT_KKM_INIT:
                            CommonLogging<Program>.MutexObtainFailedSeveralNotInitializedCopies();
							break;

						default:
                            CommonLogging<Program>.MutexObtainFailed();
							break;
					}

					return;
				}

				ApplicationUtils.InstallCertificates();
                ApplicationUtils.ConfigureServerCertificateValidation();

				CommonLogging<Program>.LogApplicationStart();
				// Both handlers are attached before Application.Run, so exceptions on the UI
				// thread and unhandled ones in the app domain reach Log.Error. The handlers only
				// log.
				Application.ThreadException += Application_ThreadException;
				AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				SkinManager.EnableFormSkins();
				UserLookAndFeel.Default.Style = LookAndFeelStyle.Skin;
				UserLookAndFeel.Default.SetSkinStyle("Office 2003");
				ApplicationLocalizationConfiguration.Configure(LocalizationContexts.ApplicationLocalizationContext.LocalizationManager);

                Application.Run(CREATE_APPLICATION_CONTEXT());
			}
			finally
			{
			    CommonLogging<Program>.LogApplicationStop();
			}
		}

		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
            Log.Error("Application_ThreadException:\r\n{0}", e.Exception);
		}

		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
            Log.Error("CurrentDomain_UnhandledException:\r\n{0}", e.ExceptionObject);
		}

		private static ApplicationContext CREATE_APPLICATION_CONTEXT()
		{
			// SERVICE mode is matched by its Code, and any other stored mode value falls through
			// to CustomApplicationContext.
			if (ApplicationSettings.Default.ApplicationMode == ApplicationMode.SERVICE.Code)
			{
				return new ServiceApplicationContext();
			}

			return new CustomApplicationContext();
		}
	}
}
