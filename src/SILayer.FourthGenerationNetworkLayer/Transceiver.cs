using Nova.SILayer.FourthGenerationNetworkLayer.Protocol;

namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    public class Transceiver
    {

    }
}
