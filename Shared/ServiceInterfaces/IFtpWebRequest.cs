namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// Uploads a file to an FTP folder; returns the server's status or the error text.
    /// </summary>
    public interface IFtpWebRequest
    {
        string Upload(string FtpUrl, string fileName, string userName, string password, string UploadDirectory = "");
    }
}
