// Stand-in for the fiscal register core (certificates part): installs the server certificates and
// stands in for the crypto provider's check of the server certificate.
using System.IO;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Helpers
{
    public static class X509StoreHelper
    {
        // Adds each *.cer and *.crt file of the folder to the current user's trusted root store.
        public static void InstallCertificates(DirectoryInfo directory)
        {
            // Listing rather than DirectoryInfo.Exists: under Mono with MONO_IOMAP=all, Exists is
            // false for the program's backslash path while the listing finds the folder.
            FileInfo[] files;
            try
            {
                files = directory.GetFiles("*.cer").Concat(directory.GetFiles("*.crt")).ToArray();
            }
            catch (DirectoryNotFoundException)
            {
                return;
            }
            var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            try
            {
                foreach (var file in files)
                    store.Add(new X509Certificate2(file.FullName));
            }
            finally
            {
                store.Close();
            }
        }
    }

    public static class CryptoCoreHelper
    {
        // Accepts the server certificate when it is there and its chain builds to a trusted root.
        public static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return (sslPolicyErrors & (SslPolicyErrors.RemoteCertificateChainErrors | SslPolicyErrors.RemoteCertificateNotAvailable)) == 0;
        }
    }
}
