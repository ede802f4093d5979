using System;
using System.Runtime.Serialization;

namespace Common.SharedObject
{
    /// <summary>
    /// Base of every stored document: its id.
    /// </summary>
    [DataContract]
    public class Data
    {
        [DataMember]
        public string Id { get; set; }
    }

    [DataContract]
    public class Photo
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Image { get; set; }
        [DataMember]
        public int Height { get; set; }
        [DataMember]
        public int Width { get; set; }
    }

    public interface IPhotoFactory
    {
        Photo CreatePhoto();
    }

    public class PhotoFactory : IPhotoFactory
    {
        /// <summary>
        /// A new photo with a fresh Guid id, and no image yet.
        /// </summary>
        public Photo CreatePhoto()
        {
            return new Photo { Id = Guid.NewGuid().ToString() };
        }
    }
}
