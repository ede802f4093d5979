/*
 * Serializable result for a single episode note: the series, season, episode and user, plus the
 * note chosen by Id, which is null when nothing matched.
 */
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserEpisodeNoteItemResponse
    {
        [DataMember]
        public Series Series { get; set; }
        [DataMember]
        public Season Season { get; set; }
        [DataMember]
        public Episode Episode { get; set; }
        [DataMember]
        public UserConversations User { get; set; }
        [DataMember]
        public EvaluatedItem Note { get; set; }
    }
}
