// Stand-in for the XLuaCallback namespace that GameMgr imports (and uses nothing from): a marker so that the import resolves.
namespace XLuaCallback
{
    static class NamespaceMarker
    {
    }
}
