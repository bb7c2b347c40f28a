// Stand-in for the fiscal register core (configuration part): plain property bags, filled by the
// program from its saved settings.
using System;
using System.Collections.Generic;
using com.aldalin.neofiscaldriver.DeviceDrivers.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers.RemoteSettings;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Configuration
{
    public class SettingsConfiguration
    {
        // Every applyer is called on each settings synchronization.
        public List<IRemoteSettingApplyer> Applyers { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Configurations
{
    public class BehaviourConfiguration
    {
        public BehaviourScheme Scheme { get; set; }
        public string Settings { get; set; }
    }

    public class RoundingConfiguration
    {
        public RoundingTarget[] RoundingTargets { get; set; }
        public RoundingMethod RoundingMethod { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Helpers.DataExtractors.Configuration
{
    public class QRCodeConfiguration
    {
        public QRCodeECCLevel ECCLevel { get; set; }
        public QRCodeScale Scale { get; set; }
        public float GraphicAreaFillFactor { get; set; }
    }

    public class QRCodeMarkConfiguration : QRCodeConfiguration
    {
        public bool Enabled { get; set; }
        public string RecepientCode { get; set; }
        public string Template { get; set; }
        public string MessageVersion { get; set; }
        public QRCodeMarkDataPart[] DataParts { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration
{
    public class FiscalizationConfiguration
    {
        public int[] PaymentTypeNumbers { get; set; }
        public TicketRequestCreatorType TicketRequestCreatorType { get; set; }
        public bool TruncateLongItemName { get; set; }
        public int AllowedRegisterOperationTimeout { get; set; }
        public int AllowedXReportTimeout { get; set; }
        public int AllowedCloseWorkSessionTimeout { get; set; }
        public Uri ProxyCustomHttpAddress { get; set; }
        public ProxyType ProxyType { get; set; }
        public DocumentNumberSource DocumentNumberSource { get; set; }
        public ContinuousDocumentNumberPart[] ContinuousDocumentNumberParts { get; set; }
        // The fiscalization service (FSC) address; null means no synchronization with it.
        public Uri FSCServiceUrl { get; set; }
        // Seconds between settings synchronizations, read before each wait; 0 means no repetition.
        public int SettingsSynchronizationTimeout { get; set; }
        public SerialNumberType SerialNumberType { get; set; }
        public string DefaultMeasureUnitCode { get; set; }
        public bool ShouldParseTextBlock { get; set; }
        public bool PrintExciseStamp { get; set; }
        public bool PrintCustomerInfo { get; set; }
        public int BillContentMinWidth { get; set; }
        public int BillContentMaxWidth { get; set; }
        public ContextCashierConfiguration ContextCashierConfiguration { get; set; }
    }

    public class ContextCashierConfiguration
    {
        public string PermittedContextCashiers { get; set; }
        public string DefaultContextCashier { get; set; }
    }
}
