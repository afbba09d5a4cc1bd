/*
 * Gives the current UTC time as whole seconds since the Unix epoch, with the fraction dropped by
 * the cast.
 */
using System;

namespace Ru.Mirefen.AirhockeyVR.Analitics.Utility
{
    public class TimeTool
    {
        static DateTime epochStart = new System.DateTime(1970, 1, 1);

        public static long UTCNow()
        {
            return (long)(DateTime.UtcNow.Subtract(epochStart)).TotalSeconds;
        }
    }
}
