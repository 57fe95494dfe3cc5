/*
 * Holds one tag-length-value record and converts it to bytes: a 4-byte tag and a 2-byte length in
 * BitConverter's machine byte order, followed by the value.
 */
using System;
using System.Linq;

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
   

        /// <summary>
        /// A null value becomes an empty array with length 0; otherwise the length is cast to
        /// ushort, which keeps only its low 16 bits.
        /// </summary>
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
            return $"TLV Tag=0x{_tag:X8} Length={_length} Value={Convert.ToHexString(_value)}";
        }

        public byte[] ToBytes()
        {
            return BitConverter.GetBytes(_tag).Concat(BitConverter.GetBytes(_length)).Concat(_value).ToArray();
        }

        /// <summary>
        /// Reads a record at the start of arr and returns its size so CmdPackage can step to the
        /// next one: a 3-byte value gives 6 + 3 = 9. The slice throws if arr is shorter than the
        /// stated length.
        /// </summary>
        public int FromBytes(byte[] arr)
        {
            _tag = BitConverter.ToUInt32(arr, 0);
            _length = BitConverter.ToUInt16(arr, 4);
            _value = arr[6..(6 + _length)];
            return 6 + _length;
        }
    }
}
