/*
 * Base for episode noters. It sets the shared Unity container and a logger, and builds parameter
 * overrides named "user" and "logger", so dependencies resolved with them receive the caller's
 * user or logger.
 */
using Common.Containers;
using Common.SharedObject.Conversations;
using NLog;
using Unity;
using Unity.Resolution;

namespace Common.Core._Series.Episodes.Notes
{
    public abstract class Noter
    {
        protected IUnityContainer Container;
        protected ILogger Logger;

        protected Noter(ILogger logger) : this()
        {
            Logger = logger;
        }

        private Noter()
        {
            Container = UnityContainerCommon.GetContainer();
        }

        protected static ParameterOverride GetUserParameter(UserConversations user) => new ParameterOverride("user", user);

        /// <summary>
        /// Wraps this instance's logger, so a dependency resolved with this override logs through
        /// the same logger.
        /// </summary>
        public ParameterOverride GetLoggerParam()
        {
            return new ParameterOverride("logger", Logger);
        }
    }
}
