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
        public byte[] Value { get { return null; } }
   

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
            return null;
        }

        public byte[] ToBytes()
        {
            return null;
        }

        public int FromBytes(byte[] arr)
        {
            return 6;
        }
    }
}
