/*
 * Models a command message as a fixed 13-byte header followed by a run of TLV records, and
 * converts it to and from bytes. Transceiver builds one for each request and sets its Sequence
 * just before sending. Each received frame is parsed back into one, so the reply can be matched by
 * that sequence. ToBytes writes the two 16-bit header fields low byte first, and FromBytes reads
 * them back with BitConverter.
 */
using System;
using System.Linq;

namespace Nova.SILayer.FourthGenerationNetworkLayer.Protocol
{
    public class CmdPackage
    {
        private byte _deviceType;
        private ushort _deviceIndex;
        private byte _reserved2;
        private byte _currentDevice;
        private byte _portType;
        private byte _portIndex;
        private byte _moduleType;
        private byte _ledModuleIndex;
        private byte _frameType;
        private ushort _sequence;
        private byte _action;
        /// <summary>
        /// Null after the parameterless constructor until FromBytes fills it; AddTLV and ToBytes
        /// need it to be set.
        /// </summary>
        private TLV[] _tlvs;
        private long _timestamp;

        public ushort Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }
        public byte Action
        {
            get { return _action; }
        }
        public TLV[] Tlvs { 
            get{
                return _tlvs;
            }
        }

        public CmdPackage()
        {
        }

        public CmdPackage(TLV[] tlvs,
        byte deviceType = 0,
        ushort deviceIndex = 0,
        byte reserved2 = 0,
        byte currentDevice = 0,
        byte portType = 0,
        byte portIndex = 0,
        byte moduleType = 0,
        byte ledModuleIndex = 0,
        byte frameType = 0,
        ushort sequence = 0,
        byte action = 0)
        {
            _tlvs = tlvs;
            _deviceType = deviceType;
            _deviceIndex = deviceIndex;
            _reserved2 = reserved2;
            _currentDevice = currentDevice;
            _portType = portType;
            _portIndex = portIndex;
            _moduleType = moduleType;
            _ledModuleIndex = ledModuleIndex;
            _frameType = frameType;
            _sequence = sequence;
            _action = action;
        }

        /// <summary>
        /// Each call grows the array by one and copies the existing entries, so adding n records
        /// makes n copies of growing size.
        /// </summary>
        public void AddTLV(TLV tlv)
        {
            Array.Resize(ref _tlvs, _tlvs.Length + 1);
            _tlvs[_tlvs.Length - 1] = tlv;
        }

        /// <summary>
        /// Reads header bytes 0–12, then parses TLVs from byte 13 until the array ends, so any
        /// trailing bytes are taken as more records and callers must pass exactly the command
        /// bytes. Returns the total consumed: for example, 13 + (6 + 6) = 25 for one TLV holding a
        /// 6-byte value.
        /// </summary>
        public int FromBytes(byte[] arr)
        {
            _deviceType = arr[0];
            _deviceIndex = BitConverter.ToUInt16(arr, 1);
            _reserved2 = arr[3];
            _currentDevice = arr[4];
            _portType = arr[5];
            _portIndex = arr[6];
            _moduleType = arr[7];
            _ledModuleIndex = arr[8];
            _frameType = arr[9];
            _sequence = BitConverter.ToUInt16(arr, 10);
            _action = arr[12];
            // Reset so that a reused instance keeps no records from an earlier parse.
            _tlvs = new TLV[0];
            int pos = 13;
            while (pos < arr.Length)
            {
                TLV tlv = new TLV();
                pos += tlv.FromBytes(arr[pos..]);
                AddTLV(tlv);
            }
            return pos;
        }

        public byte[] ToBytes()
        {
            // Same 13-byte order that FromBytes reads, with each 16-bit field split into its low
            // byte and then its high byte.
            byte[] arr = { _deviceType, (byte)_deviceIndex, (byte)(_deviceIndex >> 8), _reserved2, _currentDevice, _portType, _portIndex,
                _moduleType, _ledModuleIndex, _frameType, (byte)_sequence, (byte)(_sequence >> 8), _action };
            return arr.Concat(_tlvs.SelectMany(tlv => tlv.ToBytes())).ToArray();
        }


        public override String ToString()
        {
            return $"CmdPackage DeviceType={_deviceType} DeviceIndex={_deviceIndex} Reserved2={_reserved2} CurrentDevice={_currentDevice} PortType={_portType} PortIndex={_portIndex} "
                + $"ModuleType={_moduleType} LedModuleIndex={_ledModuleIndex} FrameType={_frameType} Sequence={_sequence} Action={_action} Tlvs=[{String.Join(", ", _tlvs)}]";
        }
    }
}
