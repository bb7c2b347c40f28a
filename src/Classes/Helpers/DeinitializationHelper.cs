using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain;
using com.aldalin.neofiscaldriver.FRCore.Classes.DataBase;
using com.aldalin.neofiscaldriver.FRCore.Classes.Helpers.Mutexes;
using com.aldalin.neofiscaldriver.FRCore.Properties;
using com.aldalin.neofiscal.Commons.Helpers.CommonObjects;
using com.aldalin.neofiscal.Commons.Logging;
using com.aldalin.neofiscal.Commons.Validation.Assertions;
using com.aldalin.neofiscal.Commons.Validation.Exceptions;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.SyncQueueItems.Base;
using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers {

    /// <summary>
    /// Deinitialization is confirmed by the user, and it is refused while offline operations are
    /// queued or a shift is still open. When every check passes, the local fiscal database file is
    /// replaced with the copy embedded in the resources.
    /// </summary>
    public static class DeinitializationHelper {

        // Выполнить деинициализацию (true - успешно, false - нет)
        public static bool PerformDeinitialization(IApplicationManager applicationManager) {

            try {
                // Everything inside this delegate runs through DbContext.ExecuteAsSingle, so the
                // checks and the file replacement happen as one unit. A return of false from
                // inside means the user cancelled.
                return DbContext.ExecuteAsSingle(delegate {

                    // Запись в лог
                    Log.Info("Производится попытка деинициализации");

                    // Если нужно - остановить работу NFD
                    if (!applicationManager.CurrentState.Stopped()) {

                        // Запись в лог
                        Log.Info("NFD находится в НЕ остановленном состоянии");

                        // Спросить подтверждение у пользователя
                        var dialogResult = MessageBox.Show("Выполнить деинициализацию, потребуется остановка работы?",
                            "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                        // В зависимости от конкретного действия - действовать указанным образом
                        if (dialogResult == DialogResult.No) {

                            // Запись в лог
                            Log.Info("Пользователь отменил деинициализацию");

                            // Вернуть результат
                            return false;
                        }

                        // Запись в лог
                        Log.Info("Производится попытка остановить работу NFD");

                        // Остановить работу
                        applicationManager.Stop();
                        // If the stop leaves the state not Stopped, this assertion throws
                        // CoreValidationException, which the outer handler shows as a warning.
                        AssertionHelper.AssertTrue(applicationManager.CurrentState.Stopped()).Return("Невозможно выполнить деинициализацию, не удалось остановить работу");
                        
                        // Запись в лог
                        Log.Info("NFD успешно остановен");

                    } else {

                        // Спросить подтверждение у пользователя
                        var dialogResult = MessageBox.Show("Выполнить деинициализацию?", "Подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                        // В зависимости от конкретного действия - действовать указанным образом
                        if (dialogResult == DialogResult.No) {

                            // Запись в лог
                            Log.Info("Пользователь отменил деинициализацию");

                            // Вернуть результат
                            return false;
                        }
                    }

                    // Проверить отсутствие необработанных автономных операций
                    AssertionHelper.AssertIsEmpty(DbContext.Filter<AbstractSyncQueueItem>()).Return("Невозможно выполнить деинициализацию, имеются автономные операции");

                    // Получить контекст смены
                    var workSession = DbContext.Filter<WorkSession>().SingleOrDefault();
                    // The shift context must exist. If it is missing, the null check below would
                    // never be reached with a usable value.
                    AssertionHelper.AssertIsNotEmpty(workSession).Return("Невозможно выполнить деинициализацию, не найден контекст смены");

                    // Проверить закрыта ли смена (закрытость означает: смена не открывалась или смена закрыта)
                    if (workSession.OpeningDateTime != null) {
                        // A shift that was never opened has no OpeningDateTime and passes this
                        // check. An opened shift passes only once ClosureDateTime is set.
                        AssertionHelper.AssertTrue(workSession.ClosureDateTime != null).Return("Невозможно выполнить деинициализацию, смена не закрыта");
                    }

                    // Every failure in this block, including a failed mutex check, lands in the
                    // catch below. That catch tries to take back the initialized mutex before
                    // rethrowing, so it still reads KKMInfo from the database.
                    try {

                        // Убедиться что нет запущенных не инициализированных инстанций (по идее их быть не должно, если до этого работа драйвера была корректно закончена)
                        AssertionHelper.AssertTrue(NFDMutexManager.ObtainNotInitializedMutex() == NFDMutexObtainError.NO_ERROR).Return("Невозможно выполнить деинициализацию, обнаружена работающая не инциализированная инстанция NFD");

                        // Удалить БД
                        File.Delete(@"Data\FiscalMemory.db");

                        // Пересоздать БД
                        using (var fileStream = File.Create(@"Data\FiscalMemory.db")) {

                            // Указать ресурс
                            var databaseResource = Resources.FiscalMemory;

                            // Записать данные в файл
                            fileStream.Write(databaseResource, 0, databaseResource.Length);
                        }

                    // Если возникли проблемы с восстановлением БД
                    } catch {

                        // Попытаться восстановить Mutex
                        var obtainError = NFDMutexManager.ObtainInitializedMutex(DbContext.Filter<KKMInfo>().Single().RNM);

                        // Если Mutex восстановить не удалось - то выйти из драйвера
                        if (obtainError != NFDMutexObtainError.NO_ERROR) {

                            // Запись в лог
                            Log.Error("Не удалось восстановить Mutex, после не удачной деинициализации");

                            // Выйти из драйвера
                            Environment.Exit(255);
                        }

                        // Пробросить исключение дальше
                        throw;
                    }

                    // Сообщение о успешной деинициализации
                    MessageBox.Show("Деинициализация выполнена успешно", "Информация", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Запись в лог
                    Log.Info("Деинициализация выполнена успешно");

                    // Успешно
                    return true;
                });

            } catch (CoreValidationException ex) {

                // Сообщение о проблеме
                MessageBox.Show(ex.Message, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // Запись в лог
                Log.Info("При деинициализации произошла ошибка: {0}", ex.Message);

                // A validation failure is an expected refusal. It is shown as a warning and logged
                // at info level only.
                return false;
            } catch (Exception ex) {

                // Краткое сообщение в лог
                Log.Info("При деинициализации произошла ошибка: {0}. Дополнительная информация указана в Error логе", ex.Message);

                // Детальное сообщение в лог
                Log.Error("При деинициализации произошла ошибка: {0}", ex);

                // Сообщение о проблеме
                MessageBox.Show("При деинициализации произошла ошибка:{0}{1}".FillWith(Environment.NewLine, ex.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Any other exception is logged twice, a short form at info and the full exception
                // at error, and the user sees only the message text.
                return false;
            }
        }
    }
}
