using System.Diagnostics;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;
using Nova.SILayer.FourthGenerationNetworkLayer.Stubs;
using Xunit;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Tests
{
    // Runs as root on the veth pair that .ci/run makes: the library on nova0, the device stand-in on nova1.
    public class WireTests
    {
        static WireTests()
        {
            Transceiver.Instance.Open("nova0");
            new DeviceStub().Start("nova1");
        }

        [Fact]
        public void RequestToAbsentDeviceGivesNullAfterTimeout()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Assert.Null(Transceiver.Instance.Send(new CmdPackage(new TLV[] { new TLV(1, new byte[6]) }), "02:00:00:00:00:01", timeout: 200));
            Assert.True(watch.ElapsedMilliseconds >= 200);
        }
    }
}
