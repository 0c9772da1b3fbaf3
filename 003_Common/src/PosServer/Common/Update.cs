/*
 * Holds one update record as plain settable properties: four version numbers, a release date, a
 * description and a download link. Each field starts at zero, DateTime.MinValue or an empty string
 * until a caller sets it.
 */
using System;

namespace TORVORIX.Common
{
    public class Update
    {
        /// <summary>
        /// None of the four version parts is checked or compared here, so any int, negative
        /// included, is stored as given.
        /// </summary>
        private int _versionMajor = 0;
        private int _versionMinor = 0;
        private int _versionRevision = 0;
        private int _versionBuild = 0;
        /// <summary>
        /// Stays DateTime.MinValue until a release date is assigned.
        /// </summary>
        private DateTime _releaseDate = DateTime.MinValue;
        private string _description = string.Empty;
        private string _downloadLink = string.Empty;

        public Update()
        {
            // default constructor
        }

        public int VersionMajor
        {
            get { return _versionMajor; }
            set { _versionMajor = value; }
        }

        public int VersionMinor
        {
            get { return _versionMinor; }
            set { _versionMinor = value; }
        }

        public int VersionRevision
        {
            get { return _versionRevision; }
            set { _versionRevision = value; }
        }

        public int VersionBuild
        {
            get { return _versionBuild; }
            set { _versionBuild = value; }
        }

        public DateTime ReleaseDate
        {
            get { return _releaseDate; }
            set { _releaseDate = value; }
        }

        /// <summary>
        /// Address of the page that describes the update.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string DownloadLink
        {
            get { return _downloadLink; }
            set { _downloadLink = value; }
        }
    }
}
