using System.Management.Automation;
using Microsoft.AspNetCore.Http;

namespace PrineMex.Api;

/// <summary>Refuses (400) a request whose "api-version" header asks for a version outside the supported range.</summary>
public class ApiVersionCheckMiddleware
{
    private readonly RequestDelegate _next;
    private readonly SemanticVersion _minimum;
    private readonly SemanticVersion _maximum;

    public ApiVersionCheckMiddleware(RequestDelegate next, SemanticVersion minimum, SemanticVersion maximum)
    {
        _next = next;
        _minimum = minimum;
        _maximum = maximum;
    }

    public async Task InvokeAsync(HttpContext context)
    {
        var header = context.Request.Headers["api-version"].ToString();
        if (header.Length > 0 &&
            (!SemanticVersion.TryParse(header, out var version) || version < _minimum || version > _maximum))
        {
            context.Response.StatusCode = StatusCodes.Status400BadRequest;
            await context.Response.WriteAsync($"Unsupported API version {header}; supported: {_minimum} to {_maximum}");
            return;
        }

        await _next(context);
    }
}
