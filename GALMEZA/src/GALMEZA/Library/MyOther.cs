/*
 * Small helpers that fit no other class: ExceptionMessages joins the message of an exception and
 * of each of its inner exceptions, one a line.
 */
using System;
using System.Text;

namespace GALMEZA.Library
{
    public static class MyOther
    {
        public static string ExceptionMessages(Exception exception)
        {
            StringBuilder text = new StringBuilder();

            for (Exception e = exception; e != null; e = e.InnerException)
            {
                if (text.Length > 0) text.Append("\r\n");
                text.Append(e.Message);
            }

            return text.ToString();
        }
    }
}
