using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject.Conversations;

namespace Common.SharedObject.Cinemas
{
    public interface IGlobalNoteProvider
    {
        double GetGlobalNote(MovieLiked movieLiked);
        double GetGlobalNote(EpisodeLiked episodeLiked);
    }

    /// <summary>
    /// A member's global note: the mean of the notes of the entry, rounded to one decimal, 0 when
    /// it holds none.
    /// </summary>
    public class GlobalNoteProvider : IGlobalNoteProvider
    {
        public double GetGlobalNote(MovieLiked movieLiked)
        {
            return GetMean((movieLiked.CategoryNotes ?? new List<EvaluatedItem>()).Concat(movieLiked.RoleNotes ?? new List<PersonBases.RoleNote>()));
        }

        public double GetGlobalNote(EpisodeLiked episodeLiked)
        {
            return GetMean(episodeLiked.CategoryNotes ?? new List<EvaluatedItem>());
        }

        private static double GetMean(IEnumerable<EvaluatedItem> notes)
        {
            var values = notes.Where(a => a != null).Select(a => a.Note).ToList();
            return values.Count == 0 ? 0 : Math.Round(values.Average(), 1);
        }
    }
}
