/*
 * Builds the local, public and FTP locations for an image on a viewer's category note, nested
 * under user, series, season, episode and category-note ids and named by photo id. The ids live in
 * fields set by InitData, so InitData has to run before any path member. string.Format renders a
 * null id as an empty string, which yields segments such as Users//Series. One instance always
 * reflects the last InitData call.
 */
using System;
using System.Configuration;
using Emiko.Service.Utilities;

namespace Common.Core.Images.Recorders
{
    public class UserEpisodeCategoryImageLocalRecorder : ImageLocalRecorder , IUserEpisodeCategoryImageLocalRecorder
    {
	    /// <summary>
	    /// These fields are mutable state shared by every path member below.
	    /// </summary>
	    private string _userId;
	    private string _seriesId;
	    private string _seasonId;
	    private string _episodeId;
	    private string _categoryNoteId;
	    private string _photoId;

	    public void InitData(string userId, string seriesId, string seasonId, string episodeId, string categoryNoteId, string photoId) {
		    _userId = userId;
		    _seriesId = seriesId;
		    _seasonId = seasonId;
		    _episodeId = episodeId;
		    _categoryNoteId = categoryNoteId;
		    _photoId = photoId;
	    }

	    /// <summary>
	    /// Same rule as for role photos: a stored Extension gets a leading dot, otherwise
	    /// FilePath's extension is used, and only when both are missing does it throw.
	    /// </summary>
	    protected override string GetExtension()
	    {
		    if(!Extension.IsNullOrEmpty())
			    return string.Format(".{0}", Extension);
		    if (!FilePath.IsNullOrEmpty())
			    return System.IO.Path.GetExtension(FilePath);
		    throw new Exception("missing file extension");
	    }

	    public override string GetLocalPathFile()
	    {
		    return string.Format("{0}\\Users\\{1}\\Series\\{2}\\Seasons\\{3}\\Episodes\\{4}\\CategoryNotes\\{5}\\Images\\{6}{7}", ConfigurationManager.AppSettings["images-local-location"], _userId, _seriesId, _seasonId, _episodeId, _categoryNoteId,_photoId, GetExtension());
	    }

	    public override string GetPublicPathFile()
	    {
		    // With ids u1, s1, 2, 5, note n, photo p and extension ".png" this gives
		    // {root}/Users/u1/Series/s1/Seasons/2/Episodes/5/CategoryNotes/n/Images/p.png.
		    return string.Format("{0}/Users/{1}/Series/{2}/Seasons/{3}/Episodes/{4}/CategoryNotes/{5}/Images/{6}{7}", ConfigurationManager.AppSettings["images-public-location"], _userId, _seriesId, _seasonId, _episodeId, _categoryNoteId, _photoId, GetExtension());
	    }

	    public override string GetFtpDirectoryPath()
	    {
		    // The photo id is left out here, so all images of one category note share this
		    // directory, and GetFtpFilePath appends the photo id and extension.
		    return string.Format("{0}/Users/{1}/Series/{2}/Seasons/{3}/Episodes/{4}/CategoryNotes/{5}/Images", ConfigurationManager.AppSettings["ftp-host"], _userId, _seriesId, _seasonId, _episodeId, _categoryNoteId);
	    }

	    public override string GetFtpFilePath()
	    {
		    return string.Format("{0}/{1}{2}",  GetFtpDirectoryPath(), _photoId, GetExtension());
	    }
    }
}
