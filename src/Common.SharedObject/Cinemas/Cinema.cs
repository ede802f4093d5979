/*
 * Holds a movie as stored, with its members' notes, reviews and cast, each cast entry carrying
 * role notes. GetName and GetImage hand back the matching properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.PersonBases;

namespace Common.SharedObject.Cinemas
{
    /// <summary>
    /// A movie, with its category notes (LocalCritics), reviews and cast.
    /// </summary>
    [DataContract]
    public class Cinema : Data
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Image { get; set; }
        [DataMember]
        public string Synopsis { get; set; }
        [DataMember]
        public DateTime ReleaseDate { get; set; }
        /// <summary>
        /// Searched by Id, or by noter and type, through EvaluatedItemFinder, which treats a null
        /// list as empty.
        /// </summary>
        [DataMember]
        public List<EvaluatedItem> LocalCritics { get; set; }
        [DataMember]
        public List<Critic> Critics { get; set; }
        [DataMember]
        public List<RoleEntity> Actors { get; set; }

        public string GetName()
        {
            return Name;
        }

        public string GetImage()
        {
            return Image;
        }
    }
}
