using System;
using System.Collections.Generic;

namespace JSON.GTA.ERP.Common
{
    /// <summary>
    /// 由比较函数构造的相等比较器
    /// </summary>
    public static class WhereEqualityComparer
    {
        public static IEqualityComparer<T> Comparer<T>(Func<T, T, bool> equals)
        {
            return new FuncComparer<T>(equals);
        }

        private class FuncComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> _equals;

            public FuncComparer(Func<T, T, bool> equals)
            {
                _equals = equals;
            }

            public bool Equals(T x, T y)
            {
                return _equals(x, y);
            }

            // Only the function knows what is equal, so every item shares one hash and Equals decides.
            public int GetHashCode(T obj)
            {
                return 0;
            }
        }
    }
}
