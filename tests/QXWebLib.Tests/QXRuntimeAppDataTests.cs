/*
 * Checks that QXRuntimeAppData reads config/systemconfig.json under the current folder, and that a
 * value in the file named for the host environment wins over the default file. It also checks that
 * the class holds named items. The test moves to a fresh temporary folder and always restores and
 * deletes it afterwards.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.FileProviders;
using System;
using System.IO;
using Xunit;

namespace QXWebLib.Tests {
    public class QXRuntimeAppDataTests {
        /// <summary>
        /// Only EnvironmentName is set by these tests.
        /// </summary>
        private class HostEnv : IHostingEnvironment {
            public string EnvironmentName { get; set; }
            public string ApplicationName { get; set; }
            public string WebRootPath { get; set; }
            public IFileProvider WebRootFileProvider { get; set; }
            public string ContentRootPath { get; set; }
            public IFileProvider ContentRootFileProvider { get; set; }
        }

        [Fact]
        public void ReadsEnvironmentFileElseDefaultAndHoldsItems() {
            string before = Directory.GetCurrentDirectory();
            string dir = Directory.CreateTempSubdirectory().FullName;
            string config = Directory.CreateDirectory(Path.Combine(dir, "config")).FullName;
            try {
                Directory.SetCurrentDirectory(dir);
                // With no files present yet, a missing key reads as null instead of failing.
                Assert.Null(new QXRuntimeAppData(new HostEnv { EnvironmentName = "Staging" }).Configuration["site"]);
                File.WriteAllText(Path.Combine(config, "systemconfig.json"), "{\"site\":\"default\"}");
                File.WriteAllText(Path.Combine(config, "systemconfig.Staging.json"), "{\"site\":\"staging\"}");
                Assert.Equal("staging", new QXRuntimeAppData(new HostEnv { EnvironmentName = "Staging" }).Configuration["site"]);

                var data = new QXRuntimeAppData(new HostEnv { EnvironmentName = "Production" });
                Assert.Equal("default", data.Configuration["site"]);
                // Besides file settings, Get also returns built-in info entries such as the
                // machine name.
                Assert.Equal(Environment.MachineName, data.Get("info:machinename"));
                data.Set("k", "1");
                // Setting a key a second time replaces its value, and Clear then removes the key
                // so that Get returns null.
                data.Set("k", "2");
                Assert.Equal("2", data.Get("k"));
                data.Clear("k");
                Assert.Null(data.Get("k"));
            } finally {
                // The current folder belongs to the whole process, so it is restored before the
                // temporary folder is deleted.
                Directory.SetCurrentDirectory(before);
                Directory.Delete(dir, true);
            }
        }
    }
}
