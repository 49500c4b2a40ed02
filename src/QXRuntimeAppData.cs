/*
 * Loads application-wide settings and keeps a sorted string dictionary of runtime values. The
 * constructor picks a root folder and loads a systemconfig JSON from its config subfolder. It then
 * records the file version, machine name and machine ID under info: keys. Each of these two steps
 * catches and logs its own exception through QXLog, so a failed load leaves Configuration null
 * while the info values can still be set. Set, Get and Clear act on Items without locking.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using QXLib;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace QXWebLib {
    public class QXRuntimeAppData {
        public IConfiguration Configuration { get; set; }
        public SortedList<string, string> Items = new SortedList<string, string>();

        public QXRuntimeAppData(IHostingEnvironment env) {
            try {
                string rootPath = "";
                string isUseService   = QXConfig.GetConfigValue("runasservice");
                // The comparison ignores case: "yes" uses the executable's folder, because a
                // service's working directory may differ from it, and any other value uses the
                // current directory.
                if (string.Compare("yes", isUseService, true) == 0) {
                    rootPath = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                } else {
                    rootPath = Directory.GetCurrentDirectory();
                }
                string jsonFile = rootPath + "/config/systemconfig." + env.EnvironmentName + ".json";
                // With the environment Production, config/systemconfig.Production.json is used
                // when it exists, otherwise systemconfig.json. The name is made relative here
                // because SetBasePath supplies the folder.
                if (File.Exists(jsonFile)) {
                    jsonFile = "systemconfig." + env.EnvironmentName + ".json";
                } else {
                    jsonFile = "systemconfig.json";
                }
                IConfigurationBuilder builder = new ConfigurationBuilder()
                    .SetBasePath(rootPath + "/config")
                    .AddJsonFile(jsonFile, optional: true, reloadOnChange: true);
                Configuration = builder.Build();
            } catch (Exception ex) {
                QXLog.AddErrLog("QXRuntimeAppData()-->" + ex.Message);
            }

            try {
                FileVersionInfo v = Process.GetCurrentProcess().MainModule.FileVersionInfo;
                if (v != null) {
                    Set("info:fileversion", string.Format("{0}.{1}.{2}", v.FileMajorPart, v.FileMinorPart, v.FileBuildPart));
                }

                QXComputerInfo qxComputer = new QXComputerInfo();
                var machineID = qxComputer.GetMachineID();
                Set("info:machinename", Environment.MachineName);
                Set("info:machineid", machineID);
            } catch (Exception ex) {
                QXLog.AddErrLog("QXRuntimeAppData()-->" + ex.Message);
            }

        }
        /// <summary>
        /// add new variable
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Set(string key, string value) {
            // Null or empty keys are ignored.
            if (string.IsNullOrEmpty(key))
                return;

            string v = "";
            // Adds a new key or overwrites the value of an existing one.
            bool found = Items.TryGetValue(key, out v);
            if (!found) {
                Items.Add(key, value);
            }else {
                Items[key] = value;
            }
        }

        /// <summary>
        /// get value from variable key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string Get (string key) {
            string value;
            // Returns null when the key is absent.
            Items.TryGetValue(key, out value);
            return value;
        }
        /// <summary>
        /// clear variable name
        /// </summary>
        /// <param name="key"></param>
        public void Clear(string key) {
            string value;
            // A missing key is left alone without error.
            if (Items.TryGetValue(key, out value)) {
                Items.Remove(key);
            }
        }

    }
}
