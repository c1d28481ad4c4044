/*
 * Uploads a local file to an FTP server through an FtpClient connected with the stored host, port
 * and credentials, creating the target directory before writing into it. CreateFTPDirectory
 * instead sends a single MKD request through FtpWebRequest and reports the outcome as a boolean.
 */
using System;
using System.IO;
using System.Net;

public class FtpUploader
{
	private string host;

	private int port;

	private TransferProtocol protocol;

	private string user;

	private string password;

	public FtpUploader(TransferProtocol protocol, string host, int port, string user, string password)
	{
		this.host = host;
		this.port = port;
		this.protocol = protocol;
		this.user = user;
		this.password = password;
	}

	public void UploadFile(string localFilePath, string remoteDirectory)
	{
		try
		{
			using (FtpClient ftpClient = new FtpClient())
			{
				ftpClient.Host = host;
				ftpClient.Port = port;
				ftpClient.Credentials = new NetworkCredential(user, password);
				ftpClient.Connect();
				ftpClient.CreateDirectory(remoteDirectory);
				// The remote path keeps only the local file's name, so local folders are dropped.
				using (Stream destination = ftpClient.OpenWrite(Path.Combine(remoteDirectory, Path.GetFileName(localFilePath))))
				{
					try
					{
						using (FileStream fileStream = File.OpenRead(localFilePath))
						{
							fileStream.CopyTo(destination);
						}
					}
					finally
					{
						destination.Close();
					}
				}
			}
		}
		catch (Exception ex)
		{
			throw ex;
		}
	}

	public bool CreateFTPDirectory(string directoryUrl)
	{
		try
		{
			FtpWebRequest ftpWebRequest = (FtpWebRequest)WebRequest.Create(new Uri(directoryUrl));
			ftpWebRequest.Method = "MKD";
			ftpWebRequest.Credentials = new NetworkCredential(user, password);
			ftpWebRequest.UsePassive = true;
			ftpWebRequest.UseBinary = true;
			ftpWebRequest.KeepAlive = false;
			FtpWebResponse ftpWebResponse = (FtpWebResponse)ftpWebRequest.GetResponse();
			Stream responseStream = ftpWebResponse.GetResponseStream();
			responseStream.Close();
			ftpWebResponse.Close();
			return true;
		}
		catch (WebException ex)
		{
			FtpWebResponse ftpWebResponse2 = ex.Response as FtpWebResponse;
			// Failures with no FTP reply, such as a refused connection, carry no FtpWebResponse.
			if (ftpWebResponse2 == null)
			{
				return false;
			}
			// Reply 550 counts as success, so an already existing directory is treated as created.
			if (ftpWebResponse2.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
			{
				ftpWebResponse2.Close();
				return true;
			}
			ftpWebResponse2.Close();
			return false;
		}
		catch
		{
			return false;
		}
	}
}
