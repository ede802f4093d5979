/*
 * Models a series as stored, nested as series, seasons and episodes, each level keeping its
 * comments, likes and reviews. Only episodes also hold the members' category notes and the cast
 * with role notes. No list is initialized, so each is null until it is set. GetName and GetImage
 * hand back Name and Image.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.PersonBases;

namespace Common.SharedObject.ESeries
{
    [DataContract]
    public class Series : Data
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Image { get; set; }
        [DataMember]
        public List<Season> Seasons { get; set; }
        [DataMember]
        public List<Comment> Comments { get; set; }
        [DataMember]
        public List<Like> Likes { get; set; }
        [DataMember]
        public List<Critic> Critics { get; set; }

        public string GetName()
        {
            return Name;
        }

        public string GetImage()
        {
            return Image;
        }
    }

    [DataContract]
    public class Season : Data
    {
        /// <summary>
        /// Copied by the season reducer, along with Id and Photo.
        /// </summary>
        [DataMember]
        public int Position { get; set; }
        /// <summary>
        /// A string, not the Photo type of Common.SharedObject; SeasonDataReducer copies it as it
        /// is.
        /// </summary>
        [DataMember]
        public string Photo { get; set; }
        [DataMember]
        public List<Episode> Episodes { get; set; }
        [DataMember]
        public List<Comment> Comments { get; set; }
        [DataMember]
        public List<Like> Likes { get; set; }
        [DataMember]
        public List<Critic> Critics { get; set; }
    }

    [DataContract]
    public class Episode : Data
    {
        [DataMember]
        public int Position { get; set; }
        [DataMember]
        public string Synopsis { get; set; }
        [DataMember]
        public List<Comment> Comments { get; set; }
        [DataMember]
        public List<Like> Likes { get; set; }
        [DataMember]
        public List<Critic> Critics { get; set; }
        [DataMember]
        public List<EvaluatedItem> LocalCritics { get; set; }
        [DataMember]
        public List<RoleEntity> Actors { get; set; }
    }
}
