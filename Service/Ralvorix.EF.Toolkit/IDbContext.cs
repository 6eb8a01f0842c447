using System.Data;

namespace Ralvorix.EF.Toolkit;

/// <summary>A unit of work on the database: its connection, and the saving of what was changed.</summary>
public interface IDbContext : IDisposable
{
    IDbConnection Connection { get; }

    bool AutoDetectChangesEnabled { get; set; }

    int SaveChanges();
}

public interface IDbContextFactory
{
    IDbContext Create();

    IDbContext Create(int commandTimeout);

    IDbContext Create(IDbConnection connection);
}

public interface IContextManager : IDisposable
{
    IDbContext Context { get; }

    void DisableChangeDetection();

    int SaveChanges();
}

/// <summary>Owns one context, made by the factory (on a given connection when one is handed in).</summary>
public class ContextManager : IContextManager
{
    public ContextManager(IDbContextFactory contextFactory, object options = null, IDbConnection connection = null)
    {
        if (contextFactory == null)
        {
            throw new ArgumentNullException(nameof(contextFactory));
        }

        Context = connection == null ? contextFactory.Create() : contextFactory.Create(connection);
    }

    public IDbContext Context { get; }

    public void DisableChangeDetection() => Context.AutoDetectChangesEnabled = false;

    public int SaveChanges() => Context.SaveChanges();

    public void Dispose() => Context.Dispose();
}
