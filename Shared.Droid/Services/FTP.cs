using System;
using System.IO;
using System.Net;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	class FTP : IFtpWebRequest
	{
		/// <summary>
		/// Upload file to specified FTP location.
		/// </summary>
		public string Upload(string FtpUrl, string fileName, string userName, string password, string UploadDirectory = "")
		{
			// Every failure, including a missing local file, is returned as text instead of
			// thrown. The caller gets either the server's status line or the exception text.
			try
			{
				// Check if the upload directory exists and create it otherwise.
				CreateFTPDirectory(FtpUrl + UploadDirectory, userName, password);

				// Get the object used to communicate with the server.
				FileInfo fileInf = new FileInfo(fileName);
				string uri = string.Format("{0}{1}/{2}", FtpUrl, UploadDirectory, fileInf.Name);

				var request = (FtpWebRequest)WebRequest.Create(uri);

				request.Proxy = null;

				request.Method = WebRequestMethods.Ftp.UploadFile;
				request.Credentials = new NetworkCredential(userName, password);
				request.UseBinary = true;
				request.UsePassive = true;

				// Copy the contents of the file to the request stream.
				byte[] fileContents = File.ReadAllBytes(fileName);
				// The whole file is read into memory, and ContentLength is its exact byte count.
				request.ContentLength = fileContents.Length;

				using (Stream requestStream = request.GetRequestStream())
				{
					requestStream.Write(fileContents, 0, fileContents.Length);
					requestStream.Close();
				}

				using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
				{
					return response.StatusDescription;
				}
			}
			catch (Exception ex)
			{
				return ex.ToString();
			}
		}

		/// <summary>
		/// Check if Dir Exists and create if needed.
		/// </summary>
		private bool CreateFTPDirectory(string directory, string user, string pass)
		{
			// Any error, such as the directory already existing, is swallowed, so this always
			// returns true.
			try
			{
				var request = (FtpWebRequest)WebRequest.Create(new Uri(directory));
				request.Method = WebRequestMethods.Ftp.MakeDirectory;
				request.Credentials = new NetworkCredential(user, pass);
				request.UsePassive = true;
				request.UseBinary = true;
				request.KeepAlive = false;

				FtpWebResponse response = (FtpWebResponse)request.GetResponse();
				Stream ftpStream = response.GetResponseStream();

				ftpStream.Close();
				response.Close();
				return true;
			}

			//directory already exist I know that is weak but there is no way to check if a folder exist on ftp...
			catch (Exception)
			{ }
			return true;
		}
	}
}
