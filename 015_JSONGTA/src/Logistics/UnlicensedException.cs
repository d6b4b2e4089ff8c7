using System;

namespace JSON.GTA.Logistics
{
    /// <summary>
    /// A carrier refused the saved account; callers offer the login window again.
    /// </summary>
    public class UnlicensedException : Exception
    {
        public UnlicensedException()
        {
        }

        public UnlicensedException(string message)
            : base(message)
        {
        }
    }
}
