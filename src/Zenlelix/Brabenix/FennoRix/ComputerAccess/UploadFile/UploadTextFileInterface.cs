namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.UploadFile
{
	// SKELETON: to be written by the upload issue.
	public class UploadTextFileInterface
	{
	}
}
