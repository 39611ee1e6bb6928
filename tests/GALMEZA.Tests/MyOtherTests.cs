using System;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class MyOtherTests
    {
        [Fact]
        public void ExceptionMessagesJoinsInnerMessages()
        {
            var e = new Exception("outer", new InvalidOperationException("inner"));
            Assert.Equal("outer\r\ninner", MyOther.ExceptionMessages(e));
        }
    }
}
