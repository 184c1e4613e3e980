/*
 * Contract holding a filename, data and status text, with Save to act on them.
 */
namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.DiskReadAndWrite
{
	public interface ISaveFile
	{
		string Filename { get; set; }

		string Data { get; set; }

		string Status { get; set; }

		void Save();
	}
}
