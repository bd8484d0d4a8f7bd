// Stand-in for namespaces the game only imports and never calls: DOTween (DG.Tweening), Galrelor,
// Galrelor.HTTP, Galrelor.UI, Galrelor.Save, Simple Android Notifications (SimpleAndroidNotifications,
// SimpleAndroidNotifications.PropertyEditor) and ObjectAnimation. A namespace needs one type to exist, so each
// holds an internal placeholder.

namespace DG.Tweening { internal static class NamespaceMarker { } }
namespace Galrelor { internal static class NamespaceMarker { } }
namespace Galrelor.HTTP { internal static class NamespaceMarker { } }
namespace Galrelor.UI { internal static class NamespaceMarker { } }
namespace Galrelor.Save { internal static class NamespaceMarker { } }
namespace SimpleAndroidNotifications { internal static class NamespaceMarker { } }
namespace SimpleAndroidNotifications.PropertyEditor { internal static class NamespaceMarker { } }
namespace ObjectAnimation { internal static class NamespaceMarker { } }
