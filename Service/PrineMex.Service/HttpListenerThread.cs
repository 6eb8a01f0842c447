using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using PrineMex.BL.Echo;
using PrineMex.DL;
using PrineMex.Domain.Echo;
using PrineMex.IBL;
using PrineMex.Logging;
using LogLevel = PrineMex.Logging.LogLevel;

namespace PrineMex.Service;

/// <summary>
/// The service's HTTP listener (stopped by <see cref="StopHttpListenerThread"/>): the agents post
/// their requests (multipart form: Action, keys, scan file) to it on the listen port, over HTTP
/// when EnableServicePortOnHttp is set, else HTTPS with the service's certificate.
/// </summary>
internal sealed partial class ServiceStart
{
    private void StartHttpListenerThread()
    {
        try
        {
            var certificates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certificates");
            var listener = StartHttpListener(ScanConfig.ListenPort, ScanConfig.EnableServicePortOnHttp, certificates).Result;
            _cancellationTokenSource.Token.Register(() => listener.StopAsync().Wait());
            Logger.LogSection(LogSection.App, LogLevel.Debug,
                $"Listening on port {ScanConfig.ListenPort} ({(ScanConfig.EnableServicePortOnHttp ? "HTTP" : "HTTPS")})");
        }
        catch (Exception ex)
        {
            Logger.Error($"Error starting the HTTP listener on port {ScanConfig.ListenPort}", ex);
        }
    }

    public static async Task<WebApplication> StartHttpListener(int port, bool http, string certificateDirectory)
    {
        const string certificateName = "ralvorix-server-communication";
        var password = http ? null : await EnsureCommunicationCertificate(certificateDirectory, certificateName);
        // An empty host: no configuration files to watch, no logging of its own (the service logs).
        var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
        builder.Services.AddRoutingCore();
        builder.WebHost.UseKestrelCore().ConfigureKestrel(kestrel => kestrel.ListenAnyIP(port, listen =>
        {
            if (!http)
            {
                listen.UseHttps(Path.Combine(certificateDirectory, certificateName + ".pfx"), password);
            }
        }));
        var app = builder.Build();
        app.MapPost("/{**path}", HandleAgentRequest);
        await app.StartAsync();
        return app;
    }

    internal static async Task HandleAgentRequest(HttpContext context)
    {
        try
        {
            await AnswerAgentRequest(context);
        }
        catch (Exception ex)
        {
            Logger.LogSection(LogSection.LSAgent, LogLevel.Error, ex, "Error answering an agent's request");
            context.Response.StatusCode = StatusCodes.Status500InternalServerError;
        }
    }

    private static async Task AnswerAgentRequest(HttpContext context)
    {
        var echoManager = DiContainer.GetInstance<IEchoManager>();
        using var body = new MemoryStream();
        await context.Request.Body.CopyToAsync(body);
        body.Position = 0;
        var vars = echoManager.FillVariables(body, context.Connection.RemoteIpAddress?.ToString());
        switch (vars.Action)
        {
            case RequestAction.GetConfig:
                await context.Response.WriteAsync(JsonConvert.SerializeObject(echoManager.GetEchoConfig(vars.AssetKey, vars.OperatingSystem)));
                break;
            case RequestAction.ScanData:
                var scan = echoManager.SaveEchoFile(vars.ScanFile, vars.AssetKey, LsAgentScanSource.Direct);
                context.Response.StatusCode = scan == null ? StatusCodes.Status400BadRequest : StatusCodes.Status200OK;
                break;
            case RequestAction.GetInstaller:
                await context.Response.Body.WriteAsync(echoManager.GetInstallerFile(vars.OperatingSystem) ?? Array.Empty<byte>());
                break;
            case RequestAction.GetStatus:
                using (var dbContext = new DatabaseContext())
                {
                    await context.Response.WriteAsync(echoManager.GetEchoAssetStatus(vars.AssetKey, dbContext).ToString());
                }

                break;
            default:
                context.Response.StatusCode = StatusCodes.Status400BadRequest;
                break;
        }
    }
}
