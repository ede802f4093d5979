/*
 * Serializable result for a user's single note on a series, with series and user data. Note is
 * null when no critic entry matches.
 */
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserSeriesNoteResponse
    {
        [DataMember]
        public Series Series { get; set; }
        [DataMember]
        public UserConversations User { get; set; }
        [DataMember]
        public EvaluatedItem Note { get; set; }
    }
}
