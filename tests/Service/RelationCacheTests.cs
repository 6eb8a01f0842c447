using PrineMex.AD;
using Xunit;

namespace Tests.Service;

public class RelationCacheTests
{
    [Fact]
    public void RelationsAreFoundFromBothSidesAndRemoved()
    {
        var cache = new RelationCache<string>();
        cache.Add("cn=pc1", "ou=sales");
        cache.Add(new Relation<string>("cn=pc2", "ou=sales"));

        Assert.True(cache.Contains("cn=pc1", "ou=sales"));
        Assert.False(cache.Contains("ou=sales", "cn=pc1"));

        cache.Remove("cn=pc1", "ou=sales");
        Assert.False(cache.Contains("cn=pc1", "ou=sales"));
        Assert.True(cache.Contains("cn=pc2", "ou=sales"));
    }
}
