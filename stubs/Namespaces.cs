// Stand-in for namespaces the game imports but takes nothing from: Zenject, UniRx.Toolkit, UnityEngine.AssetBundles.
// A namespace reaches another assembly only through a type, hence the markers.
namespace Zenject { static class NamespaceMarker { } }
namespace UniRx.Toolkit { static class NamespaceMarker { } }
namespace UnityEngine.AssetBundles { static class NamespaceMarker { } }
