// Stand-in for the fiscal register core (state events part): what the emulated device reports to
// the program through the configuration's StateChangedEventHandler.
using System;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities;
using com.aldalin.neofiscaldriver.NFDDomain.Classes.Entities.Enums;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events
{
    public delegate void StateChangedEventHandler(BaseStateChangedEventArgs e);
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Drivers.FiscalMemory.Events.Args
{
    public abstract class BaseStateChangedEventArgs : EventArgs
    {
    }

    public interface IHasKKMState
    {
        KKMState KKM { get; }
    }

    public interface IHasWorkSessionState
    {
        WorkSessionState WorkSession { get; }
    }

    // ККМ не инициализирована: the initialization goes through the manager
    public class InitializationRequiredStateChangedEventArgs : BaseStateChangedEventArgs
    {
        public IInitializationManager InitializationManager { get; private set; }

        public InitializationRequiredStateChangedEventArgs(IInitializationManager initializationManager)
        {
            InitializationManager = initializationManager;
        }
    }

    // ККМ инициализирована
    public class InitializedStateChangedEventArgs : BaseStateChangedEventArgs, IHasKKMState, IHasWorkSessionState
    {
        public KKMState KKM { get; private set; }
        public WorkSessionState WorkSession { get; private set; }

        public InitializedStateChangedEventArgs(KKMState kkm, WorkSessionState workSession)
        {
            KKM = kkm;
            WorkSession = workSession;
        }
    }

    public class KKMStateChangedEventArgs : BaseStateChangedEventArgs, IHasKKMState
    {
        public KKMState KKM { get; private set; }

        public KKMStateChangedEventArgs(KKMState kkm)
        {
            KKM = kkm;
        }
    }

    public class WorkSessionStateChangedEventArgs : BaseStateChangedEventArgs, IHasWorkSessionState
    {
        public WorkSessionState WorkSession { get; private set; }

        public WorkSessionStateChangedEventArgs(WorkSessionState workSession)
        {
            WorkSession = workSession;
        }
    }

    // A snapshot of the stored KKMInfo.
    public class KKMState
    {
        public string TaxPayer { get; private set; }
        public string KKMCashDeskCode { get; private set; }
        public string RNM { get; private set; }
        public string SerialNumber { get; private set; }
        public string OFDType { get; private set; }
        public Mode Mode { get; private set; }
        public DateTime ModeChangedDateTime { get; private set; }
        public int AllowedOfflinePeriod { get; private set; }

        public KKMState(KKMInfo kkmInfo)
        {
            TaxPayer = kkmInfo.TaxPayer;
            KKMCashDeskCode = kkmInfo.CashDeskCode;
            RNM = kkmInfo.RNM;
            SerialNumber = kkmInfo.SerialNumber;
            OFDType = kkmInfo.OFDType;
            Mode = kkmInfo.Mode;
            ModeChangedDateTime = kkmInfo.ModeChangedDateTime;
            AllowedOfflinePeriod = kkmInfo.AllowedOfflinePeriod;
        }
    }

    // A snapshot of the stored WorkSession; a session never opened counts as closed.
    public class WorkSessionState
    {
        public bool IsOpen { get; private set; }
        public bool IsClosed { get { return !IsOpen; } }
        public DateTime? OpeningDateTime { get; private set; }

        public WorkSessionState(WorkSession workSession)
        {
            IsOpen = workSession != null && workSession.OpeningDateTime != null && workSession.ClosureDateTime == null;
            OpeningDateTime = workSession == null ? null : workSession.OpeningDateTime;
        }
    }
}
