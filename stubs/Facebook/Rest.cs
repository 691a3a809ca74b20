// Stand-in for the Facebook Developer Toolkit's REST calls: only what ValtaRix uses, done on the
// local folder of Facebook.Utility.LocalStore in place of the service.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Schema;
using Facebook.Utility;

namespace Facebook.Rest
{
    /// <summary>
    /// The session that FacebookService, Api, Users and Photos share.
    /// </summary>
    public class UserSession
    {
        public string SessionKey;
        public long uid;
        public string SessionSecret;
        public bool SessionExpires;
    }

    public class Api
    {
        public string AuthToken;
        public Auth Auth;

        internal Api(UserSession session)
        {
            Auth = new Auth(session);
        }
    }

    public class Auth
    {
        private UserSession session;

        internal Auth(UserSession session)
        {
            this.session = session;
        }

        public void ExpireSession()
        {
            LocalStore.RemoveSession(session.SessionKey);
        }
    }

    public class Users
    {
        public UserSession Session;

        internal Users(UserSession session)
        {
            Session = session;
        }

        /// <summary>
        /// Throws for an unknown or expired session.
        /// </summary>
        public long GetLoggedInUser()
        {
            LocalStore.CheckSession(Session.SessionKey, Session.uid);
            return Session.uid;
        }
    }

    public class Photos
    {
        private UserSession session;

        internal Photos(UserSession session)
        {
            this.session = session;
        }

        private string UserFolder()
        {
            LocalStore.CheckSession(session.SessionKey, session.uid);
            return LocalStore.UserFolder(session.uid);
        }

        private album ReadAlbum(string folder)
        {
            string info = Path.Combine(folder, "album.txt");
            album a = new album();
            a.aid = session.uid + "_" + Path.GetFileName(folder);
            a.name = File.Exists(info) ? File.ReadAllLines(info)[0] : Path.GetFileName(folder);
            a.link = new Uri(folder + Path.DirectorySeparatorChar).AbsoluteUri;
            return a;
        }

        public IList<album> GetAlbums()
        {
            string user = UserFolder();
            List<album> list = new List<album>();
            if (Directory.Exists(user))
            {
                string[] folders = Directory.GetDirectories(user);
                Array.Sort(folders, StringComparer.Ordinal);
                foreach (string folder in folders)
                    list.Add(ReadAlbum(folder));
            }
            return list;
        }

        /// <summary>
        /// Makes the next numbered album folder and keeps the name, location and description in
        /// its album.txt.
        /// </summary>
        public album CreateAlbum(string name, string location, string description)
        {
            string user = UserFolder();
            int n = 1;
            while (Directory.Exists(Path.Combine(user, n.ToString())))
                n++;
            string folder = Path.Combine(user, n.ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, "album.txt"), new string[] { name, location, description });
            return ReadAlbum(folder);
        }

        /// <summary>
        /// Copies the photo into the album's folder and keeps its caption beside it, in the photo's
        /// name with ".txt" added.
        /// </summary>
        public void Upload(string aid, string caption, FileInfo file)
        {
            string user = UserFolder();
            string prefix = session.uid + "_";
            string folder = aid.StartsWith(prefix) ? Path.Combine(user, aid.Substring(prefix.Length)) : "";
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException("No album " + aid);
            string dest = Path.Combine(folder, file.Name);
            file.CopyTo(dest, true);
            File.WriteAllText(dest + ".txt", caption);
        }
    }
}
