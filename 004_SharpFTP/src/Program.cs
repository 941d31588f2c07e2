using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;

namespace SharpFTP
{
    internal class Program
    {
        private int port;
        private string server;
        private string path;
        private string username;
        private string password;
        private FtpWebRequest request;
        /// <summary>
        /// Only listFiles and downloadFile set this; uploadFile disposes its own response, so
        /// Main's final Close applies to the other two.
        /// </summary>
        private FtpWebResponse response;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Program()
        {
            // Defaults used unless Main overrides them: standard FTP port 21, anonymous login with
            // an empty password, and "/" as path.
            port = 21;
            password = "";
            path = "/";
            username = "anonymous";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowHelp()
        {
            var str = "";
            str = str + "[+] SharpFTP - GPLv3";
            str = str + " 2020 - Jane Doe site: https://jane-doe.example";
            str = str + '\n' + "https://code.example/sample-org | a publicly available version:" + '\n';
            str = str + "[+] Commands supported";
            str = str + '\n' + "---------------------" + '\n';
            str = str + "1) No parameters: this help" + '\n';
            str = str + "2) help : this help" + '\n';
            str = str + "3) port <port number> : Set an alternate port (can be combined with other commands)" + '\n';
            str = str + "4) ls <remote directory>: List files" + '\n';
            str = str + "5) upload <local file> <remote file> : Upload a file" + '\n';
            str = str + "7) download to a given remote file : Download a file" + '\n';
            Console.WriteLine(str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void listFiles(string path)
        {
            Console.WriteLine(path);
            string url = string.Format("ftp://{0}:{1}/{2}", this.server, this.port, path);
            Console.WriteLine(url);
            this.request = (FtpWebRequest) WebRequest.Create(url);
            // LIST asks the server for a directory listing, which is read from the response stream
            // as text and printed in one piece.
            this.request.Method = "LIST";
            this.request.Credentials = new NetworkCredential(this.username, this.password);
            this.response = (FtpWebResponse) this.request.GetResponse();
            StreamReader reader = new StreamReader(this.response.GetResponseStream());
            Console.WriteLine(reader.ReadToEnd());
            Console.WriteLine("Directory Lister : " + this.response.StatusDescription);
            reader.Close();
        }

        public void uploadFile(string path, string local)
        {
            string url = string.Format("ftp://{0}:{1}/{2}", this.server, this.port, path);
            this.request = (FtpWebRequest) WebRequest.Create(url);
            this.request.Method = "STOR";
            this.request.Credentials = new NetworkCredential(this.username, this.password);
            // The local file is opened before the request stream, so a missing local file throws
            // before any data is sent.
            using (FileStream fileStream = File.Open(local, FileMode.Open, FileAccess.Read))
            {
                using (Stream requestStream = this.request.GetRequestStream())
                {
                    fileStream.CopyTo(requestStream);
                }
                // GetResponse may be called only once the request stream is closed: the server
                // sends its final reply to the upload after the data connection closes.
                using (FtpWebResponse uploadResponse = (FtpWebResponse) this.request.GetResponse())
                {
                    Console.WriteLine("File upload " + uploadResponse.StatusDescription);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void downloadFile(string remote, string local)
        {
            string url = string.Format("ftp://{0}:{1}/{2}", this.server, this.port, remote);
            this.request = (FtpWebRequest) WebRequest.Create(url);
            this.request.Method = "RETR";
            this.request.Credentials = new NetworkCredential(this.username, this.password);
            // The response is obtained before the local file is created, so a failed RETR creates
            // no local file; File.Create overwrites an existing one.
            this.response = (FtpWebResponse) this.request.GetResponse();
            using (Stream responseStream = this.response.GetResponseStream())
            {
                using (Stream fileStream = File.Create(local))
                {
                    responseStream.CopyTo(fileStream);
                }
            }
            Console.WriteLine("File download " + this.response.StatusDescription);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Main(string[] args)
        {
            try
            {
                Program program = new Program();
                // ParseArguments prints its own error, so returning here needs no further message.
                if (!Options.ParseArguments(args))
                {
                    return;
                }
                if (Options.Help)
                {
                    program.ShowHelp();
                    return;
                }
                // Server is the only required option; every other value falls back to the
                // constructor defaults.
                if (Options.Server == null)
                {
                    Console.WriteLine("[X] You need no specify the path for remote download.");
                    program.ShowHelp();
                    return;
                }
                program.server = Options.Server;
                // -1 is the sentinel for an absent port option, keeping port 21.
                if (Options.Port != -1)
                {
                    program.port = Options.Port;
                }
                if (Options.Username != null)
                {
                    program.username = Options.Username;
                }
                if (Options.Password != null)
                {
                    program.password = Options.Password;
                }
                // With no action given, the run only checks that the server accepts the login.
                if (Options.Action == null)
                {
                    try
                    {
                        program.request = (FtpWebRequest) WebRequest.Create(string.Format("ftp://{0}:{1}", program.server, program.port));
                        // Creating the request contacts no server: logging in and asking for the
                        // working folder does, and a failure lands in the catch below.
                        program.request.Method = "PWD";
                        program.request.Credentials = new NetworkCredential(program.username, program.password);
                        program.request.GetResponse().Close();
                        Console.WriteLine("[+] Test connection successful");
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("[X] Connection unsuccessful, check the parameters provided.");
                    }
                    return;
                }
                // Action is compared case-insensitively; a value matching none of ls, dlf or upf
                // does nothing, and Main ends without a message.
                if (Options.Action.ToLower().Equals("ls"))
                {
                    program.listFiles(Options.Remote);
                }
                else if (Options.Action.ToLower().Equals("dlf"))
                {
                    // Both paths are needed for a transfer; only ls works with Remote alone.
                    if (Options.Local == null || Options.Remote == null)
                    {
                        Console.WriteLine("Error : No parameter provided");
                        program.ShowHelp();
                        return;
                    }
                    program.downloadFile(Options.Remote, Options.Local);
                }
                else if (Options.Action.ToLower().Equals("upf"))
                {
                    if (Options.Local == null || Options.Remote == null)
                    {
                        Console.WriteLine("[X] You need to specify the type of upload.");
                        program.ShowHelp();
                        return;
                    }
                    program.uploadFile(Options.Remote, Options.Local);
                }
                // After an upload, or when no branch ran, response is still null, so this only
                // closes a listing or download response.
                if (program.response != null)
                {
                    program.response.Close();
                }
            }
            catch (Exception exception)
            {
                // Any failure, including network errors, missing files and exceptions
                // ParseArguments lets through such as OverflowException, ends here with only the
                // stack trace printed.
                Console.WriteLine(exception.StackTrace);
            }
        }
    }
}
