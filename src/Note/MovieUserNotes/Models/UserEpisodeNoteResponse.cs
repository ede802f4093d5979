/*
 * Serializable result holding every note a user left on an episode, with the series, season,
 * episode and user. The constructor starts Notes as an empty list, so builders can append to it
 * without a null check.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserEpisodeNoteResponse
    {
        public UserEpisodeNoteResponse()
        {
            Notes = new List<EvaluatedItem>();
        }

        [DataMember]
        public Series Series { get; set; }
        [DataMember]
        public Season Season { get; set; }
        [DataMember]
        public Episode Episode { get; set; }
        [DataMember]
        public UserConversations User { get; set; }
        [DataMember]
        public List<EvaluatedItem> Notes { get; set; }
    }
}
