/*
 * Publishes a share page for a user's post. Upload checks its ids, loads the user and the post,
 * derives the title, description and card data from the post, and fills the SEO template with a
 * link to the activity. It then saves the page through a recorder keyed by user and post id.
 * Unlike the note handlers it has no try block, so a missing user or post and any recorder failure
 * reach the caller.
 */
using System;
using System.Net;
using NLog;
using Common.Exceptions;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using Emiko.Service.Utilities.Resources;
using Common.Core.Users.UserPosts.Models;
using Common.Providers.Users;
using Unity;

namespace Common.Core.Files.Recorders
{
    public class UserPostFileHandler : SeoFileLocalHandler, IUserPostFileHandler
    {
        public UserPostFileHandler(ILogger logger) : base(logger)
        {
        }


        public void Upload(string userId, string postId, string activityId)
        {
            if (Utility.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (Utility.IsNullOrEmpty(postId))
            {
                throw new ArgumentNullException(nameof(postId));
            }
            if (Container.Resolve<IUserProvider>().GetUserByIdentifier(userId) == null)
            {
                throw new UserNotExistException(userId);
            }
            var post = Container.Resolve<IUserPostsProvider>().GetUserPost(postId);
            if (post == null)
            {
                throw new UserPostNotExistException(userId, postId);
            }

            var template = GetSeoTemplateContent();
            // Posts without a title get a fixed placeholder title.
            var title = Utility.IsNullOrEmpty(post.Title) ? "Publication dans lacritico" : post.Title;
            var urlImage = ImagesResources.SeoPost;

            // The provider gets the post's HTML description and a default image; the card type and
            // image come from its result.
            var seoInfo = Container.Resolve<ITwitterSeoInfoProvider>().GetInfo(post.Description, urlImage);
            // Plain text is extracted from the HTML description, and when nothing is left the
            // title is used instead.
            var description = Container.Resolve<ITextFromHtmlProvider>().GetText(post.Description);
            

            if (Utility.IsNullOrEmpty(description))
            {
                description = title;
            }

            // Here the image value is also HTML-encoded, unlike in the note handlers.
            template = template.Replace("{{card_type}}", seoInfo.CardType)
                   .Replace("{{title}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(title)))
                   .Replace("{{description}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(description)))
                   .Replace("{{image}}", WebUtility.HtmlEncode(seoInfo.Image))
                   .Replace("{{redirect_url}}", GetActivityRedirectUrl(userId, activityId));

            var recorder = Container.Resolve<IUserPostFileRecorder>(GetLoggerParam());
            Logger.Info("Initialize recorder data...");
            recorder.InitData(userId, post.Id);

            Logger.Info("Saving file by ftp");
            recorder.SaveFileByFtp(template);
        }
    }
}
