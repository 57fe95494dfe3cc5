using System;
using System.Diagnostics;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;
using SharpPcap;

namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    public class Transceiver
    {
        public static Transceiver Instance = new Transceiver();
        private ILiveDevice _device;
        private ushort _sequence;

        public void Open(string deviceName)
        {
            _device = CaptureDeviceList.Instance[deviceName];
            _device.Open(DeviceModes.Promiscuous | DeviceModes.MaxResponsiveness, EtherProtocolConstants.DefaultTxTimeout);
            _device.Filter = "ether proto 0x9f81";
        }

        public CmdPackage Send(CmdPackage cmd, string dstMac = "", byte group = 0, byte tunnel = 1, int timeout = EtherProtocolConstants.DefaultRxTimeout)
        {
            _sequence = (ushort)(_sequence % EtherProtocolConstants.MaxPackageSequence + 1);
            cmd.Sequence = _sequence;
            _device.SendPacket(ToFrame(dstMac == "" ? EtherProtocolConstants.BroadcastAddress : dstMac, EtherProtocolConstants.DefaultAddress, cmd, tunnel, group));
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeout)
            {
                PacketCapture capture;
                if (_device.GetNextPacket(out capture) != GetPacketStatus.PacketRead)
                {
                    continue;
                }
                EthernetHead head;
                CmdPackage reply = FromFrame(capture.GetPacket().Data, out head);
                if (String.Equals(head.Dst, EtherProtocolConstants.DefaultAddress, StringComparison.OrdinalIgnoreCase) && reply.Sequence == _sequence)
                {
                    return reply;
                }
            }
            return null;
        }

        public static byte[] ToFrame(string dst, string src, CmdPackage cmd, byte tunnel = 1, byte group = 0)
        {
            byte[] cmdBytes = cmd.ToBytes();
            byte[] data = new byte[6 + cmdBytes.Length];
            new DtpHead((ushort)(cmdBytes.Length + 2), tunnel, group: group).ToBytes().CopyTo(data, 0);
            cmdBytes.CopyTo(data, 6);
            return new EthernetHead(dst, src, data).ToBytes();
        }

        public static CmdPackage FromFrame(byte[] frame, out EthernetHead head)
        {
            head = new EthernetHead();
            head.FromBytes(frame);
            DtpHead dtp = new DtpHead();
            dtp.FromBytes(head.Data);
            CmdPackage cmd = new CmdPackage();
            cmd.FromBytes(head.Data[6..(6 + dtp.Length)]);
            return cmd;
        }
    }
}
