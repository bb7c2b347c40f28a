// Stand-in for the fiscal register core (device context part): what the remote settings applyers
// reach: the live fiscalization configuration and the fiscal memory's managers.
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Managers;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Devices.Shtrih.Contexts
{
    public class DeviceContext
    {
        public FiscalizationConfiguration FiscalizationConfiguration { get; private set; }
        public FiscalMemoryContext FiscalMemory { get; private set; }

        public DeviceContext(FiscalizationConfiguration fiscalizationConfiguration, FiscalMemoryContext fiscalMemory)
        {
            FiscalizationConfiguration = fiscalizationConfiguration;
            FiscalMemory = fiscalMemory;
        }
    }

    public class FiscalMemoryContext
    {
        public FiscalizationManager FiscalizationManager { get; private set; }

        public FiscalMemoryContext(FiscalizationManager fiscalizationManager)
        {
            FiscalizationManager = fiscalizationManager;
        }
    }
}
