using System;
using System.Text;

namespace TELVORIX.PaveIR.PPM.Extensions
{
    static class ExceptionExtensions
    {
        /// <summary>
        /// Message, type and stack trace of the exception and of each inner exception, outermost
        /// first.
        /// </summary>
        public static string FormatStackedExceptions(this Exception exception)
        {
            var builder = new StringBuilder();
            for (var e = exception; e != null; e = e.InnerException)
            {
                if (e != exception)
                    builder.AppendLine().AppendLine("---- Inner exception ----");
                builder.AppendLine(e.GetType().FullName + ": " + e.Message).AppendLine(e.StackTrace);
            }
            return builder.ToString();
        }
    }
}
