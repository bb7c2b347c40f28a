// Stand-in for the fiscal register core (service contract part): the register served over WCF in
// the service mode; the one operation returns the register's state from the fiscal memory.
using System.Runtime.Serialization;
using System.ServiceModel;

namespace com.aldalin.neofiscaldriver.FRServiceContracts
{
    [DataContract(Namespace = "com.aldalin.neofiscaldriver.FRServiceContracts")]
    public class KKMStateData
    {
        // Null while the KKM is not initialized.
        [DataMember]
        public string RNM { get; set; }

        [DataMember]
        public string SerialNumber { get; set; }

        // Normal, Autonomous or Lock.
        [DataMember]
        public string Mode { get; set; }

        [DataMember]
        public bool IsWorkSessionOpen { get; set; }
    }
}

namespace com.aldalin.neofiscaldriver.FRServiceContracts.Classes
{
    [ServiceContract(Namespace = "com.aldalin.neofiscaldriver.FRServiceContracts.Classes")]
    public interface IFRService
    {
        [OperationContract]
        KKMStateData GetKKMState();
    }
}
