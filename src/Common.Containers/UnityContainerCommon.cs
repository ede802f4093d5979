/*
 * Builds the Unity container that resolves this library's reducers, finders, note builders, file
 * and image recorders and search-cache helpers, and hands the same instance to every caller.
 * GetContainer creates it lazily under a lock, so only the first call pays for CreateContainer.
 * Each registration maps an interface to one concrete class with no lifetime manager, so each
 * resolve builds a new object.
 */
using Common.Core.Activities.Reducers;
using Common.Core.Files.Recorders;
using Common.Core.Images.Recorders;
using Common.Core.Note.Builders;
using Common.Core.Search.Cache.Models;
using Common.PageParsers;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Unity;

namespace Common.Containers
{
    /// <summary>
    /// The one container shared by this library, holding the library's own classes. The data
    /// access (Common.Providers, Common.Updaters) is registered into it by the program.
    /// </summary>
    public static class UnityContainerCommon
    {
        /// <summary>
        /// Guards the first creation so that two threads calling GetContainer at once cannot each
        /// build a container; every later read also takes the lock, which costs one lock per call.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Null until the first GetContainer call; after that it is never replaced.
        /// </summary>
        private static IUnityContainer _container;

        public static IUnityContainer GetContainer()
        {
            lock (Lock)
            {
                // Assigns and returns in one expression: the first call stores the new container,
                // and later calls find it non-null and skip creation.
                return _container ?? (_container = CreateContainer());
            }
        }

        private static IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();

            // The reducers declare no constructors, so they resolve without anything else being
            // registered.
            container.RegisterType<ISeriesDataReducer, SeriesDataReducer>();
            container.RegisterType<ISeasonDataReducer, SeasonDataReducer>();
            container.RegisterType<IEpisodeDataReducer, EpisodeDataReducer>();
            container.RegisterType<IUserDataReducer, UserDataReducer>();

            container.RegisterType<IPhotoFactory, PhotoFactory>();
            container.RegisterType<IGlobalNoteProvider, GlobalNoteProvider>();
            container.RegisterType<IEvaluatedItemFinder, EvaluatedItemFinder>();
            container.RegisterType<IEvaluatedItemsFinder, EvaluatedItemsFinder>();
            container.RegisterType<IEpisodeItemFinder, EpisodeItemFinder>();
            container.RegisterType<IMovieCategoryItemFinder, MovieCategoryItemFinder>();
            container.RegisterType<IMovieRoleItemFinder, MovieRoleItemFinder>();

            // Registered under a name, the Movie member of ItemLikedEntitiesCheckerType turned
            // into a string, so this mapping is reached by resolving with that same name.
            container.RegisterType<IItemLikedEntitiesChecker, MovieLikedEntitiesChecker>(ItemLikedEntitiesCheckerType.Movie.ToString());
            container.RegisterType<IUserMovieNoteBuilder, UserMovieNoteBuilder>();
            container.RegisterType<IUserMovieNoteItemBuilder, UserMovieNoteItemBuilder>();
            container.RegisterType<IUserEpisodeNoteResponseBuilder, UserEpisodeNoteResponseBuilder>();
            container.RegisterType<IUserEpisodeNoteItemResponseBuilder, UserEpisodeNoteItemResponseBuilder>();
            container.RegisterType<IUserSeriesNoteResponseBuilder, UserSeriesNoteResponseBuilder>();
            container.RegisterType<IUserSeasonNoteResponseBuilder, UserSeasonNoteResponseBuilder>();

            container.RegisterType<IUserCategoryEpisodeNoteFileHandler, UserCategoryEpisodeNoteFileHandler>();
            container.RegisterType<IUserCategoryMovieNoteFileHandler, UserCategoryMovieNoteFileHandler>();
            container.RegisterType<IUserRoleEpisodeNoteFileHandler, UserRoleEpisodeNoteFileHandler>();
            container.RegisterType<IUserRoleMovieNoteFileHandler, UserRoleMovieNoteFileHandler>();
            container.RegisterType<IUserEpisodeGlobalNoteFileHandler, UserEpisodeGlobalNoteFileHandler>();
            container.RegisterType<IUserMovieGlobalNoteFileHandler, UserMovieGlobalNoteFileHandler>();
            container.RegisterType<IUserPostFileHandler, UserPostFileHandler>();
            container.RegisterType<IUserRankingFileHandler, UserRankingFileHandler>();
            container.RegisterType<IUserGlobalNoteFileRecorder, UserGlobalNoteFileRecorder>();
            // Maps to the same class as IUserGlobalNoteFileRecorder, so both interfaces resolve to
            // UserGlobalNoteFileRecorder; each resolve still gives its own instance.
            container.RegisterType<IUserNoteFileRecorder, UserGlobalNoteFileRecorder>();
            container.RegisterType<IUserPostFileRecorder, UserPostFileRecorder>();
            container.RegisterType<IUserRankingFileRecorder, UserRankingFileRecorder>();
            container.RegisterType<ICategoryLabelProvider, CategoryLabelProvider>();
            container.RegisterType<ITwitterSeoInfoProvider, TwitterSeoInfoProvider>();
            container.RegisterType<ITextFromHtmlProvider, TextFromHtmlProvider>();
            container.RegisterType<IUserRankingTitleProvider, UserRankingTitleProvider>();
            container.RegisterType<IUserRankingImageGenerator, UserRankingImageGenerator>();

            container.RegisterType<IUserNoteImageGenerator, UserNoteImageGenerator>();
            container.RegisterType<IUserNoteImageLocalRecorder, UserNoteImageLocalRecorder>();
            container.RegisterType<IUserRankingImageLocalRecorder, UserRankingImageLocalRecorder>();
            container.RegisterType<IUserEpisodeCategoryImageHandler, UserEpisodeCategoryImageHandler>();
            container.RegisterType<IUserEpisodeCategoryImageLocalRecorder, UserEpisodeCategoryImageLocalRecorder>();
            container.RegisterType<IUserMovieCategoryImageHandler, UserMovieCategoryImageHandler>();
            container.RegisterType<IUserMovieCategoryImageLocalRecorder, UserMovieCategoryImageLocalRecorder>();
            container.RegisterType<IUserMovieRoleImageHandler, UserMovieRoleImageHandler>();
            container.RegisterType<IUserMovieRoleImageLocalRecorder, UserMovieRoleImageLocalRecorder>();
            container.RegisterType<IElementScreenShorter, ElementScreenShorter>();

            // Order does not matter here, since Unity builds dependencies only when a type is
            // resolved, not when it is registered.
            container.RegisterType<ISearchedEntityFactory, SearchedEntityFactory>();
            container.RegisterType<ISearchedEntityBuilder, SearchedEntityBuilder>();

            return container;
        }
    }
}
