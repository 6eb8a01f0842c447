// Stand-in for the NuGet package Microsoft.AspNetCore.ConcurrencyLimiter (no longer served for
// .NET 10): lets a fixed number of requests run at once, queues a fixed number more, and answers
// 503 to the rest.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Microsoft.AspNetCore.ConcurrencyLimiter;

public static class ConcurrencyLimiterExtensions
{
    public static IApplicationBuilder UseConcurrencyLimiter(this IApplicationBuilder app, int maxConcurrentRequests = 100,
        int requestQueueLimit = 1000)
    {
        var running = new SemaphoreSlim(maxConcurrentRequests);
        var waiting = 0;
        return app.Use(async (context, next) =>
        {
            if (Interlocked.Increment(ref waiting) > maxConcurrentRequests + requestQueueLimit)
            {
                Interlocked.Decrement(ref waiting);
                context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
                return;
            }

            var entered = false;
            try
            {
                // A request aborted while it waits leaves the queue too.
                await running.WaitAsync(context.RequestAborted);
                entered = true;
                await next(context);
            }
            finally
            {
                if (entered)
                {
                    running.Release();
                }

                Interlocked.Decrement(ref waiting);
            }
        });
    }
}
