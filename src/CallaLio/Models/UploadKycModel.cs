namespace CallaLio.Models
{
    /// <summary>The KYC upload's reply: Data is a JSON array of {status, message}, or an error code.</summary>
    public class UploadKycModel
    {
        public bool Success { get; set; }
        public object Data { get; set; }
    }
}
