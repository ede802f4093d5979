/*
 * Contracts for storing, removing and generating a member's images. Each local recorder follows
 * the same steps: InitData sets the ids its paths are built from, then SaveFileByFtp stores raw
 * bytes, SaveFileByFtpFromBase64 stores a data URI, or DeleteFile removes a file. The handlers
 * cover the category and role photos of movie and episode notes; Upload takes a data URI and
 * returns a Photo, and Delete takes the image url. IUserNoteImageGenerator returns image strings
 * for a single note or the global note of a movie or episode.
 */
using System;
using Common.SharedObject;

namespace Common.Core.Images.Recorders
{
    public interface IImageLocalRecorder
    {
        string GetLocalPathFile();
        string GetPublicPathFile();
        void SaveFileByFtp(byte[] content);
        /// <summary>
        /// ImageLocalRecorder reads Extension from the media type, so "data:image/png;base64,..."
        /// gives "png", and then stores the decoded bytes.
        /// </summary>
        void SaveFileByFtpFromBase64(string imageUriData);
        void DeleteFile(string path);
    }

    public interface IUserNoteImageLocalRecorder : IImageLocalRecorder
    {
        void InitData(string userId, string noteId);
    }

    public interface IUserRankingImageLocalRecorder : IImageLocalRecorder
    {
        /// <summary>
        /// UserRankingImageLocalRecorder joins rankingId and rankingType with no separator, so "r1"
        /// with "full" gives "r1full.png".
        /// </summary>
        void InitData(string userId, string rankingId, string rankingType);
    }

    public interface IUserEpisodeCategoryImageLocalRecorder : IImageLocalRecorder
    {
        void InitData(string userId, string seriesId, string seasonId, string episodeId, string categoryNoteId, string photoId);
    }

    public interface IUserMovieCategoryImageLocalRecorder : IImageLocalRecorder
    {
        void InitData(string userId, string movieId, string categoryNoteId, string photoId);
    }

    public interface IUserMovieRoleImageLocalRecorder : IImageLocalRecorder
    {
        void InitData(string userId, string movieId, string roleNoteId, string photoId);
    }

    public interface IUserNoteImageGenerator
    {
        string GetMovieNoteImage(string userId, string movieId, string noteId);
        string GetMovieGlobalNoteImage(string userId, string movieId);
        string GetEpisodeNoteImage(string userId, string seriesId, string seasonId, string episodeId, string noteId);
        string GetEpisodeGlobalNoteImage(string userId, string seriesId, string seasonId, string episodeId);
    }

    public interface IUserEpisodeCategoryImageHandler
    {
        Photo Upload(string userId, string seriesId, string seasonId, string episodeId, Guid categoryNoteId, string imageUriData);
        void Delete(string userId, string seriesId, string seasonId, string episodeId, Guid categoryNoteId, string imageUrl);
    }

    public interface IUserMovieCategoryImageHandler
    {
        Photo Upload(string userId, string movieId, Guid categoryNoteId, string imageUriData);
        void Delete(string userId, string movieId, Guid categoryNoteId, string imageUrl);
    }

    public interface IUserMovieRoleImageHandler
    {
        Photo Upload(string userId, string movieId, Guid roleNoteId, string imageUriData);
        void Delete(string userId, string movieId, Guid roleNoteId, string imageUrl);
    }
}
