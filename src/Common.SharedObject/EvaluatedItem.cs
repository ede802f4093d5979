using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// One note of a member: a score out of five, an optional comment and photos.
    /// </summary>
    [DataContract]
    public class EvaluatedItem
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Noter { get; set; }
        [DataMember]
        public double Note { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public EvaluateElementType Type { get; set; }
        [DataMember]
        public List<Photo> Photos { get; set; }
    }

    /// <summary>
    /// A member's review, which other members comment on.
    /// </summary>
    [DataContract]
    public class Critic : EvaluatedItem
    {
        [DataMember]
        public List<Comment> Comments { get; set; }
    }

    [DataContract]
    public class Comment
    {
        [DataMember]
        public string Id { get; set; }
    }

    [DataContract]
    public class Like
    {
        [DataMember]
        public string Liker { get; set; }
    }

    public enum EvaluateElementType
    {
        Scenario
    }

    public enum EntityUpdaterType
    {
        Normal
    }

    public enum SearchedEntityType
    {
        Movie,
        Series,
        Person
    }

    /// <summary>
    /// What the search cache reads from an entity; the caller of SearchedEntityBuilder hands it in.
    /// </summary>
    public interface ISearcheable
    {
        string GetId();
        string GetName();
        string GetPhoto();
        int GetPertinence();
        string GetDescription();
    }
}
