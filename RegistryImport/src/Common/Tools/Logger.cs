using System.IO;

using log4net;
using log4net.Util;
using log4net.Appender;
using log4net.Config;

namespace Common.Tools
{
    public class Logger
    {
        /// <summary>
        /// Konfiguracja logowania.
        /// </summary>
        /// <param name="logFilePath"><b>Nazwa pliku logu</b>. Nie będzie nadpisane w przypadku jeżeli zostanie ustawione w pliku konfiguracyjnym.</param>
        /// <param name="configFilePath"><b>Nazwa pliku konfiguracyjnego log4net</b>.</param>
        public static void Config(string logFilePath, string configFilePath)
        {
            // Set before Configure so the log4net configuration can read the LogName property
            // while its appenders are being created.
            log4net.GlobalContext.Properties["LogName"] = logFilePath; 
            log4net.Config.XmlConfigurator.Configure(new FileInfo(configFilePath));
        }
    }
}
