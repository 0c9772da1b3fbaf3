/*
 * Static update check that caches the data layer's answer in a shared field. GetUpdateDetails
 * returns whatever the latest UpdateAvailable call stored, which is null before the first call.
 */
using TORVORIX.Common;

namespace TORVORIX.Business
{
    public static class UpdateManager
    {
        private static Update _update;
        private static Data.DataAccess _dataAccess = new Data.DataAccess();

        public static bool UpdateAvailable()
        { 
            // Check to see if there's an update available
            _update = _dataAccess.UpdateAvailable();

            // Evaluate the version
            if (_update == null)
                return false;

            // A VersionMajor of 0 or less reports no update, but that Update object stays cached.
            if (_update.VersionMajor > 0)
                return true;
            else
                return false;
        }

        public static Update GetUpdateDetails()
        { 
            return _update;
        }
    }
}
