// Stand-in for Windows' shell (the Shell32 COM library), which Mono lacks: only the members
// PluginLoader calls, so that it compiles. Under Mono Marshal.GetTypeFromCLSID throws before
// these are reached.
namespace Shell32
{
    public interface Shell
    {
        Folder NameSpace(object vDir);
    }

    public interface Folder
    {
        FolderItems Items();

        void CopyHere(object vItem, object vOptions);
    }

    public interface FolderItems : System.Collections.IEnumerable
    {
    }
}
