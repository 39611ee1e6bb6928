/*
 * Holds one immutable log entry, stamped with local time at construction, and renders it as a
 * quoted, semicolon-separated line or through a caller-supplied format.
 */
using System;

namespace GALMEZA.Library
{
  
  public class MyLogMessage
  {
    public MyLogMessage(string type, string code, string message)
    {
      this.TimeStamp = DateTime.Now;
      this.Type = type;
      this.Code = code;
      this.Message = message;
    }

    /// <summary>
    /// Code becomes an empty string, so ToString still prints an empty quoted field.
    /// </summary>
    public MyLogMessage(string type, string message) : this(type, string.Empty, message)
    {}

    public DateTime TimeStamp
    {
      get;
    }

    public string Type
    {
      get;
    }

    public string Code
    {
      get;
    }

    public string Message
    {
      get;
    }

    public override string ToString()
    {
      return "\"" + Type + "\"; \"" + Code + "\"; \"" + Message + "\"";
    }

    public string ToString(string format)
    {
      // The format uses the placeholders {0} for the timestamp, {1} for the type, {2} for the code
      // and {3} for the message.
      return string.Format(format, TimeStamp, Type, Code, Message);
    }
  }
}
