// Stand-in: the namespaces of the multiplayer SDK and the JSON library, which only `using` lines name.
// A namespace exists in a library only through a type, so each holds one empty internal class.
namespace Sfs2X { internal class Namespace { } }
namespace Sfs2X.Core { internal class Namespace { } }
namespace Sfs2X.Entities { internal class Namespace { } }
namespace Sfs2X.Entities.Data { internal class Namespace { } }
namespace Sfs2X.Requests { internal class Namespace { } }
namespace SimpleJSON { internal class Namespace { } }
