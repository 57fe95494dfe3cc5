/*
 * Integration tests that drive the library against the in-memory device over two network
 * interfaces. The static constructor opens both once for the whole class, so all tests share one
 * device whose memory persists between tests. Each test that stores data therefore uses its own
 * tag. Only the first test builds a frame without sending it.
 */
using System;
using System.Diagnostics;
using System.IO;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;
using Nova.SILayer.FourthGenerationNetworkLayer.Stubs;
using Xunit;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Tests
{
    // As root: the library on nova0, the stand-in on nova1.
    public class Tests
    {
        private FourthGenerationNetworkLayerService _service = FourthGenerationNetworkLayerServiceContext.Instance.GetService();

        static Tests()
        {
            Transceiver.Instance.Open("nova0");
            new DeviceStub().Start("nova1");
        }

        [Fact]
        public void FrameHasTheWireLayoutAndReadsBack()
        {
            CmdPackage cmd = new CmdPackage(new TLV[] { new TLV(0x01020304, new byte[] { 0xAA, 0xBB }) },
                1, 0x0302, 4, 5, 6, 7, 8, 9, 10, 0x0C0B, 1);
            cmd.AddTLV(new TLV(5));
            byte[] frame = Transceiver.ToFrame(EtherProtocolConstants.BroadcastAddress, EtherProtocolConstants.DefaultAddress, cmd, 1, 2);

            // Multi-byte fields are little-endian: sequence 0x0C0B appears as 0B0C and tag
            // 0x01020304 as 04030201. The 13 zero bytes pad the 47 bytes before them to 60, the
            // Ethernet minimum frame length without checksum.
            Assert.Equal("FFFFFFFFFFFF" + "AABBCCDDEEFF" + "9F81" + "000100021DE0" + "0102030405060708090A0B0C01"
                + "040302010200AABB" + "050000000000" + new string('0', 26), Convert.ToHexString(frame));

            CmdPackage read = Transceiver.FromFrame(frame, out _);
            Assert.Equal(0x0C0B, read.Sequence);
            Assert.Equal(1, read.Action);
            Assert.Equal(new uint[] { 0x01020304, 5 }, Array.ConvertAll(read.Tlvs, t => t.Tag));
            Assert.Contains("Value=AABB", read.ToString());
        }

        [Fact]
        public void RequestToAbsentDeviceGivesNullAfterTimeout()
        {
            Stopwatch watch = Stopwatch.StartNew();
            // No host answers this address, so Send gives null, but only after waiting at least
            // the 200 ms passed as its last argument.
            Assert.Null(Transceiver.Instance.Send(new CmdPackage(new TLV[0]), "02:00:00:00:00:01", 0, 1, 200));
            Assert.True(watch.ElapsedMilliseconds >= 200);
        }

        [Fact]
        public void SendDataCmdReadsBackThenReadDataCmdGivesTheValue()
        {
            Assert.True(_service.SendDataCmd(0x10, 2, "0A0B0C"));
            // Three bytes written at offset 2 under an unused tag make the device grow its buffer
            // to 5 bytes with the first two left zero, so reading 5 from offset 0 gives 0, 0, 0A,
            // 0B, 0C.
            Assert.Equal(new byte[] { 0, 0, 0x0A, 0x0B, 0x0C }, _service.ReadDataCmd(0x10, 0, 5).Tlvs[0].Value);
        }

        [Fact]
        public void SendDataThenReadDataOverSeveralBlocks()
        {
            byte[] data = new byte[2500];
            // The fixed seed gives the same 2500 bytes on every run.
            new Random(1).NextBytes(data);
            Assert.Equal(2500, _service.SendData(data, 0x11, 1000));
            Assert.Equal(data, _service.ReadData(2500, 0x11, 1000));
        }

        [Fact]
        public void FileGoesUpAndDownWithTheSameBytes()
        {
            string path = typeof(Tests).Assembly.Location;
            byte[] data = File.ReadAllBytes(path);
            FourthGenerationNetworkLayerServiceDefaultImpl impl = FourthGenerationNetworkLayerServiceDefaultImpl.Instance;
            Assert.True(impl.SendFileNoCompare(path, 0x12));
            // The device clamps a negative offset to 0, so -1 reads from the start.
            Assert.True(impl.ReadFileNoCompare(path + ".read", 0x12, -1, data.Length));
            Assert.Equal(data, File.ReadAllBytes(path + ".read"));
            Assert.False(impl.SendFileNoCompare(path + ".missing", 0x12));
        }
    }
}
