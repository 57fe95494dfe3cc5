using System;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;
using Xunit;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void FrameHasTheWireLayoutAndReadsBack()
        {
            CmdPackage cmd = new CmdPackage(new TLV[] { new TLV(0x01020304, new byte[] { 0xAA, 0xBB }) },
                1, 0x0302, 4, 5, 6, 7, 8, 9, 10, 0x0C0B, 1);
            cmd.AddTLV(new TLV(5));
            byte[] frame = Transceiver.ToFrame(EtherProtocolConstants.BroadcastAddress, EtherProtocolConstants.DefaultAddress, cmd, 1, 2);

            Assert.Equal("FFFFFFFFFFFF" + "AABBCCDDEEFF" + "9F81" + "000100021DE0" + "0102030405060708090A0B0C01"
                + "040302010200AABB" + "050000000000" + new string('0', 26), Convert.ToHexString(frame));

            EthernetHead head;
            CmdPackage read = Transceiver.FromFrame(frame, out head);
            Assert.Equal(EtherProtocolConstants.BroadcastAddress, head.Dst);
            Assert.Equal(0x0C0B, read.Sequence);
            Assert.Equal(1, read.Action);
            Assert.Equal(new uint[] { 0x01020304, 5 }, Array.ConvertAll(read.Tlvs, t => t.Tag));
            Assert.Equal(new byte[] { 0xAA, 0xBB }, read.Tlvs[0].Value);
            Assert.Empty(read.Tlvs[1].Value);
            Assert.Contains("Value=AABB", read.ToString());
        }
    }
}
