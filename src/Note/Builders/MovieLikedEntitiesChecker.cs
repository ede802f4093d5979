/*
 * Checks that a user's movie list can be used before movie notes are built. It tests the list, its
 * element collection and each element for null, and stops at the first failure. The reason for
 * that failure is kept for GetMessage.
 */
using System.Linq;
using ShModels = Common.SharedObject.Conversations;

namespace Common.Core.Note.Builders
{
    public class MovieLikedEntitiesChecker : IItemLikedEntitiesChecker
    {
        /// <summary>
        /// Holds the reason from the last failed IsValid call. A later successful call leaves it
        /// unchanged, so read it only right after IsValid returns false.
        /// </summary>
        private string _message;

        public string GetMessage()
        {
            return _message;
        }

        public bool IsValid(ShModels.UserConversations user)
        {
            if (user.Movies == null)
            {
                _message = $"{nameof(user.Movies)} for user {user.Id} is null";
                return false;
            }

            if (user.Movies.Elements == null)
            {
                _message = $"{nameof(user.Movies.Elements)} for user {user.Id} is null";
                return false;
            }

            if (user.Movies.Elements.Any(a => a == null))
            {
                _message = $"{nameof(user.Movies.Elements)} has some element to null";
                return false;
            }

            return true;
        }
    }
}
