using System;
using System.Threading;

namespace Enterprise.Tests
{
    /// <summary>
    /// Ids for the tests' shops, each one new in the run. A Random made per shop is seeded from the clock, so two shops
    /// made in the same tick had the same id and so the same database folder, which the first test's clean-up deleted
    /// under the second (its schema is made once per folder).
    /// </summary>
    public static class ShopIds
    {
        private static int _last = new Random().Next(100000, 900000);

        public static int Next() => Interlocked.Increment(ref _last);
    }
}
