using System;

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

        public EthernetHead()
        {
        }

        public int FromBytes(byte[] arr)
        {
            
            return 14;
        }

        public byte[] ToBytes()
        {
            byte[] pendingSendData = new byte[0];
            return pendingSendData;
        }

        public override string ToString()
        {
            return null;
        }
    }
}
