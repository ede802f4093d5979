using Common.Containers;
using Common.SharedObject.Conversations;
using Unity;

namespace Common.Core.Activities.Deletors
{
    /// <summary>
    /// Removes one stale activity from a member's feed; true when it was removed.
    /// </summary>
    public interface IUserActivityDeletor
    {
        bool Delete(UserConversations user, string activityId);
    }

    /// <summary>
    /// Base for the deletors: the shared container that the providers are resolved from.
    /// </summary>
    public abstract class ActivityDeletor
    {
        protected readonly IUnityContainer Container = UnityContainerCommon.GetContainer();
    }
}
