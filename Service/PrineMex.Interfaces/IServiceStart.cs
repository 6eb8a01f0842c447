using Microsoft.AspNetCore.Builder;

namespace PrineMex.Interfaces;

public interface IServiceStart
{
    Task<WebApplication?> StartSweeper(string[] serviceArgs, CancellationToken token = default);

    Task StopSweeper(CancellationToken token = default);
}

public interface IPrineMex
{
    Task Start();

    void Stop();
}
