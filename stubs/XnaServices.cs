// Stand-in for the XNA namespaces MonoGame 3.8 dropped (GamerServices, Net, Storage): the game imports them but calls nothing from them.
namespace Microsoft.Xna.Framework.GamerServices { }
namespace Microsoft.Xna.Framework.Net { }
namespace Microsoft.Xna.Framework.Storage { }
