/*
 * Tests the page base classes without a web host. Config supplies the two connection strings from
 * memory, and WithUser attaches a signed-in user; the logbook tests reuse both helpers. The checks
 * cover status text, JSON reply shapes, how the database type and connection string are chosen,
 * and the record bookkeeping fields.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Claims;
using System.Text.Json;
using Xunit;

// Tests change environment variables and the current folder, which the library reads.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QXWebLib.Tests {
    public class PageModelTests {
        /// <summary>
        /// The two connection strings get different values so a test can tell which one a class
        /// picks: BasePageModel reads "default" and BasePageModelEx reads "db".
        /// </summary>
        internal static IConfiguration Config() {
            return new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string> {
                ["ConnectionStrings:DefaultConnection"] = "default",
                ["ConnectionStrings:DBConnection"] = "db"
            }).Build();
        }

        /// <summary>
        /// Gives the page a signed-in user, as a site's sign-in part does.
        /// </summary>
        internal static T WithUser<T>(T page) where T : PageModel {
            // The name claim becomes LastEditor and the log UserName, and the name-identifier
            // claim becomes the log UserId, as the asserts on "ann" and "u1" show.
            var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Name, "ann"), new Claim(ClaimTypes.NameIdentifier, "u1") }, "test");
            page.PageContext = new PageContext { HttpContext = new DefaultHttpContext { User = new ClaimsPrincipal(identity) } };
            return page;
        }

        [Fact]
        public void StatusTextAndJsonReplies() {
            var page = new BasePageModel("P1", Config());
            page.SetErrorMessage("x");
            // SetErrorMessage puts "Error " before the given text.
            Assert.Equal("Error x", page.StatusMessage);
            // Serializing Value checks the exact JSON a client receives: a fail reply carries the
            // text under info, and an OK reply carries only its status.
            Assert.Equal("{\"status\":\"Fail\",\"info\":\"x\"}", JsonSerializer.Serialize(page.GetFailResult("x").Value));
            Assert.Equal("{\"status\":\"Ok\"}", JsonSerializer.Serialize(page.GetOKResult().Value));
        }

        [Fact]
        public void DatabaseSettings() {
            try {
                // The type is read from the ASPNetDBType variable when a page is built, so the
                // variable must be set before the constructor runs.
                Environment.SetEnvironmentVariable("ASPNetDBType", "sqlserver");
                Assert.Equal(ASPNetDBType.SQLServer, new BasePageModel("P1", Config()).ASPNetAppDBType);
                Environment.SetEnvironmentVariable("ASPNetDBType", null);
                var page = new BasePageModel("P1", Config());
                var pageEx = new BasePageModelEx("P1", Config(), null);
                // With the variable unset, the type falls back to SQLite.
                Assert.Equal(ASPNetDBType.SQLite, page.ASPNetAppDBType);
                Assert.Equal("default", page.DBConnectionString);
                Assert.Equal("db", pageEx.DBConnectionString);
                Assert.Equal("P1", pageEx.UserAuthorization.DataID);
            } finally {
                // Clearing the variable in finally keeps a failed assert from leaving it set for
                // later tests.
                Environment.SetEnvironmentVariable("ASPNetDBType", null);
            }
        }

        [Fact]
        public void RecordBookkeeping() {
            var page = WithUser(new BasePageModelEx("P1", Config(), null));
            page.SetBasicInfo();
            Assert.Equal("ann", page.LastEditor);
            // ParseExact throws unless LastEditDate is in day-month-year 24-hour form, so this
            // line acts as the assert.
            DateTime.ParseExact(page.LastEditDate, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            page.Cancel();
            page.Protect();
            Assert.True(page.IsCancel && page.IsProtect);
            // Clear resets both flags and empties LastEditor.
            page.Clear();
            Assert.False(page.IsCancel || page.IsProtect);
            Assert.Equal("", page.LastEditor);
        }
    }
}
