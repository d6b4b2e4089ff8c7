using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA
{
    public static class ErrorDataInfoExt
    {
        /// <summary>
        /// IDataErrorInfo.Error from the per-property answers: the messages of all public
        /// properties, one per line; empty when every property is valid.
        /// </summary>
        public static string GetError(this IDataErrorInfo info)
        {
            var errors = info.GetType().GetProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "Error")
                .Select(p => info[p.Name])
                .Where(e => !string.IsNullOrWhiteSpace(e));
            return string.Join(Environment.NewLine, errors);
        }
    }
}
