/*
 * Data contracts for a member's rankings. UserRankingType lists the kinds of ranking, and each
 * subclass adds the subject its kind needs: a person, a year, a tag, a series name or id, or a
 * season or episode position. Several subclasses derive from one another, so an episode ranking
 * also carries the SeriesName of UserSeasonsRanking. Every member is a DataMember, so
 * DataContractSerializer can read a subclass through the UserRanking type only when that subclass
 * is among its known types.
 */
using System.Runtime.Serialization;
using Common.SharedObject;
using Common.SharedObject.Persons;

namespace Common.Core.Users.UserRankings
{
    /// <summary>
    /// No values are given, so Movies is 0 and ActorsByEpisode is 21.
    /// </summary>
    public enum UserRankingType
    {
        Movies,
        MoviesByDirector,
        MoviesByActor,
        MoviesByYear,
        MoviesByTag,
        Series,
        SeriesByCreator,
        SeriesByYear,
        SeriesByActor,
        SeriesByTag,
        Seasons,
        SeasonsByTag,
        SeasonsByActor,
        Episodes,
        EpisodesByActor,
        EpisodesByTag,
        EpisodesByDirector,
        Actors,
        ActorsByMovie,
        ActorsBySeries,
        ActorsBySeason,
        ActorsByEpisode
    }

    /// <summary>
    /// A member's ranking; Type tells which subclass holds its subject.
    /// </summary>
    [DataContract]
    public class UserRanking : Data
    {
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public UserRankingType Type { get; set; }
    }

    [DataContract]
    public class UserMoviesByDirectorRanking : UserRanking
    {
        [DataMember]
        public Person Director { get; set; }
    }

    [DataContract]
    public class UserMoviesByActorRanking : UserRanking
    {
        [DataMember]
        public Person Actor { get; set; }
    }

    [DataContract]
    public class UserMoviesByYearRanking : UserRanking
    {
        [DataMember]
        public int Year { get; set; }
    }

    [DataContract]
    public class UserMoviesByTagRanking : UserRanking
    {
        [DataMember]
        public string Tag { get; set; }
    }

    [DataContract]
    public class UserSeriesByCreatorRanking : UserRanking
    {
        [DataMember]
        public Person Creator { get; set; }
    }

    [DataContract]
    public class UserSeriesByActorRanking : UserRanking
    {
        [DataMember]
        public Person Actor { get; set; }
    }

    [DataContract]
    public class UserSeriesByTagRanking : UserRanking
    {
        [DataMember]
        public string Tag { get; set; }
    }

    [DataContract]
    public class UserSeasonsRanking : UserRanking
    {
        /// <summary>
        /// UserSeasonsByActorRanking, UserEpisodesRanking and the episode rankings by actor and by
        /// director also inherit this name.
        /// </summary>
        [DataMember]
        public string SeriesName { get; set; }
    }

    [DataContract]
    public class UserSeasonsByTagRanking : UserRanking
    {
        /// <summary>
        /// Unlike UserSeasonsRanking, this names the series by id rather than by name.
        /// UserEpisodesByTagRanking derives from it and adds SeasonId.
        /// </summary>
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string Tag { get; set; }
    }

    [DataContract]
    public class UserSeasonsByActorRanking : UserSeasonsRanking
    {
        [DataMember]
        public Person Actor { get; set; }
    }

    [DataContract]
    public class UserEpisodesRanking : UserSeasonsRanking
    {
        /// <summary>
        /// The season is given by its position number, while UserEpisodesByTagRanking names it by
        /// SeasonId instead.
        /// </summary>
        [DataMember]
        public int SeasonPosition { get; set; }
    }

    [DataContract]
    public class UserEpisodesByActorRanking : UserEpisodesRanking
    {
        [DataMember]
        public Person Actor { get; set; }
    }

    [DataContract]
    public class UserEpisodesByTagRanking : UserSeasonsByTagRanking
    {
        [DataMember]
        public string SeasonId { get; set; }
    }

    [DataContract]
    public class UserEpisodesByDirectorRanking : UserEpisodesRanking
    {
        [DataMember]
        public Person Director { get; set; }
    }

    [DataContract]
    public class UserActorsByMovieRanking : UserRanking
    {
        [DataMember]
        public string MovieName { get; set; }
    }

    [DataContract]
    public class UserActorsBySeriesRanking : UserRanking
    {
        [DataMember]
        public string SeriesName { get; set; }
    }

    [DataContract]
    public class UserActorsBySeasonRanking : UserActorsBySeriesRanking
    {
        /// <summary>
        /// This derives from the series ranking and so keeps SeriesName; UserActorsByEpisodeRanking
        /// adds EpisodePosition on top of both.
        /// </summary>
        [DataMember]
        public int SeasonPosition { get; set; }
    }

    [DataContract]
    public class UserActorsByEpisodeRanking : UserActorsBySeasonRanking
    {
        [DataMember]
        public int EpisodePosition { get; set; }
    }
}
