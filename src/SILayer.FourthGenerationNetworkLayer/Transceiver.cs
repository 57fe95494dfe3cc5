/*
 * Sends command packages as raw Ethernet frames over a SharpPcap device and waits for the reply
 * that carries the same sequence number. ToFrame nests the Ethernet header, DTP header and command
 * bytes, and FromFrame undoes that nesting. The device and the sequence counter are shared by
 * every caller of the single instance, and Open must run before Send.
 */
using System.Diagnostics;
using System.Linq;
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
            // The 1 ms read timeout keeps GetNextPacket from blocking long, so Send's loop can
            // keep checking its deadline.
            _device.Open(DeviceModes.Promiscuous | DeviceModes.MaxResponsiveness, EtherProtocolConstants.DefaultTxTimeout);
            // Only frames with the protocol EtherType that are addressed to this host's MAC are
            // captured.
            _device.Filter = $"ether proto {EtherProtocolConstants.EthernetPacketType} and ether dst {EtherProtocolConstants.DefaultAddress}";
        }

        public CmdPackage Send(CmdPackage cmd, string dstMac, byte group, byte tunnel, int timeout)
        {
            // Wraps the counter through 1..32767: starting at 0 gives 1, and 32767 % 32767 + 1
            // gives 1 again, so 0 is never used.
            _sequence = (ushort)(_sequence % EtherProtocolConstants.MaxPackageSequence + 1);
            cmd.Sequence = _sequence;
            // An empty dstMac sends the frame to the broadcast address.
            _device.SendPacket(ToFrame(dstMac == "" ? EtherProtocolConstants.BroadcastAddress : dstMac, EtherProtocolConstants.DefaultAddress, cmd, tunnel, group));
            Stopwatch watch = Stopwatch.StartNew();
            // Polls until timeout milliseconds pass; captured frames with another sequence are
            // dropped, and null means no matching reply arrived.
            while (watch.ElapsedMilliseconds < timeout)
            {
                if (_device.GetNextPacket(out PacketCapture capture) == GetPacketStatus.PacketRead)
                {
                    CmdPackage reply = FromFrame(capture.GetPacket().Data, out _);
                    if (reply.Sequence == _sequence)
                    {
                        return reply;
                    }
                }
            }
            return null;
        }

        public static byte[] ToFrame(string dst, string src, CmdPackage cmd, byte tunnel = 1, byte group = 0)
        {
            byte[] cmdBytes = cmd.ToBytes();
            byte[] dtp = new DtpHead((ushort)(cmdBytes.Length + 2), tunnel, group: group).ToBytes();
            return new EthernetHead(dst, src, dtp.Concat(cmdBytes).ToArray()).ToBytes();
        }

        public static CmdPackage FromFrame(byte[] frame, out EthernetHead head)
        {
            head = new EthernetHead();
            head.FromBytes(frame);
            DtpHead dtp = new DtpHead();
            dtp.FromBytes(head.Data);
            CmdPackage cmd = new CmdPackage();
            // Slices by the DTP length to skip the 6-byte DTP header and any Ethernet padding,
            // which CmdPackage.FromBytes would otherwise parse as TLVs.
            cmd.FromBytes(head.Data[6..(6 + dtp.Length)]);
            return cmd;
        }
    }
}
