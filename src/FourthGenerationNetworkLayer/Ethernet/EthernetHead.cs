/*
 * Builds and splits an Ethernet frame: a 6-byte destination MAC, a 6-byte source MAC, a 2-byte
 * type in big-endian order, then the payload.
 */
using System;
using System.Linq;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Protocol
{
    public class EthernetHead
    {
        #region 以太网协议 MAC层
        /* 以太网版本1协议头定义：源MAC地址和目的MAC地址分别6字节， 紧接着的两字节是上一层协议（如IP、RARP等）的类型的描述字节 */
        private byte[] _dst;
        private byte[] _src;
        private UInt16 _type;
        private byte[] _data; // 描述数据区域的长度取值范围：46-1500
        #endregion

        public string Src { get { return Convert.ToHexString(_src); } }
        public byte[] Data { get { return _data; } }

        public EthernetHead()
        {
        }

        public EthernetHead(string dst, string src, byte[] data)
        {
            // Colons are removed first, so both colon-separated and plain hex strings are
            // accepted; the result is not checked to be 6 bytes.
            _dst = Convert.FromHexString(dst.Replace(":", ""));
            _src = Convert.FromHexString(src.Replace(":", ""));
            _type = EtherProtocolConstants.EthernetPacketType;
            _data = data;
        }

        public int FromBytes(byte[] arr)
        {
            _dst = arr[0..6];
            _src = arr[6..12];
            _type = (UInt16)((arr[12] << 8) | arr[13]);
            // Takes everything after the header, including any padding the sender added; FromFrame
            // trims it using the DTP length.
            _data = arr[14..];
            return 14;
        }

        public byte[] ToBytes()
        {
            byte[] pendingSendData = _dst.Concat(_src).Concat(new byte[] { (byte)(_type >> 8), (byte)_type }).Concat(_data).ToArray();
            // Pads with zero bytes up to the 60-byte minimum (14 header + 46 data); longer frames
            // are left as they are.
            Array.Resize(ref pendingSendData, Math.Max(pendingSendData.Length, 14 + 46));
            return pendingSendData;
        }

        public override string ToString()
        {
            return null;
        }
    }
}
