namespace Zenlelix.Brabenix.FennoRix.FileUploadService
{
    // Only the parts of the file upload service the program calls: a file goes up as ChunkFile
    // calls (its bytes in order) and a CommitFile that finishes it; UploadTextFile is not called.

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadTextFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadTextFileRequest {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="UploadTextFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class UploadTextFileResponse {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChunkFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ChunkFileRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string fileName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public long offset;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public byte[] chunk;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ChunkFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class ChunkFileResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool ChunkFileResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CommitFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CommitFileRequest {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string fileName;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public System.Guid organizationId;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Guid brabenixUserId;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="CommitFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class CommitFileResponse {

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool CommitFileResult;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FileUploadSoapClient : System.ServiceModel.ClientBase<FileUploadSoap>, FileUploadSoap {

        public FileUploadSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadTextFileResponse FileUploadSoap.UploadTextFile(UploadTextFileRequest request) {
            return base.Channel.UploadTextFile(request);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ChunkFileResponse FileUploadSoap.ChunkFile(ChunkFileRequest request) {
            return base.Channel.ChunkFile(request);
        }

        public bool ChunkFile(string fileName, long offset, byte[] chunk) {
            ChunkFileRequest inValue = new ChunkFileRequest();
            inValue.fileName = fileName;
            inValue.offset = offset;
            inValue.chunk = chunk;
            ChunkFileResponse retVal = ((FileUploadSoap)(this)).ChunkFile(inValue);
            return retVal.ChunkFileResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CommitFileResponse FileUploadSoap.CommitFile(CommitFileRequest request) {
            return base.Channel.CommitFile(request);
        }

        public bool CommitFile(string fileName, System.Guid organizationId, System.Guid brabenixUserId) {
            CommitFileRequest inValue = new CommitFileRequest();
            inValue.fileName = fileName;
            inValue.organizationId = organizationId;
            inValue.brabenixUserId = brabenixUserId;
            CommitFileResponse retVal = ((FileUploadSoap)(this)).CommitFile(inValue);
            return retVal.CommitFileResult;
        }
    }
}
