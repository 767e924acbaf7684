/*
 * Two string-only data holders: a version number and a release date.
 */
namespace TorqueFinder
{
    public class ErVersion
    {
        public string versionNumber { get; set; }
    }

	public class DataReleaseDate
    {
        public string ReleaseDate { get; set; }
    }
}
