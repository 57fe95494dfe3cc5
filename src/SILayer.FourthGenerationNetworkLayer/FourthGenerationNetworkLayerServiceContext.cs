/*
 * Gives callers the single shared default implementation of the network layer service.
 */
namespace Nova.SILayer.FourthGenerationNetworkLayer
{
    public class FourthGenerationNetworkLayerServiceContext
    {
        public static FourthGenerationNetworkLayerServiceContext Instance = new FourthGenerationNetworkLayerServiceContext();

        public FourthGenerationNetworkLayerService GetService()
        {
            return FourthGenerationNetworkLayerServiceDefaultImpl.Instance;
        }


    }
}
