/*
 * Holds shared static support for the plug-in: the current company, the settings folder,
 * per-company JSON files for sender, pickup and return addresses, the credential check and the
 * choice of API host. File names combine SaveUrl, Company.ToString() and a fixed suffix, so
 * Company must be set before any address is read or written.
 */
using JSON.GTA.Utilities;
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.DHL
{
    public  static  class Helper
    {
        /// <summary>
        /// Shared static state: the last DRARENIXLogistics constructed sets it, and every address file
        /// name and credential read depends on it.
        /// </summary>
        public static LogisticsCompany Company { get; set; }

        /// <summary>
        /// A folder under the executable path; the address files sit directly inside it.
        /// </summary>
        public static string SaveUrl = Path.Combine(AppUtility.ExecPath, "Logistics", "Setting");

        public static string[] GetCusPas()
        {

            return LogisticsClientHelper.Read(Company);
        }

        public static bool ValidationLogin()
        {
            var cono = GetCusPas();
            // Stored credentials count only when exactly six values exist and the first is not
            // blank. Otherwise the login window is shown and its result is returned.
            if (cono !=null&& cono.Length == 6 && !string.IsNullOrWhiteSpace(cono[0]))
            {
                return true;
            }

            return LoginWindow.ShowWindow();
        }

        public static string Base64(string json)
        {
           // Encodes the UTF-8 bytes as Base64, e.g. "ab" gives "YWI=".
           return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public static SendAddressInfo ReadAddess(string Identity)
        {
            switch (Identity)
            {
                case "sender":
                    return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" +Company.ToString()+ "ShipperAddess.json", SerializeType.Json);
                case "pickup":
                    return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" + Company.ToString()+ "PickupAddress.json", SerializeType.Json);
                case "return":
                    return SerializeHelper.Deserialize<SendAddressInfo>(SaveUrl + "\\" +Company.ToString()+ "ReturnAddress.json", SerializeType.Json);
            }
            // An unknown identity gives null.
            return null;
        }

        public static bool WriteAddess(SendAddressInfo info, string Type)
        {
            try {
                switch (Type)
                {
                    case "sender":
                        SerializeHelper.Serialize(info, SaveUrl + "\\" + Company.ToString()+ "ShipperAddess.json", SerializeType.Json);
                        break;
                    case "pickup":
                        SerializeHelper.Serialize(info, SaveUrl + "\\" + Company.ToString()+ "PickupAddress.json", SerializeType.Json);
                        break;
                    case "return":
                        SerializeHelper.Serialize(info, SaveUrl + "\\" + Company.ToString()+ "ReturnAddress.json", SerializeType.Json);
                        break;
                }
                // An unknown Type writes nothing but still returns true, so AddressInfo closes as
                // if it had saved.
                return true;
            }
            catch (Exception ex)
            {
                // Serialization errors reach AddressInfo as a new Exception with the same message,
                // which it then displays.
                throw new Exception(ex.Message);
            }
        }

        public static string GetSubUri()
        {
            // appSettings "DHL:Host" (ending in "/") points the plug-in at another host.
            var host = System.Configuration.ConfigurationManager.AppSettings["DHL:Host"];
            // A missing or empty setting falls through to the sandbox check and then to the
            // production host.
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }

            if (LogisticsHelper.IsSandBox())
            {
                return "https://sandbox.dhlecommerce.asia/";
            }

            return "https://api.dhlecommerce.dhl.com/";
        }
    }
}
