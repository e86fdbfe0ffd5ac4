using System;
using System.IO;
using Xunit;

namespace Tests.filtratest
{
    public class StartTests
    {
        [Fact]
        public void Smoke()
        {
            Assert.Equal("Acquisition interval", global::filtratest.Utils.Translated.FromKey("ACQUISITION_INTERVAL"));
        }
    }
}
