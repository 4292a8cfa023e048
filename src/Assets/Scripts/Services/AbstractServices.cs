// Stand-in for the online platform services (store, achievements, cloud data): outside code this build does not have.
using log4net;

namespace Assets.Scripts.Services
{
    /// <summary>Online platform services. This build has none: Instance only notes that it started.</summary>
    public abstract class AbstractServices
    {
        protected static ILog logger = LogManager.GetLogger(typeof(AbstractServices));

        private static AbstractServices instance;
        public static AbstractServices Instance
        {
            get { return instance ?? (instance = new OfflineServices()); }
        }

        public virtual void Initialize()
        {
            logger.Info("No online services in this build.");
        }

        public virtual void OnUpdate() { }

        public virtual void OnDataLoaded() { }
    }

    /// <summary>The services of an offline build.</summary>
    public class OfflineServices : AbstractServices
    {
    }
}
