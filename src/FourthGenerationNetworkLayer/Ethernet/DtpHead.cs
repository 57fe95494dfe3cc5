/*
 * Packs and unpacks the 6-byte transport header that Transceiver places between the Ethernet
 * header and the command bytes. Byte 0 holds a 3-bit version and a 5-bit protocol, and bytes 1–3
 * hold tunnel, reserved and group. Bytes 4–5 hold a 13-bit length, with priority in the top bits.
 */
using System;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Protocol
{
    public  class DtpHead
    {
        private byte _version;
        private UInt16 _protocol;
        private byte _tunnel;
        private UInt16 _length;
        private byte _priority;
        private byte _reserved;
        private byte _group;

        public UInt16 Length { get { return _length; } }

        public DtpHead(UInt16 length = 0, byte tunnel = 1,
        byte priority = 0x00, UInt16 protocol = 0x0000, byte version = 0x00, byte reserved = 0x00, byte group = 0x00)
        {
            _version = version;
            _protocol = protocol;
            _tunnel = tunnel;
            _reserved = reserved;
            _group = group;
            _length = length;
            _priority = 0x07;
        }

        public int FromBytes(byte[] arr)
        {
            _version = (byte)((arr[0] >> 5) & 7);
            _protocol = (byte)(arr[0] & 31);
            _tunnel = arr[1];
            _reserved = arr[2];
            _group = arr[3];
            // Length is the low 13 bits of bytes 4–5, read low byte first, so it is at most 8191.
            _length = (UInt16)((arr[4] | (arr[5]<<8)) & 0x1FFF);
            // ToFrame stores the command length plus 2, so subtracting 2 leaves the command byte
            // count that FromFrame slices by. For example, a 25-byte command is sent as 27 and
            // read back as 25.
            _length -= 2;
            _priority = (byte)((arr[5]>>5) & 0x0f);

            return 6;
        }

        public byte[] ToBytes()
        {
            byte[] arr = new byte[6];
            arr[0] = (byte)(((_version << 5) | (_protocol & 31)) & 0xff);
            arr[1] = _tunnel;
            arr[2] = _reserved;
            arr[3] = _group;
            arr[4] = (byte)(_length & 0xff);
            arr[5] = (byte)((_length >> 8) & 0x1F | ((_priority & 0x07) << 5));

            return arr;
        }
        public override string ToString()
        {
            return null;
        }
    }
}
