/*
 * A person as stored: the Data id plus a name that GetName returns.
 */
using System.Runtime.Serialization;

namespace Common.SharedObject.Persons
{
    [DataContract]
    public class Person : Data
    {
        [DataMember]
        public string Name { get; set; }

        public string GetName()
        {
            return Name;
        }
    }
}
