using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Service;

public static partial class WebApiConfiguration
{
    /// <summary>The scanning data API's host: HTTPS with the communication certificate on the listen port,
    /// which also serves the agents' requests (posts that no controller takes) in place of the service's own listener.</summary>
    public static WebApplicationBuilder CreateWebAppBuilder(WebApplicationOptions options, string certificatePath,
        string certificatePassword, int listenPort)
    {
        var builder = WebApplication.CreateBuilder(options);
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.ListenAnyIP(listenPort, listen => listen.UseHttps(certificatePath, certificatePassword)));
        builder.Services.AddControllers();
        builder.Services.AddSingleton<IStartupFilter, AgentEndpoint>();
        return builder;
    }

    private sealed class AgentEndpoint : IStartupFilter
    {
        public Action<IApplicationBuilder> Configure(Action<IApplicationBuilder> next) => app =>
        {
            next(app);
            app.Use((context, nextMiddleware) => HttpMethods.IsPost(context.Request.Method)
                ? global::PrineMex.Service.ServiceStart.HandleAgentRequest(context) : nextMiddleware(context));
        };
    }
}
