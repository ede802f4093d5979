/*
 * Base for image handlers: the only accessible constructor takes a logger and chains to the
 * private one, so every subclass also gets Container from UnityContainerCommon.GetContainer().
 */
using Common.Containers;
using NLog;
using Unity;

namespace Common.Core.Images.Recorders
{
    public abstract class ItemImageHandler
    {
        protected readonly ILogger Logger;
        protected readonly IUnityContainer Container;

	    private ItemImageHandler()
        {
            Container = UnityContainerCommon.GetContainer();
        }

        protected ItemImageHandler(ILogger logger):this()
        {
            Logger = logger;
        }
        
    }
}
