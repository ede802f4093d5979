using System.Runtime.Serialization;
using Common.SharedObject;

namespace Common.Core.Users.UserPosts.Models
{
    /// <summary>
    /// A member's post; Description holds its HTML.
    /// </summary>
    [DataContract]
    public class UserPost : Data
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
    }
}
