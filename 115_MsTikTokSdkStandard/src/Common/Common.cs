/*
 * Two stateless helpers: one turns a nullable DateTime into Unix seconds, and the request
 * parameter builder uses it for the timestamp; the other builds a string of lowercase letters
 * drawn from a fixed comma-separated list.
 */
using System;

namespace Ms.TikTok.Sdk.Standard.Common
{
    public static class Common
    {
        /// <summary>
        /// Unix seconds (since 1970-01-01 00:00 UTC); a time that is not Utc-kind is taken as local; null gives 0.
        /// </summary>
        public static long GetDateTimeStampUnix(DateTime? dt)
        {
            if (!dt.HasValue)
            {
                return 0;
            }
            var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The difference is cast to int, so fractional seconds are dropped; e.g. 90.7 seconds
            // after the epoch gives 90.
            return (int)(dt?.ToUniversalTime() - startTime)?.TotalSeconds;
        }
        public static string GetRandomCode(int CodeCount)
        {
            string allChar = "a,b,c,d,e,f,g,h,i,j,k,l,m,n,o,p,q,r,s,t,u,v,w,x,y,z";
            string[] allCharArray = allChar.Split(',');
            string RandomCode = "";
            int lastIndex = -1;
            Random rand = new Random();
            for (int i = 0; i < CodeCount; i++)
            {
                if (lastIndex != -1)
                {
                    // From the second letter on, a new Random is seeded from the previous index,
                    // the loop counter and the current clock ticks.
                    rand = new Random(lastIndex * i * (int)DateTime.Now.Ticks);
                }
                int t = rand.Next(allCharArray.Length - 1);
                // Redraws until the index differs from the previous one, so no two neighbouring
                // letters are equal; a CodeCount of 0 or less returns an empty string.
                while (lastIndex == t)
                {
                    t = rand.Next(allCharArray.Length - 1);
                }
                lastIndex = t;
                RandomCode += allCharArray[t];
            }
            return RandomCode;
        }
    }
}
