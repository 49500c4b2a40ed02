/*
 * Handles the example page. A form post logs the code as a create entry and redirects. A GET
 * handler named Check logs the code as a check entry and answers with JSON. Both handlers reject
 * an empty code before writing anything.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;

namespace QXWebLib.Example.Pages {
    /// <summary>
    /// Logs a posted code to the Userlogbook table and shows the runtime settings.
    /// </summary>
    public class IndexModel : BasePageModelEx {
        public QXRuntimeAppData RuntimeData { get; }

        /// <summary>
        /// The first base argument, "EXAMPLE", becomes the data ID that log rows written from this
        /// page carry.
        /// </summary>
        public IndexModel(IConfiguration configuration, IAuthorizationService authorizationService, QXRuntimeAppData runtimeData)
            : base("EXAMPLE", configuration, authorizationService) {
            RuntimeData = runtimeData;
        }

        public void OnGet() {
        }

        public async Task<IActionResult> OnPostAsync(string code) {
            if (string.IsNullOrEmpty(code)) {
                SetErrorMessage("code is required");
                return Page();
            }
            await AddCreateLog(code);
            SetStatusMessage("Logged code " + code);
            ProcessFlag(true);
            // Redirecting after the write means a browser refresh does not post the same code
            // again.
            return RedirectToPage();
        }

        public async Task<JsonResult> OnGetCheckAsync(string code) {
            if (string.IsNullOrEmpty(code))
                return GetFailResult("code is required");
            await AddLog(code, 0, "check");
            return GetOKResult();
        }
    }
}
