// Stand-in of libraries the files name only in using lines (other plug-ins and the maker's other projects): their namespaces, empty.
namespace Framework { internal class NamespaceMarker { } }
namespace Framework.Core { internal class NamespaceMarker { } }
namespace GameBox.HunCha { internal class NamespaceMarker { } }
namespace TodayInHistory.CsvData { internal class NamespaceMarker { } }
namespace Michsky.UI.ModernUIPack { internal class NamespaceMarker { } }
namespace ETModel { internal class NamespaceMarker { } }
namespace EVVONEX.UnityViews { internal class NamespaceMarker { } }
namespace Scripts.Game { internal class NamespaceMarker { } }
namespace LC.ProtoBuf.ds { internal class NamespaceMarker { } }
namespace Hugula.UI { internal class NamespaceMarker { } }
namespace Hugula.UGUI { internal class NamespaceMarker { } }
namespace Hugula.Databinding { internal class NamespaceMarker { } }
namespace Hugula.Collections { internal class NamespaceMarker { } }
namespace Assets.ScreenViews.Network { internal class NamespaceMarker { } }
namespace Assets.Extends.UI { internal class NamespaceMarker { } }
namespace Vuplex.WebView { internal class NamespaceMarker { } }
namespace DG.Tweening.Plugins.Options { internal class NamespaceMarker { } }
