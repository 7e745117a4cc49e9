// Stand-ins for plug-in namespaces that the scripts name only in `using`: nothing of theirs is used.
namespace vp_FPSamples { internal class Placeholder { } }

namespace Gazeus.DesktopSDK { internal class Placeholder { } }

namespace GBNHZAds { internal class Placeholder { } }
