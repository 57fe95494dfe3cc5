/*
 * Declares the read and write operations the network layer offers, addressing a device by MAC,
 * group and index. FourthGenerationNetworkLayerServiceDefaultImpl implements them by sending
 * tagged commands, splitting larger data into block-sized chunks.
 */
using System;
using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;

namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    /// <summary>
    /// These default parameter values apply only when calling through this interface type; the
    /// implementing methods declare none.
    /// </summary>
    public interface FourthGenerationNetworkLayerService
    {
        //发送数据
        bool SendDataCmd(UInt32 protocolTag, int offset = -1, string data ="", string dstMac ="", byte group = 0, ushort deviceIndex = 0, int timeout = 500, bool readback =true);
        //读取数据
        byte[] ReadData(int length, uint protocolTag, int block, string dstMac = "", int baseOffset = 0, int timeout = 500, byte group = 0, ushort deviceIndex = 0);
        byte[] ReadData(int length, uint protocolTag, int block, byte tunnel, string dstMac = "", int baseOffset = 0, int timeout = 500, byte group = 0, ushort deviceIndex = 0);

        CmdPackage ReadDataCmd(uint protocolTag, int offset = -1, UInt16 length = 0, byte group = 0, ushort deviceIndex = 0, int timeout = 500, string dstmac = "", byte tunnel = 0);
        bool SendDataCmdWithTunnel(uint protocolTag, int offset = -1, string data = "", string dstMac = "", byte group = 0, ushort deviceIndex = 0, int timeout = 500, bool readback = true, byte tunnel = 0, bool isPublic = true);
        //发送文件数据
        int SendData(byte[] data, UInt32 tag, int block);
        int SendDataWithTunnel(byte[] data, UInt32 protocolTag, int block, string dstMac = "", int baseOffset = 0, int timeout = 500, byte group = 0, ushort deviceIndex = 0, byte tunnel = 0, bool isPublic = true);

    }
}
