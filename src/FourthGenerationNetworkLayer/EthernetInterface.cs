/*
 * Shared protocol values: the host MAC used as source address and in the capture filter, the
 * EtherType of every frame, timeouts in milliseconds, the sequence wrap limit, and the read and
 * write action codes.
 */
namespace Nova.SILayer.FourthGenerationNetworkLayer.Protocol
{
    public class EtherProtocolConstants
    {


       public const string DefaultAddress = @"aa:bb:cc:dd:ee:ff";
       public const string BroadcastAddress = @"FF:FF:FF:FF:FF:FF";
       public const int DefaultTxTimeout = 1;
       public const int DefaultRxTimeout = 500;
       public const int MaxValueDisplayLength = 0xffff;
       public const ushort EthernetPacketType = 0x9F81;//40857
       public const ushort MaxPackageSequence = 32767;//最大值32767
       public const byte ActionRead = 0x00;
       public const byte ActionWrite = 0x01;
    }
}
