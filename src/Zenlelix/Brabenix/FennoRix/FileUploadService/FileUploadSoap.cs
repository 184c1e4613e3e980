namespace Zenlelix.Brabenix.FennoRix.FileUploadService
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FileUploadService.FileUploadSoap")]
    public interface FileUploadSoap {

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/UploadTextFile", ReplyAction="*")]
        UploadTextFileResponse UploadTextFile(UploadTextFileRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ChunkFile", ReplyAction="*")]
        ChunkFileResponse ChunkFile(ChunkFileRequest request);

        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CommitFile", ReplyAction="*")]
        CommitFileResponse CommitFile(CommitFileRequest request);
    }
}
