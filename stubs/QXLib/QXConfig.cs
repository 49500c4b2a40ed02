// Stand-in for the outside library QXLib.
using Microsoft.Extensions.Configuration;
using System.IO;

namespace QXLib {
    /// <summary>
    /// Reads one setting from appsettings.json in the current folder, with environment variables
    /// over it. The file is read again at each call.
    /// </summary>
    public static class QXConfig {
        public static string GetConfigValue(string key) {
            return new ConfigurationBuilder()
                .SetBasePath(Directory.GetCurrentDirectory())
                .AddJsonFile("appsettings.json", optional: true)
                .AddEnvironmentVariables()
                .Build()[key];
        }
    }
}
