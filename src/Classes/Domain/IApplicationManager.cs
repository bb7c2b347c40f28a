using com.aldalin.neofiscaldriver.ApplicationCommons.Application.States;

namespace com.aldalin.neofiscaldriver.NeoFiscalDriver.Classes.Domain
{
    /// <summary>
    /// Интерфейс менеджера приложения
    /// </summary>
    public interface IApplicationManager
    {
        /// <summary>
        /// Текущее состояние приложения
        /// </summary>
        ApplicationState CurrentState { get; }

        /// <summary>
        /// Запускает работу менеджера приложения
        /// </summary>
        void Start();

        /// <summary>
        /// Останавливает работу менеджера приложения
        /// </summary>
        void Stop();
    }
}
