using System.Data;
using PrineMex.DL.Infrastructure;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL;

/// <summary>
/// The service's database context. The repositories write through its connection straight away,
/// so <see cref="SaveChanges"/> has nothing left to write.
/// </summary>
public class DatabaseContext : IDbContext
{
    private readonly bool _ownsConnection;
    private IDbConnection _connection;

    public DatabaseContext()
    {
        _ownsConnection = true;
    }

    public DatabaseContext(IDbConnection connection)
    {
        _connection = connection;
    }

    public int CommandTimeout { get; set; } = 30;

    public bool AutoDetectChangesEnabled { get; set; } = true;

    public IDbConnection Connection
    {
        get
        {
            if (_connection == null)
            {
                _connection = DB.Instance.NewDbConnection();
            }

            DB.Instance.OpenConn(_connection);
            return _connection;
        }
    }

    public int SaveChanges() => 0;

    public void Dispose()
    {
        if (_ownsConnection)
        {
            _connection?.Dispose();
        }
    }
}
