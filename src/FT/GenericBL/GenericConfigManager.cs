/*
 * Reads the ODINFEED_CONN_STRING app setting, which is null when the key is absent.
 */
using System.Configuration;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        public static string ODINFEED_CONN_STRING
        {
            get { return ConfigurationManager.AppSettings["ODINFEED_CONN_STRING"]; }
        }
    }
}
