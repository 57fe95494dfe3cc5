using System;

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
        private TLV[] _tlvs;
        private long _timestamp;

        public ushort Sequence
        {
            get { return _sequence; }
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
            
        }

        public void AddTLV(TLV tlv)
        {
            
        }

        public int FromBytes(byte[] arr)
        {
            return 0;
        }

        public byte[] ToBytes()
        {
            return null;
        }


        public String ToString()
        {
            return null;
        }
    }
}
