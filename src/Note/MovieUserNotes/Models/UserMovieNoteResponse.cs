/*
 * Serializable result holding a movie, the user and every note that user left on it. Notes starts
 * empty in the constructor, so entries can be appended directly.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;

namespace Common.Core.Note.MovieUserNotes.Models
{
    [DataContract]
    public class UserMovieNoteResponse
    {
        public UserMovieNoteResponse()
        {
            Notes = new List<EvaluatedItem>();
        }

        [DataMember]
        public Cinema Movie { get; set; }
        [DataMember]
        public UserConversations User { get; set; }
        [DataMember]
        public List<EvaluatedItem> Notes { get; set; }
    }
}
