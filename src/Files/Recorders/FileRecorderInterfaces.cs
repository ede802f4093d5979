/*
 * Contracts for building a member's social-card pages and the parts those pages need. The Upload
 * handlers take the ids of a note, post or ranking, and most also take the activity to link back
 * to. The recorders are first told their item through InitData, and then store the page through
 * SaveFileByFtp, which they inherit from ISeoFileRecorder. InitData has to come first, since
 * UserPostFileRecorder builds its paths from the ids it keeps. The providers supply the parts of a
 * page: a ranking image, a ranking title, a category label, the Twitter card kind and image, and
 * plain text taken from HTML.
 */
using System;
using Common.Core.Users.UserRankings;
using Common.SharedObject;

namespace Common.Core.Files.Recorders
{
    public interface IUserCategoryEpisodeNoteFileHandler
    {
        void Upload(string userId, string seriesId, string seasonId, string episodeId, Guid categoryNoteId, string activityId);
    }

    public interface IUserCategoryMovieNoteFileHandler
    {
        void Upload(string userId, string movieId, Guid categoryNoteId, string activityId);
    }

    public interface IUserRoleEpisodeNoteFileHandler
    {
        void Upload(string userId, string seriesId, string seasonId, string episodeId, Guid roleNoteId, string activityId);
    }

    public interface IUserRoleMovieNoteFileHandler
    {
        void Upload(string userId, string movieId, Guid roleNoteId, string activityId);
    }

    public interface IUserEpisodeGlobalNoteFileHandler
    {
        void Upload(string userId, string seriesId, string seasonId, string episodeId);
    }

    public interface IUserMovieGlobalNoteFileHandler
    {
        void Upload(string userId, string movieId);
    }

    public interface IUserPostFileHandler
    {
        void Upload(string userId, string postId, string activityId);
    }

    public interface IUserRankingFileHandler
    {
        void Upload(string userId, string userRankingId, string activityId);
    }

    public interface ISeoFileRecorder
    {
        /// <summary>
        /// SeoFileLocalRecorder encodes content as UTF-8, creates the directories of its FTP path
        /// and then stores the file.
        /// </summary>
        void SaveFileByFtp(string content);
    }

    public interface IUserGlobalNoteFileRecorder : ISeoFileRecorder
    {
        void InitData(string userId, string entityId);
    }

    public interface IUserNoteFileRecorder : ISeoFileRecorder
    {
        void InitData(string userId, Guid noteId);
    }

    public interface IUserPostFileRecorder : ISeoFileRecorder
    {
        void InitData(string userId, string postId);
    }

    public interface IUserRankingFileRecorder : ISeoFileRecorder
    {
        void InitData(string userId, string rankingId);
    }

    public enum SeoUserRankingImageGeneratorType
    {
        Card,
        Post
    }

    public interface IUserRankingImageGenerator
    {
        /// <summary>
        /// type selects which of a ranking's two images is asked for: a Card or a Post.
        /// </summary>
        string GetImage(string userId, string rankingId, SeoUserRankingImageGeneratorType type);
    }

    public interface IUserRankingTitleProvider
    {
        string GetTitle(UserRanking userRanking);
    }

    public interface ICategoryLabelProvider
    {
        /// <summary>
        /// CategoryLabelProvider answers only EvaluateElementType.Scenario, with a French label;
        /// any other value throws ArgumentOutOfRangeException.
        /// </summary>
        string GetLongLabel(EvaluateElementType type);
    }

    public interface ITwitterSeoInfoProvider
    {
        /// <summary>
        /// TwitterSeoInfoProvider uses the first img src in the HTML for a summary_large_image
        /// card; with no image it gives a summary card with defaultImage. A null html counts as
        /// empty.
        /// </summary>
        TwitterSeoInfo GetInfo(string html, string defaultImage);
    }

    public interface ITextFromHtmlProvider
    {
        /// <summary>
        /// TextFromHtmlProvider turns each tag into a space, decodes entities, folds runs of
        /// whitespace and trims, so "&lt;p&gt;a&amp;amp;b&lt;/p&gt;" gives "a&amp;b".
        /// </summary>
        string GetText(string html);
    }
}
