/*
 * Hands out named Logger delegates and opens disposable context scopes.
 */
using System;

namespace JSON.GTA
{
    public interface ILogProvider
    {
        Logger GetLogger(string name);

        IDisposable OpenNestedContext(string message);

        IDisposable OpenMappedContext(string key, string value);
    }
}
