using System.Data;
using PrineMex.DL;
using Ralvorix.EF.Toolkit;

namespace PrineMex.DL.Toolkit;

public class DbContextFactory : IDbContextFactory
{
    public IDbContext Create() => new DatabaseContext();

    public IDbContext Create(int commandTimeout) => new DatabaseContext { CommandTimeout = commandTimeout };

    public IDbContext Create(IDbConnection connection) => new DatabaseContext(connection);
}
