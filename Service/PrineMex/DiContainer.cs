using Microsoft.Extensions.DependencyInjection;

namespace PrineMex;

/// <summary>The service's container (Microsoft.Extensions.DependencyInjection), built on first use.</summary>
public static class DiContainer
{
    private static readonly Lazy<ServiceProvider> Provider = new(() =>
    {
        var services = new ServiceCollection();
        ServiceRegistrations.Register(services);
        return services.BuildServiceProvider();
    });

    public static IServiceProvider ServiceProvider => Provider.Value;

    public static T GetInstance<T>() => Provider.Value.GetRequiredService<T>();
}
