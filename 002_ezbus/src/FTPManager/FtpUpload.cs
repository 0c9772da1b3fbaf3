/*
 * Lists and downloads the files of one folder on an FTP server. Connect stores the host,
 * credentials and root folder in static fields, so every FtpUpload and its nested classes share
 * one connection state, and Connect must run before any other call. Each operation builds a fresh
 * request from that state through Request. FTPPlumbing.SendCommand only changes the stored folder
 * and never contacts the server. FtpFiles fills itself from the folder's name listing, and its
 * Download streams a remote file into a local one while it updates the progress fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace TORVORIX.Business.FTPManager
{
    /// <summary>
    /// Lists and downloads the files of a folder on an FTP server (framework's FtpWebRequest)
    /// </summary>
    public class FtpUpload
    {
        /// <summary>
        /// _directory always begins and ends with "/", so Request can append a file name directly.
        /// </summary>
        private static string _host, _user, _password, _directory = "/";

        public FtpDirectories Directories = new FtpDirectories();
        public FtpFiles Files = new FtpFiles();

        /// <summary>
        /// Logs on to the server and starts in its root folder
        /// </summary>
        public void Connect(string host, string user, string password)
        {
            _host = host;
            _user = user;
            _password = password;
            _directory = "/";
            // A print-working-directory round trip checks the host and credentials; GetResponse
            // throws a WebException when the server refuses them.
            Request(string.Empty, WebRequestMethods.Ftp.PrintWorkingDirectory).GetResponse().Close();
        }

        private static FtpWebRequest Request(string file, string method)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(new Uri("ftp://" + _host + _directory + file));
            request.Method = method;
            request.UseBinary = true;
            request.Credentials = new NetworkCredential(_user, _password);
            return request;
        }

        public static class FTPPlumbing
        {
            /// <summary>
            /// Changes the working folder: "/" is the root, any other name a folder inside the current one
            /// </summary>
            public static void SendCommand(string folder)
            {
                // Starting at "/", "data" gives "/data/" and then "in" gives "/data/in/"; only "/"
                // leads back up.
                _directory = folder == "/" ? "/" : _directory + folder + "/";
            }
        }

        public class FtpDirectories
        {
            public string GetWorkingDirectory()
            {
                return _directory;
            }
        }

        public class FtpFiles : List<string>
        {
            public bool DownloadComplete;
            public int PercentComplete;

            public void RebuildFileList()
            {
                // The list is cleared first, so a failed listing leaves it empty rather than
                // holding old names.
                Clear();
                using (WebResponse response = Request(string.Empty, WebRequestMethods.Ftp.ListDirectory).GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    // Each line of the name listing becomes one entry, exactly as the server sent
                    // it.
                    for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                        Add(line);
                }
            }

            public void Download(string remoteFile, string localFile)
            {
                DownloadComplete = false;
                PercentComplete = 0;

                // The local file is created or overwritten, and all three streams are closed even
                // when a read or write throws.
                using (WebResponse response = Request(remoteFile, WebRequestMethods.Ftp.DownloadFile).GetResponse())
                using (Stream ftpStream = response.GetResponseStream())
                using (FileStream fs = new FileStream(localFile, FileMode.Create))
                {
                    byte[] buffer = new byte[2048];
                    for (int read = ftpStream.Read(buffer, 0, buffer.Length); read > 0; read = ftpStream.Read(buffer, 0, buffer.Length))
                    {
                        fs.Write(buffer, 0, read);
                        // ContentLength is -1 when the server reports no size, which leaves the
                        // percentage at 0 until the end; with 1024 of 4096 bytes written it is 25.
                        if (response.ContentLength > 0)
                            PercentComplete = (int)(fs.Length * 100 / response.ContentLength);
                    }
                }

                // These are set after the loop, so a finished download always reports 100 and
                // complete.
                PercentComplete = 100;
                DownloadComplete = true;
            }
        }
    }
}
