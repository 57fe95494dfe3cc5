// Stand-in for the Nova LED display controller, which can't be had here: it answers the
// fourth-generation protocol on a network interface and keeps what is written in memory.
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
            _mac = BitConverter.ToString(_device.MacAddress.GetAddressBytes()).Replace('-', ':');
            _device.OnPacketArrival += OnPacketArrival;
            _device.Open(DeviceModes.Promiscuous | DeviceModes.MaxResponsiveness);
            _device.Filter = "ether proto 0x9f81";
            _device.StartCapture();
        }

        private void OnPacketArrival(object sender, PacketCapture e)
        {
            EthernetHead head;
            CmdPackage request = Transceiver.FromFrame(e.GetPacket().Data, out head);
            if (head.Dst != _mac && head.Dst != EtherProtocolConstants.BroadcastAddress)
            {
                return;
            }
            Console.WriteLine(request);
            TLV tlv = request.Tlvs[0];
            int offset = Math.Max(BitConverter.ToInt32(tlv.Value, 0), 0);
            byte[] stored = _memory.GetValueOrDefault(tlv.Tag, new byte[0]);
            byte[] value = new byte[0];
            if (request.Action == EtherProtocolConstants.ActionWrite)
            {
                byte[] data = tlv.Value[4..];
                if (stored.Length < offset + data.Length)
                {
                    Array.Resize(ref stored, offset + data.Length);
                }
                data.CopyTo(stored, offset);
                _memory[tlv.Tag] = stored;
            }
            else
            {
                value = stored.Skip(offset).Take(BitConverter.ToUInt16(tlv.Value, 4)).ToArray();
            }
            CmdPackage reply = new CmdPackage(new TLV[] { new TLV(tlv.Tag, value) }, sequence: request.Sequence, action: request.Action);
            _device.SendPacket(Transceiver.ToFrame(head.Src, _mac, reply));
        }
    }
}
