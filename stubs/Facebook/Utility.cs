// Stand-in for the Facebook service: a local folder keeps the sessions and the albums.
// FACEBOOK_STUB_ROOT names the folder; unset, it is facebook-stub in the user's home.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Facebook.Utility
{
    public static class LocalStore
    {
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("FACEBOOK_STUB_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "facebook-stub");
                return root;
            }
        }

        /// <summary>
        /// The same account name always gets the same positive user id.
        /// </summary>
        public static long UserId(string account)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(account));
                return (BitConverter.ToInt64(hash, 0) & 0xFFFFFFFFFFFL) + 1;
            }
        }

        /// <summary>
        /// The folder that holds one album folder per album of the user.
        /// </summary>
        public static string UserFolder(long uid)
        {
            return Path.Combine(Root, "users", uid.ToString());
        }

        private static string SessionFile(string sessionKey)
        {
            return Path.Combine(Root, "sessions", sessionKey);
        }

        public static void AddSession(string sessionKey, long uid, string secret, string authToken)
        {
            Directory.CreateDirectory(Path.Combine(Root, "sessions"));
            File.WriteAllLines(SessionFile(sessionKey), new string[] { uid.ToString(), secret, authToken });
        }

        /// <summary>
        /// Throws unless the folder holds sessionKey as a live session of uid.
        /// </summary>
        public static void CheckSession(string sessionKey, long uid)
        {
            if (string.IsNullOrEmpty(sessionKey) || !File.Exists(SessionFile(sessionKey))
                || File.ReadAllLines(SessionFile(sessionKey))[0] != uid.ToString())
                throw new UnauthorizedAccessException("Unknown or expired session.");
        }

        public static void RemoveSession(string sessionKey)
        {
            if (!string.IsNullOrEmpty(sessionKey))
                File.Delete(SessionFile(sessionKey));
        }
    }
}
