// Stand-in for the Google Data client library: only what ValleDor uses. A local folder keeps
// the sign-in tokens, the albums and the photos in place of the service. PICASA_STUB_ROOT names
// the folder; unset, it is picasa-stub in the user's home.
using System;
using System.IO;

namespace Google.GData.Client
{
    internal static class LocalStore
    {
        public static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("PICASA_STUB_ROOT");
                if (string.IsNullOrEmpty(root))
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "picasa-stub");
                return root;
            }
        }

        public static string TokenFile(string token)
        {
            return Path.Combine(Root, "tokens", token);
        }
    }

    public class AtomTextConstruct
    {
        public string Text = "";
    }

    public class AtomEntry
    {
        public AtomTextConstruct Title = new AtomTextConstruct();
        public AtomTextConstruct Summary = new AtomTextConstruct();
        public Uri AlternateUri;
        internal Service Service;

        /// <summary>
        /// The file that Update writes the entry's details to.
        /// </summary>
        internal string DetailsFile;

        internal virtual string[] Details()
        {
            return new string[] { Title.Text, Summary.Text };
        }

        /// <summary>
        /// Keeps the entry's details in the store. Throws without a valid token.
        /// </summary>
        public void Update()
        {
            Service.CheckToken();
            File.WriteAllLines(DetailsFile, Details());
        }
    }

    /// <summary>
    /// Sign-in: a token is issued for any user name and password that are not empty.
    /// </summary>
    public class Service
    {
        private string user = "";
        private string password = "";
        private string token;

        public void setUserCredentials(string user, string password)
        {
            this.user = user;
            this.password = password;
        }

        public string QueryClientLoginToken()
        {
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
                throw new UnauthorizedAccessException("Sign-in refused.");
            string issued = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(LocalStore.Root, "tokens"));
            File.WriteAllText(LocalStore.TokenFile(issued), user);
            return issued;
        }

        public void SetAuthenticationToken(string token)
        {
            this.token = token;
        }

        /// <summary>
        /// Throws for a token that the store did not issue.
        /// </summary>
        internal void CheckToken()
        {
            if (string.IsNullOrEmpty(token) || !File.Exists(LocalStore.TokenFile(token)))
                throw new UnauthorizedAccessException("Unknown or expired token.");
        }
    }
}

namespace Google.GData.Extensions.Location
{
    public class GeoRssWhere
    {
        public double Latitude;
        public double Longitude;
    }
}
