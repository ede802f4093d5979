using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.SharedObject.Persons;

namespace Common.SharedObject.PersonBases
{
    /// <summary>
    /// A cast entry; its Id is the person's id.
    /// </summary>
    [DataContract]
    public class RoleEntity : Data
    {
        [DataMember]
        public string FullName { get; set; }
        [DataMember]
        public string Role { get; set; }
        [DataMember]
        public List<RoleNote> Notes { get; set; }
    }

    /// <summary>
    /// A member's note on a person's performance.
    /// </summary>
    [DataContract]
    public class RoleNote : EvaluatedItem
    {
        [DataMember]
        public Person Person { get; set; }
    }
}
