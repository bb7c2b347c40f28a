// Stand-in for the fiscal register core (resources part): the empty fiscal memory, written over
// Data\FiscalMemory.db on deinitialization and when the file is missing.
using System.Text;

namespace com.aldalin.neofiscaldriver.FRCore.Properties
{
    public static class Resources
    {
        private const string EmptyFiscalMemory = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<FiscalMemory />\r\n";

        public static byte[] FiscalMemory
        {
            get { return Encoding.UTF8.GetBytes(EmptyFiscalMemory); }
        }
    }
}
