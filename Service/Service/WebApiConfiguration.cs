/*
 * Builds the ASP.NET Core web application from a configured builder and sets up its request
 * pipeline. The pipeline has a concurrency limiter, an API version check middleware, controller
 * endpoints and routing.
 */
using PrineMex.Api;
using PrineMex.BL;
using PrineMex.BL.LsAgent;
using PrineMex.BL.LsPush;
using PrineMex.IBL.OT;
using PrineMex.LECServiceAgent.Interfaces.IBL;
using PrineMex.Utilities;
using PrineMex.Utilities.License.LicenseFactories;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.ConcurrencyLimiter;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Versioning;
using System.IO.Abstractions;
using System.Management.Automation;
using Microsoft.AspNetCore.Server.Kestrel.Https;

namespace Service
{
    /// <summary>
    ///     Contains functions related to the configuration of the web api services.
    /// </summary>
    public static partial class WebApiConfiguration
    {
        /// <summary>
        ///     Build the web application.
        /// </summary>
        /// <param name="webAppBuilder">The app builder.</param>
        /// <returns>WebApplication.</returns>
        public static WebApplication BuildWebApplication(WebApplicationBuilder webAppBuilder)
        {
            WebApplication webApp = webAppBuilder.Build();
            // Middleware runs in registration order, so every request passes the concurrency
            // limiter before the version check.
            webApp.UseConcurrencyLimiter();
            // Both version arguments are 1.0.0; how they are used is decided by
            // ApiVersionCheckMiddleware.
            webApp.UseMiddleware<ApiVersionCheckMiddleware>(new SemanticVersion(1, 0, 0), new SemanticVersion(1, 0, 0));
            webApp.MapControllers();
            // Because UseRouting is called here, endpoint matching happens after the limiter and
            // version check, so those middleware run before an endpoint is selected.
            webApp.UseRouting();

            return webApp;
        }
    }
}
