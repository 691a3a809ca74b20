// Stand-in for the Facebook Developer Toolkit's schema types: only what ValtaRix uses.
namespace Facebook.Schema
{
    /// <summary>
    /// An album of the signed-in account. aid is "uid_folder", link the file URI of its folder.
    /// </summary>
    public class album
    {
        public string aid;
        public string name;
        public string link;
    }
}

namespace Facebook.Schema.Enums
{
    public enum ExtendedPermissions
    {
        read_stream,
        publish_stream,
        create_album
    }
}
