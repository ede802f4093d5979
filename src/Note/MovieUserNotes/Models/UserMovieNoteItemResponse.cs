/*
 * Serializable result for a single movie note: the movie, the user, and the note picked by Id,
 * which is null when none matched.
 */
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserMovieNoteItemResponse
    {
        [DataMember]
        public Cinema Movie { get; set; }
        [DataMember]
        public UserConversations User { get; set; }
        [DataMember]
        public EvaluatedItem Note { get; set; }
    }
}
