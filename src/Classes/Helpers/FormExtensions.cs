using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Helpers {
    /// <summary>
    /// These are Form helpers: the close button in the system menu and marshalling calls onto the
    /// form's UI thread.
    /// </summary>
    public static class FormExtensions {
        /// <summary>
        /// GetSystemMenu with bRevert false returns the window's current system menu, so the change
        /// applies to this window only.
        /// </summary>
        [DllImport("user32")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint itemId, uint uEnable);
        
        public static void DisableCloseButton(this Form form) {
            // Passing 0x00000001 here greys out the menu item and the title-bar close button. It
            // does not stop closing by other means.
            EnableMenuItem(GetSystemMenu(form.Handle, false), 0xF060, 0x00000001);
        }

        public static void EnableCloseButton(this Form form) {
            // Passing 0x00000000 here turns the same item back on.
            EnableMenuItem(GetSystemMenu(form.Handle, false), 0xF060, 0x00000000);
        }

        // Вызвать код параллельно с указанной формой и после указанной формы
        public static void DoAsync(this Form source, Action beforeAsyncAction, Action asyncAction, Action afterAsyncAction, Action<Exception> asyncActionException) {

            // Выполнить код в отдельном потоке
            Task.Factory.StartNew(delegate {
                // The before and after steps are marshalled to the UI thread, while asyncAction
                // runs on the pool thread. An exception from any of the three skips the remaining
                // steps.
                try {

                    // Выполнить код перед асинхронным кодом
                    source.SafeInvoke(beforeAsyncAction);

                    // Выполнить код параллельно
                    asyncAction();

                    // Выполнить код после асинхронного кода
                    source.SafeInvoke(afterAsyncAction);

                } catch (Exception exception) {

                    // Выполнить обработку исключения
                    source.SafeInvoke(delegate {
                        // The handler runs on the UI thread. A null handler throws there, and the
                        // task does not observe that exception.
                        asyncActionException(exception);
                    });
                }
            });
        }

        // Предотвратить возможную исключения при вызовах некоторого кода из контекста потоков не относящихся к формам
        public static void SafeInvoke(this Form source, Action code) {

            // Если указан пустой код - ничего не делать
            if (code == null) return;

            // Выполнить код
            source.SafeInvoke(delegate {
                code();
                // A dummy result lets the Action overload reuse the generic path.
                return (object)null;
            });
        }

        // Предотвратить возможную исключения при вызовах некоторого кода из контекста потоков не относящихся к формам
        public static T SafeInvoke<T>(this Form source, Func<T> code) {

            // Если указан пустой код - ничего не делать
            if (code == null) return default(T);

            // Если работа происходит в отдельном потоке
            if (source.InvokeRequired) return (T)source.Invoke(code);

            // Если работа идет из формы
            return code();
        }
    }
}
