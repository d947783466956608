// Stands in for libraries that the game only imports (HOTween, the pumpkin common code, the asset bundle manager).
namespace Holoville.HOTween { internal class HOTweenImport { } }
namespace pumpkin_common { internal class PumpkinCommonImport { } }
namespace com.nucleus.keele.assetbundlemanager { internal class AssetBundleManagerImport { } }
