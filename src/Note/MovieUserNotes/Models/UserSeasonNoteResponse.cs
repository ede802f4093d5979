/*
 * Serializable result for a user's note on a season, with the series and the season. Note is null
 * when the user has no critic entry there.
 */
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserSeasonNoteResponse
    {
        [DataMember]
        public Series Series { get; set; }
        [DataMember]
        public Season Season { get; set; }
        [DataMember]
        public UserConversations User { get; set; }
        [DataMember]
        public EvaluatedItem Note { get; set; }
    }
}
