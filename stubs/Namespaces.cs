// Stand-in for namespaces the game imports but takes nothing from: Zenject, VoltRx, UnityEngine.AssetBundles.
namespace Zenject { }
namespace VoltRx { }
namespace UnityEngine.AssetBundles { }
