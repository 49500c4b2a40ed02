// Stand-in for the outside library QXLib.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QXLib {
    /// <summary>
    /// Details of this machine.
    /// </summary>
    public class QXComputerInfo {
        /// <summary>
        /// The id from /etc/machine-id where it exists, else a hash of the machine's name, system
        /// and processor count.
        /// </summary>
        public string GetMachineID() {
            if (File.Exists("/etc/machine-id"))
                return File.ReadAllText("/etc/machine-id").Trim();
            string basis = Environment.MachineName + "|" + Environment.OSVersion + "|" + Environment.ProcessorCount;
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(basis))).Substring(0, 32).ToLowerInvariant();
        }
    }
}
