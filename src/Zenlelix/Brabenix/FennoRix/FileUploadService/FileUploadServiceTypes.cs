namespace Zenlelix.Brabenix.FennoRix.FileUploadService
{
	// SKELETON: to be written by the upload issue.
	public class UploadTextFileRequest { }
	public class UploadTextFileResponse { }
	public class ChunkFileRequest { }
	public class ChunkFileResponse { }
	public class CommitFileRequest { }
	public class CommitFileResponse { }
}
