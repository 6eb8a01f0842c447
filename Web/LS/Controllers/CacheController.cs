using System;
using System.Web;
using System.Web.Caching;
using LS.Enums;

namespace LS.Controllers
{
    /// <summary>Application-wide cached items, loaded on first use and kept for a few minutes.</summary>
    public static class CacheController
    {
        public static object GetFromCache(CacheItem item)
        {
            string key = "LS.CacheItem." + item;
            object value = HttpRuntime.Cache[key];
            if (value == null)
            {
                value = Load(item);
                HttpRuntime.Cache.Insert(key, value, null, DateTime.UtcNow.AddMinutes(5), Cache.NoSlidingExpiration);
            }
            return value;
        }

        private static object Load(CacheItem item)
        {
            switch (item)
            {
                case CacheItem.License: return License.Load();
                default: throw new ArgumentOutOfRangeException(nameof(item));
            }
        }
    }
}
