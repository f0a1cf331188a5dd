// Stand-in of the Sodao.FastSocket library: the files only name its namespaces (SocketHelp uses System.Net.Sockets); a namespace of another assembly needs a type to be seen.
namespace Sodao.FastSocket.SocketBase { internal class NamespaceMarker { } }
namespace Sodao.FastSocket.Server { internal class NamespaceMarker { } }
namespace Sodao.FastSocket.Server.Command { internal class NamespaceMarker { } }
namespace Sodao.FastSocket.Server.Protocol { internal class NamespaceMarker { } }
namespace Sodao.FastSocket.Client { internal class NamespaceMarker { } }
namespace Sodao.FastSocket.Client.Protocol { internal class NamespaceMarker { } }
namespace Sodao.FastSocket.Client.Command { internal class NamespaceMarker { } }
