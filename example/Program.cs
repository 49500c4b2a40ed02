/*
 * Starts the example site on SQLite. It registers Razor Pages and one shared QXRuntimeAppData, and
 * points the user logbook at the two configured connection strings. When the log database file is
 * missing, it creates that database from Userlogbook.sql. It then marks every request with one
 * fixed user before the pages run.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using QXLib;
using QXWebLib;
using System;
using System.IO;
using System.Security.Claims;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddRazorPages();
builder.Services.AddSingleton<QXRuntimeAppData>();
var app = builder.Build();

string logDB = app.Configuration.GetConnectionString("DBConnection");
QXVar.DefaultDBServer = QXDBServer.SQLite;
UserLogbook.PrepareLogBook(logDB, app.Configuration.GetConnectionString("DefaultConnection"));
// The script runs only when the SQLite file does not yet exist, so later starts reuse the existing
// table.
if (!File.Exists(new SqliteConnectionStringBuilder(logDB).DataSource)) {
    using (var connection = new SqliteConnection(logDB)) {
        connection.Open();
        var cmd = connection.CreateCommand();
        cmd.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Userlogbook.sql"));
        cmd.ExecuteNonQuery();
    }
}

// The site's own sign-in part: every request comes from one signed-in user.
app.Use((context, next) => {
    context.User = new ClaimsPrincipal(new ClaimsIdentity(new[] {
        new Claim(ClaimTypes.Name, "example"), new Claim(ClaimTypes.NameIdentifier, "example-1") }, "Example"));
    return next();
});
// Pages are mapped after the middleware above, so every page handler sees that fixed user.
app.MapRazorPages();
app.Run();
