/*
 * Implements the service by turning each read or write into one or more command packages sent
 * through the shared Transceiver. Writes carry a TLV whose value is a 4-byte offset followed by
 * the data. Reads carry the offset and a 2-byte length, and the reply's first TLV holds the bytes.
 * Larger transfers loop over block-sized chunks, and the file helpers wrap those loops around disk
 * reads and writes. Transceiver.Open must have been called first.
 */
using System;
using System.IO;
using System.Linq;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;

namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    public class FourthGenerationNetworkLayerServiceDefaultImpl : FourthGenerationNetworkLayerService
    {
        public static FourthGenerationNetworkLayerServiceDefaultImpl Instance = new FourthGenerationNetworkLayerServiceDefaultImpl();
        private const byte DefaultTunnel = 1;

        public bool SendDataCmd(UInt32 protocolTag, int offset, string data, string dstMac, byte group, ushort deviceIndex, int timeout, bool readback)
        {
            return SendDataCmdWithTunnel(protocolTag, offset, data, dstMac, group, deviceIndex, timeout, readback, DefaultTunnel, true);
        }

        public bool SendDataCmdWithTunnel(uint protocolTag, int offset, string data, string dstMac, byte group, ushort deviceIndex, int timeout, bool readback, byte tunnel, bool isPublic)
        {
            // data must be an even-length hex string, since Convert.FromHexString throws
            // otherwise; an empty string sends only the offset.
            byte[] bytes = Convert.FromHexString(data);
            TLV[] tlvs = { new TLV(protocolTag, BitConverter.GetBytes(offset).Concat(bytes).ToArray()) };
            // The write counts as delivered as soon as any reply with a matching sequence arrives;
            // that reply's content is not examined.
            if (Transceiver.Instance.Send(new CmdPackage(tlvs, deviceIndex: deviceIndex, action: EtherProtocolConstants.ActionWrite), dstMac, group, tunnel, timeout) == null)
            {
                return false;
            }
            CmdPackage reply = readback ? ReadDataCmd(protocolTag, offset, (ushort)bytes.Length, group, deviceIndex, timeout, dstMac, tunnel) : null;
            // With readback, the same range is read back and must match byte for byte; a missing
            // reply or a different value gives false.
            return !readback || (reply != null && reply.Tlvs[0].Value.SequenceEqual(bytes));
        }

        public CmdPackage ReadDataCmd(uint protocolTag, int offset, UInt16 length, byte group, ushort deviceIndex, int timeout, string dstmac, byte tunnel)
        {
            // Offset and length are laid out with BitConverter, as 4 bytes and then 2 bytes.
            TLV[] tlvs = { new TLV(protocolTag, BitConverter.GetBytes(offset).Concat(BitConverter.GetBytes(length)).ToArray()) };
            return Transceiver.Instance.Send(new CmdPackage(tlvs, deviceIndex: deviceIndex, action: EtherProtocolConstants.ActionRead), dstmac, group, tunnel, timeout);
        }

        public byte[] ReadData(int length, uint protocolTag, int block, string dstMac, int baseOffset, int timeout, byte group, ushort deviceIndex)
        {
            return ReadData(length, protocolTag, block, DefaultTunnel, dstMac, baseOffset, timeout, group, deviceIndex);
        }

        public byte[] ReadData(int length, uint protocolTag, int block, byte tunnel, string dstMac, int baseOffset, int timeout, byte group, ushort deviceIndex)
        {
            byte[] data = new byte[length];
            // block must be positive, or the loop never advances. For example, length 2500 with
            // block 1024 requests offsets base+0, +1024 and +2048 with lengths 1024, 1024 and 452.
            // Length 0 sends nothing and returns an empty array.
            for (int done = 0; done < length; done += block)
            {
                CmdPackage reply = ReadDataCmd(protocolTag, baseOffset + done, (ushort)Math.Min(block, length - done), group, deviceIndex, timeout, dstMac, tunnel);
                if (reply == null)
                {
                    // A single missing reply discards all chunks already read.
                    return null;
                }
                // CopyTo throws if the reply carries more bytes than fit from done onward.
                reply.Tlvs[0].Value.CopyTo(data, done);
            }
            return data;
        }

        public int SendData(byte[] data, UInt32 tag, int block)
        {
            return SendDataWithTunnel(data, tag, block, "", 0, EtherProtocolConstants.DefaultRxTimeout, 0, 0, DefaultTunnel, true);
        }

        public int SendDataWithTunnel(byte[] data, UInt32 protocolTag, int block, string dstMac, int baseOffset, int timeout, byte group, ushort deviceIndex, byte tunnel, bool isPublic)
        {
            // Chunks are written without readback. Returns how many bytes were sent before the
            // first chunk that got no reply: 1024 if the second of three 1024-byte chunks fails.
            // Empty data returns 0 without sending anything.
            for (int done = 0; done < data.Length; done += block)
            {
                string part = Convert.ToHexString(data, done, Math.Min(block, data.Length - done));
                if (!SendDataCmdWithTunnel(protocolTag, baseOffset + done, part, dstMac, group, deviceIndex, timeout, false, tunnel, isPublic))
                {
                    return done;
                }
            }
            return data.Length;
        }

        /// <summary>
        /// 下载文件（不检查MD5）
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="protocolReadTag"></param>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="block"></param>
        /// <param name="group"></param>
        /// <param name="deviceIndex"></param>
        /// <returns></returns>
        public bool ReadFileNoCompare(string fileName, UInt32 protocolReadTag, int offset = -1, int length = 0, int block = 1024, byte group = 0, ushort deviceIndex = 0)
        {
            bool bResult = false;
            // A negative offset, such as the default -1, is clamped to 0; the file is written only
            // if every chunk got a reply.
            byte[] data = ReadData(length, protocolReadTag, block, "", Math.Max(offset, 0), EtherProtocolConstants.DefaultRxTimeout, group, deviceIndex);
            if (data != null)
            {
                File.WriteAllBytes(fileName, data);
                bResult = true;
            }
            return bResult;
        }

        public bool SendFileNoCompare(string fileName, UInt32 protocolWriteTag, int offset = -1, int block = 1024, byte group = 0, ushort deviceIndex = 0)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            byte[] data = File.ReadAllBytes(fileName);
            // True only if every chunk got a reply.
            return SendDataWithTunnel(data, protocolWriteTag, block, "", Math.Max(offset, 0), EtherProtocolConstants.DefaultRxTimeout, group, deviceIndex, DefaultTunnel, true) == data.Length;
        }
    }
}
