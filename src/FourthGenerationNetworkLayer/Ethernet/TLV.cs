using System;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Protocol
{
    public class TLV
    {
        private UInt32 _tag;
        private UInt16 _length;
        private byte[] _value;
        public UInt32 Tag { get { return _tag; } }
        public UInt16 Length { get { return _length; } }
        public byte[] Value { get { return _value; } }
   

        public TLV(uint tag = 0, byte[] value = null)
        {
            _tag = tag;
            if (value == null)
            {
                _value = new byte[0];
                _length = 0;
            }
            else
            {

                _value = value;
                _length = (ushort)_value.Length;
            }
        }

        public override string ToString()
        {
            int count = Math.Min(_value.Length, EtherProtocolConstants.MaxValueDisplayLength);
            return String.Format("TLV Tag=0x{0:X8} Length={1} Value={2}", _tag, _length, Convert.ToHexString(_value, 0, count));
        }

        public byte[] ToBytes()
        {
            byte[] arr = new byte[6 + _length];
            BitConverter.GetBytes(_tag).CopyTo(arr, 0);
            BitConverter.GetBytes(_length).CopyTo(arr, 4);
            _value.CopyTo(arr, 6);
            return arr;
        }

        public int FromBytes(byte[] arr)
        {
            _tag = BitConverter.ToUInt32(arr, 0);
            _length = BitConverter.ToUInt16(arr, 4);
            _value = arr[6..(6 + _length)];
            return 6 + _length;
        }
    }
}
