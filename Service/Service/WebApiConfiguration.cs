using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Service;

public static partial class WebApiConfiguration
{
    /// <summary>The scanning data API's host: HTTPS with the communication certificate on the listen port.</summary>
    public static WebApplicationBuilder CreateWebAppBuilder(WebApplicationOptions options, string certificatePath,
        string certificatePassword, int listenPort)
    {
        var builder = WebApplication.CreateBuilder(options);
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.ListenAnyIP(listenPort, listen => listen.UseHttps(certificatePath, certificatePassword)));
        builder.Services.AddControllers();
        return builder;
    }
}
