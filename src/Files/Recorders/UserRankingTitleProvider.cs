/*
 * Produces a French title for a user ranking from its Type. It downcasts the ranking to the
 * matching subclass to read the director, actor, year, tag, series, season or episode shown in the
 * text. A null ranking throws ArgumentNullException, and a Type with no case throws
 * ArgumentOutOfRangeException. UserRankingFileHandler uses it as the fallback title and
 * description.
 */
using System;
using Common.Core.Users.UserRankings;

namespace Common.Core.Files.Recorders
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class UserRankingTitleProvider : IUserRankingTitleProvider
    {
        /// <summary>
        /// Each cast relies on Type agreeing with the runtime class. If they disagree, the cast
        /// throws InvalidCastException.
        /// </summary>
        public string GetTitle(UserRanking userRanking)
        {
            if (userRanking == null)
            {
                throw new ArgumentNullException(nameof(userRanking));
            }

            switch (userRanking.Type)
            {
                // Movies, Series and Actors return fixed text without any cast.
                case UserRankingType.Movies:

                    return "classement des films";

                case UserRankingType.MoviesByDirector:

                    var userMoviesByDirectorRanking = (UserMoviesByDirectorRanking) userRanking;
                    // GetName is called directly on Director, so a ranking with no director throws
                    // NullReferenceException here. The same holds for the Actor and Creator
                    // lookups below.
                    return $"classement des films du réalisateur {userMoviesByDirectorRanking.Director.GetName()}";

                case UserRankingType.MoviesByActor:

                    var userMoviesByActorRanking = (UserMoviesByActorRanking) userRanking;
                    return $"classement des films de l'acteur {userMoviesByActorRanking.Actor.GetName()}";

                case UserRankingType.MoviesByYear:

                    var userMoviesByYearRanking = (UserMoviesByYearRanking) userRanking;
                    // Year is formatted with its default ToString. For example, 1999 gives
                    // "classement des films pour l'année 1999".
                    return $"classement des films pour l'année {userMoviesByYearRanking.Year}";

                case UserRankingType.MoviesByTag:

                    var userMoviesByTagRanking = (UserMoviesByTagRanking) userRanking;
                    return $"classement des films pour le tag {userMoviesByTagRanking.Tag}";

                case UserRankingType.Series:

                    return "classement des séries";

                case UserRankingType.SeriesByCreator:

                    var userSeriesByCreatorRanking = (UserSeriesByCreatorRanking) userRanking;
                    return $"classement des séries du réalisateur {userSeriesByCreatorRanking.Creator.GetName()}";

                case UserRankingType.SeriesByYear:

                    // SeriesByYear casts to UserMoviesByYearRanking, so a ranking of this type
                    // must be an instance of that class.
                    var userSeriesByYearRanking = (UserMoviesByYearRanking) userRanking;
                    return $"classement des séries pour l'année {userSeriesByYearRanking.Year}";

                case UserRankingType.SeriesByActor:

                    var userSeriesByActorRanking = (UserSeriesByActorRanking) userRanking;
                    return $"classement des séries de l'acteur {userSeriesByActorRanking.Actor.GetName()}";

                case UserRankingType.SeriesByTag:

                    var userSeriesByTagRanking = (UserSeriesByTagRanking) userRanking;
                    // Tag is inserted as-is, with no escaping. The handler escapes the text later.
                    return $"classement des séries pour le tag {userSeriesByTagRanking.Tag}";

                case UserRankingType.Seasons:

                    var userSeasonsRanking = (UserSeasonsRanking) userRanking;
                    // Seasons shows SeriesName, while SeasonsByTag below shows SeriesId.
                    return $"classement des saisons pour la série {userSeasonsRanking.SeriesName}";

                case UserRankingType.SeasonsByTag:

                    var userSeasonsByTagRanking = (UserSeasonsByTagRanking) userRanking;
                    return
                        $"classement des saisons de la série {userSeasonsByTagRanking.SeriesId} pour le tag {userSeasonsByTagRanking.Tag}";

                case UserRankingType.SeasonsByActor:

                    var userSeasonsByActorRanking = (UserSeasonsByActorRanking) userRanking;
                    return
                        $"classement des saisons de la série {userSeasonsByActorRanking.SeriesName} pour l'acteur {userSeasonsByActorRanking.Actor.GetName()}";

                case UserRankingType.Episodes:

                    var userEpisodesRanking = (UserEpisodesRanking) userRanking;
                    // The season appears as "S" plus its position. SeasonPosition 2 gives
                    // "classement des épisodes de la S2 pour la série X".
                    return
                        $"classement des épisodes de la S{userEpisodesRanking.SeasonPosition} pour la série {userEpisodesRanking.SeriesName}";

                case UserRankingType.EpisodesByActor:

                    var userEpisodesByActorRanking = (UserEpisodesByActorRanking) userRanking;
                    return
                        $"classement des épisodes de la S{userEpisodesByActorRanking.SeasonPosition} sur la série {userEpisodesByActorRanking.SeriesName} de l'acteur {userEpisodesByActorRanking.Actor.GetName()}";

                case UserRankingType.EpisodesByTag:

                    var userEpisodesByTagRanking = (UserEpisodesByTagRanking) userRanking;
                    // EpisodesByTag uses SeasonId and SeriesId, not SeasonPosition and SeriesName
                    // as the other episode cases do.
                    return
                        $"classement des épisodes de la S{userEpisodesByTagRanking.SeasonId} sur la série {userEpisodesByTagRanking.SeriesId} du tag {userEpisodesByTagRanking.Tag}";

                case UserRankingType.EpisodesByDirector:

                    var userEpisodesByDirectorRanking = (UserEpisodesByDirectorRanking) userRanking;
                    return
                        $"classement des épisodes de la S{userEpisodesByDirectorRanking.SeasonPosition} sur la série {userEpisodesByDirectorRanking.SeriesName} du réalisateur {userEpisodesByDirectorRanking.Director.GetName()}";

                case UserRankingType.Actors:

                    return "classement des acteurs";

                case UserRankingType.ActorsByMovie:

                    var userActorsByMovieRanking = (UserActorsByMovieRanking) userRanking;
                    return $"classement des acteurs dans le film {userActorsByMovieRanking.MovieName}";

                case UserRankingType.ActorsBySeries:

                    var userActorsBySeriesRanking = (UserActorsBySeriesRanking) userRanking;
                    // The series case reads SeriesName and the movie case reads MovieName, with no
                    // cast to a series or movie object.
                    return $"classement des acteurs dans la série {userActorsBySeriesRanking.SeriesName}";

                case UserRankingType.ActorsBySeason:

                    var userActorsBySeasonRanking = (UserActorsBySeasonRanking) userRanking;
                    return
                        $"classement des acteurs dans la S{userActorsBySeasonRanking.SeasonPosition} de la série {userActorsBySeasonRanking.SeriesName}";

                case UserRankingType.ActorsByEpisode:

                    var userActorsByEpisodeRanking = (UserActorsByEpisodeRanking) userRanking;
                    // SeasonPosition 1 and EpisodePosition 3 give "S1 - E3".
                    return
                        $"classement des acteurs dans la S{userActorsByEpisodeRanking.SeasonPosition} - E{userActorsByEpisodeRanking.EpisodePosition} de la série {userActorsByEpisodeRanking.SeriesName}";

                default:
                    // Any Type added without a case here ends in this exception, with no message
                    // or parameter name.
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
