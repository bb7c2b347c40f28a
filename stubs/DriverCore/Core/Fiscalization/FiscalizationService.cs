// Stand-in for the fiscal register core (fiscalization service client part): talks to the FSC over
// plain HTTP. Protocol, relative to the configured base address (bodies UTF-8 "Key=Value" lines):
//   GET  ping                 -> 200 OK
//   GET  registration?token=T -> registration data of the token
//   POST confirmation?token=T -> 200 OK
//   GET  settings?hash=H      -> central settings (H: hex SHA-256 of the applyers' HashSource lines)
// A non-2xx answer carries a Russian message (FiscalizationException with that message); no
// answer at all is an OnlineFiscalizationException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using com.aldalin.neofiscaldriver.FRCore.Classes.Enums;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Configuration;
using com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Exceptions;

namespace com.aldalin.neofiscaldriver.FRCore.Classes.Fiscalization.Exceptions
{
    // The FSC refused the request; the message is the FSC's.
    public class FiscalizationException : Exception
    {
        public FiscalizationException(string message) : base(message) { }
        public FiscalizationException(string message, Exception innerException) : base(message, innerException) { }
    }

    // The FSC did not answer.
    public class OnlineFiscalizationException : FiscalizationException
    {
        public OnlineFiscalizationException(string message, Exception innerException) : base(message, innerException) { }
    }
}

namespace com.aldalin.neofiscaldriver.FRCore.FiscalizationService
{
    // Центральные настройки
    public class SettingsStateView
    {
        public string FSCServiceUrl { get; set; }
        public int SettingsSynchronizationTimeout { get; set; }
        public string OFDUrl { get; set; }
        // Hours.
        public int AllowedOfflinePeriod { get; set; }
    }

    // Регистрационные данные ККМ
    public class KKMInitializationView
    {
        public string RNM { get; set; }
        public string SerialNumber { get; set; }
        public string TaxPayer { get; set; }
        public string BIN { get; set; }
        public string Taxation { get; set; }
        public string Department { get; set; }
        public string CashDeskCode { get; set; }
        public string Address { get; set; }
        public string ShortAddress { get; set; }
        public string OFDType { get; set; }
    }

    internal class FiscalizationServiceClient
    {
        private const int TimeoutMilliseconds = 15000;

        private readonly FiscalizationConfiguration configuration;
        private readonly string baseAddress;

        public FiscalizationServiceClient(FiscalizationConfiguration configuration, Uri serviceUrl)
        {
            if (serviceUrl == null)
                throw new FiscalizationException("Не задан адрес сервиса фискализации");
            this.configuration = configuration;
            baseAddress = serviceUrl.AbsoluteUri.EndsWith("/") ? serviceUrl.AbsoluteUri : serviceUrl.AbsoluteUri + "/";
        }

        public void Ping()
        {
            Send("GET", "ping");
        }

        public KKMInitializationView GetRegistration(string token)
        {
            var data = ParseLines(Send("GET", "registration?token=" + Uri.EscapeDataString(token ?? "")));
            return new KKMInitializationView
            {
                RNM = Value(data, "RNM"),
                SerialNumber = Value(data, "SerialNumber"),
                TaxPayer = Value(data, "TaxPayer"),
                BIN = Value(data, "BIN"),
                Taxation = Value(data, "Taxation"),
                Department = Value(data, "Department"),
                CashDeskCode = Value(data, "CashDeskCode"),
                Address = Value(data, "Address"),
                ShortAddress = Value(data, "ShortAddress"),
                OFDType = Value(data, "OFDType")
            };
        }

        public void Confirm(string token)
        {
            Send("POST", "confirmation?token=" + Uri.EscapeDataString(token ?? ""));
        }

        public SettingsStateView GetSettings(string hash)
        {
            var data = ParseLines(Send("GET", "settings?hash=" + Uri.EscapeDataString(hash)));
            return new SettingsStateView
            {
                FSCServiceUrl = Value(data, "FSCServiceUrl"),
                SettingsSynchronizationTimeout = IntValue(data, "SettingsSynchronizationTimeout"),
                OFDUrl = Value(data, "OFDUrl"),
                AllowedOfflinePeriod = IntValue(data, "AllowedOfflinePeriod")
            };
        }

        private string Send(string method, string relativeAddress)
        {
            var request = (HttpWebRequest)WebRequest.Create(baseAddress + relativeAddress);
            request.Method = method;
            request.Timeout = TimeoutMilliseconds;
            if (configuration != null && configuration.ProxyType == ProxyType.NONE)
                request.Proxy = null;
            else if (configuration != null && configuration.ProxyType == ProxyType.CUSTOM && configuration.ProxyCustomHttpAddress != null)
                request.Proxy = new WebProxy(configuration.ProxyCustomHttpAddress);
            if (method == "POST")
                request.ContentLength = 0;
            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                    return ReadBody(response);
            }
            catch (WebException x)
            {
                var response = x.Response as HttpWebResponse;
                if (response == null)
                    throw new OnlineFiscalizationException(string.Format("Сервис фискализации {0} недоступен: {1}", baseAddress, x.Message), x);
                using (response)
                    throw new FiscalizationException(ReadBody(response), x);
            }
        }

        private static string ReadBody(HttpWebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        // "Key=Value" lines; the value is everything after the first '='.
        private static Dictionary<string, string> ParseLines(string body)
        {
            var data = new Dictionary<string, string>();
            foreach (var line in body.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = line.IndexOf('=');
                if (separator > 0)
                    data[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
            return data;
        }

        private static string Value(Dictionary<string, string> data, string key)
        {
            string value;
            return data.TryGetValue(key, out value) ? value : null;
        }

        // A missing or empty number is 0.
        private static int IntValue(Dictionary<string, string> data, string key)
        {
            var value = Value(data, key);
            return string.IsNullOrEmpty(value) ? 0 : int.Parse(value);
        }
    }
}
