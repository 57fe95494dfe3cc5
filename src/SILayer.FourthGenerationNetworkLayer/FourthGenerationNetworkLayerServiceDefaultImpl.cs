using System;
using System.Timers;

namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    public class FourthGenerationNetworkLayerServiceDefaultImpl
    {
        public static FourthGenerationNetworkLayerServiceDefaultImpl Instance = new FourthGenerationNetworkLayerServiceDefaultImpl();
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

            return bResult;
        }

        public bool SendFileNoCompare(string fileName, UInt32 protocolWriteTag, int offset = -1, int block = 1024, byte group = 0, ushort deviceIndex = 0)
        {
      

            return false;
        }
    }
}
