using System;

namespace Common.Helper
{
    public static class Logger
    {
        /// <summary>Writes the error to standard error, with the date and time.</summary>
        public static void Error(Exception ex)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + ex);
        }
    }
}
