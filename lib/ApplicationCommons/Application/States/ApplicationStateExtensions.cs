namespace com.aldalin.neofiscaldriver.ApplicationCommons.Application.States
{
    /// <summary>
    /// Null-safe checks of an ApplicationState. Every state answers true to Started() or
    /// Stopped(); ErrorOccured also counts as stopped.
    /// </summary>
    public static class ApplicationStateExtensions
    {
        public static string Code(this ApplicationState state)
        {
            return state?.Code;
        }

        public static string Description(this ApplicationState state)
        {
            return state?.Description;
        }

        /// <summary>
        /// Starting counts as started: a failed Start leaves the state Starting, and the Stop that
        /// follows must then tear down.
        /// </summary>
        public static bool Started(this ApplicationState state)
        {
            return state == ApplicationState.Starting || state == ApplicationState.Started;
        }

        /// <summary>
        /// True for no state yet (null), Stopping, Stopped and ErrorOccured.
        /// </summary>
        public static bool Stopped(this ApplicationState state)
        {
            return state == null
                || state == ApplicationState.Stopping
                || state == ApplicationState.Stopped
                || state == ApplicationState.ErrorOccured;
        }

        public static bool ErrorOccured(this ApplicationState state)
        {
            return state == ApplicationState.ErrorOccured;
        }
    }
}
