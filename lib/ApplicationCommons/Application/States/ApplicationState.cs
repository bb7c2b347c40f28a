/*
 * Defines the application's states as five static instances of a sealed class with a private
 * constructor, so no other state can be created and states compare by reference. Each state
 * carries a code and a human-readable description.
 */
namespace com.aldalin.neofiscaldriver.ApplicationCommons.Application.States
{
    /// <summary>
    /// Состояние работы приложения: закрытый набор значений с кодом и описанием для трея.
    /// </summary>
    public sealed class ApplicationState
    {
        public static readonly ApplicationState Starting = new ApplicationState("STARTING", "Запускается");
        public static readonly ApplicationState Started = new ApplicationState("STARTED", "Запущено");
        public static readonly ApplicationState Stopping = new ApplicationState("STOPPING", "Останавливается");
        public static readonly ApplicationState Stopped = new ApplicationState("STOPPED", "Остановлено");
        public static readonly ApplicationState ErrorOccured = new ApplicationState("ERROR_OCCURED", "Произошла ошибка");

        private ApplicationState(string code, string description)
        {
            Code = code;
            Description = description;
        }

        public string Code { get; }

        public string Description { get; }
    }
}
