// Stand-in for the Google Data Picasa library: only what ValleDor uses, done on the local folder
// of Google.GData.Client.LocalStore. A user's folder holds one numbered folder per album, with
// album.txt (title, summary, access) and the photos, each with its details in "<photo>.txt".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Google.GData.Client;
using Google.GData.Extensions.Location;

namespace Google.GData.Photos
{
    public class PicasaQuery
    {
        internal string Uri;

        public PicasaQuery(string uri)
        {
            Uri = uri;
        }

        /// <summary>
        /// The file URI of the user's folder in the store.
        /// </summary>
        public static string CreatePicasaUri(string user)
        {
            return new Uri(Path.Combine(LocalStore.Root, user) + Path.DirectorySeparatorChar).AbsoluteUri;
        }

        /// <summary>
        /// The file URI of one album's folder in the store.
        /// </summary>
        public static string CreatePicasaUri(string user, string albumId)
        {
            return new Uri(Path.Combine(LocalStore.Root, user, albumId) + Path.DirectorySeparatorChar).AbsoluteUri;
        }
    }

    public class AlbumQuery : PicasaQuery
    {
        public AlbumQuery(string uri) : base(uri)
        {
        }
    }

    public class PicasaFeed
    {
        public List<PicasaEntry> Entries = new List<PicasaEntry>();
    }

    public class PicasaEntry : AtomEntry
    {
        public GeoRssWhere Location;
        internal string AlbumId;
        internal string Access;

        internal override string[] Details()
        {
            if (Location == null)
                return base.Details();
            return new string[] { Title.Text, Summary.Text,
                Location.Latitude.ToString("R", CultureInfo.InvariantCulture), Location.Longitude.ToString("R", CultureInfo.InvariantCulture) };
        }
    }

    public class AlbumEntry : PicasaEntry
    {
        internal override string[] Details()
        {
            return new string[] { Title.Text, Summary.Text, Access };
        }
    }

    public class AlbumAccessor
    {
        private PicasaEntry entry;

        public AlbumAccessor(PicasaEntry entry)
        {
            this.entry = entry;
        }

        public string Id
        {
            get { return entry.AlbumId; }
        }

        public string Access
        {
            get { return entry.Access; }
            set { entry.Access = value; }
        }
    }

    public class PicasaService : Service
    {
        public PicasaService(string applicationName)
        {
        }

        private AlbumEntry ReadAlbum(string folder)
        {
            string info = Path.Combine(folder, "album.txt");
            string[] details = File.Exists(info) ? File.ReadAllLines(info) : new string[0];
            AlbumEntry album = new AlbumEntry();
            album.AlbumId = Path.GetFileName(folder);
            album.Title.Text = details.Length > 0 ? details[0] : album.AlbumId;
            album.Summary.Text = details.Length > 1 ? details[1] : "";
            album.Access = details.Length > 2 ? details[2] : "";
            album.AlternateUri = new Uri(folder + Path.DirectorySeparatorChar);
            album.DetailsFile = info;
            album.Service = this;
            return album;
        }

        /// <summary>
        /// Lists the albums in the folder of the query's user.
        /// </summary>
        public PicasaFeed Query(AlbumQuery query)
        {
            CheckToken();
            PicasaFeed feed = new PicasaFeed();
            string user = new Uri(query.Uri).LocalPath;
            if (Directory.Exists(user))
            {
                string[] folders = Directory.GetDirectories(user);
                Array.Sort(folders, StringComparer.Ordinal);
                foreach (string folder in folders)
                    feed.Entries.Add(ReadAlbum(folder));
            }
            return feed;
        }

        /// <summary>
        /// Makes the next numbered album folder in the user's folder that uri names.
        /// </summary>
        public AlbumEntry Insert(Uri uri, AlbumEntry entry)
        {
            CheckToken();
            int n = 1;
            while (Directory.Exists(Path.Combine(uri.LocalPath, n.ToString())))
                n++;
            string folder = Path.Combine(uri.LocalPath, n.ToString());
            Directory.CreateDirectory(folder);
            entry.DetailsFile = Path.Combine(folder, "album.txt");
            entry.Service = this;
            entry.Update();
            return ReadAlbum(folder);
        }

        /// <summary>
        /// Writes the photo into the album's folder that uri names, under the slug's file name.
        /// </summary>
        public PicasaEntry Insert(Uri uri, Stream stream, string contentType, string slug)
        {
            CheckToken();
            if (!Directory.Exists(uri.LocalPath))
                throw new DirectoryNotFoundException("No album " + uri);
            string dest = Path.Combine(uri.LocalPath, Path.GetFileName(slug));
            using (FileStream file = File.Create(dest))
                stream.CopyTo(file);
            PicasaEntry entry = new PicasaEntry();
            entry.Title.Text = Path.GetFileName(slug);
            entry.AlternateUri = new Uri(dest);
            entry.DetailsFile = dest + ".txt";
            entry.Service = this;
            return entry;
        }
    }
}
