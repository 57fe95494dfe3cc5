// Stand-in for the LED display controller, which can't be had here: answers the protocol on an interface, keeping writes in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;
using SharpPcap;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Stubs
{
    public class DeviceStub
    {
        private Dictionary<uint, byte[]> _memory = new Dictionary<uint, byte[]>();
        private ILiveDevice _device;
        private string _mac;

        public static void Main(string[] args)
        {
            new DeviceStub().Start(args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(string deviceName)
        {
            _device = CaptureDeviceList.Instance[deviceName];
            _mac = _device.MacAddress.ToString();
            _device.OnPacketArrival += OnPacketArrival;
            _device.Open(DeviceModes.Promiscuous | DeviceModes.MaxResponsiveness);
            _device.Filter = $"ether proto {EtherProtocolConstants.EthernetPacketType} and (ether dst {_mac} or ether broadcast)";
            _device.StartCapture();
        }

        private void OnPacketArrival(object sender, PacketCapture e)
        {
            CmdPackage request = Transceiver.FromFrame(e.GetPacket().Data, out EthernetHead head);
            Console.WriteLine(request);
            TLV tlv = request.Tlvs[0];
            int offset = Math.Max(BitConverter.ToInt32(tlv.Value, 0), 0);
            byte[] stored = _memory.GetValueOrDefault(tlv.Tag, new byte[0]);
            bool write = request.Action == EtherProtocolConstants.ActionWrite;
            if (write)
            {
                byte[] data = tlv.Value[4..];
                Array.Resize(ref stored, Math.Max(stored.Length, offset + data.Length));
                data.CopyTo(stored, offset);
                _memory[tlv.Tag] = stored;
            }
            byte[] value = write ? new byte[0] : stored.Skip(offset).Take(BitConverter.ToUInt16(tlv.Value, 4)).ToArray();
            CmdPackage reply = new CmdPackage(new TLV[] { new TLV(tlv.Tag, value) }, sequence: request.Sequence, action: request.Action);
            _device.SendPacket(Transceiver.ToFrame(head.Src, _mac, reply));
        }
    }
}
