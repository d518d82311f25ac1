// Namespaces the game's files import and nothing here declares; what those files use stands in the global namespace.
namespace CSProtocol.Constant { }
namespace CheerySportsProtocol { }
namespace SPORTSGAME.DAO { }
namespace GalnevexUtil { }
namespace DesignDefine { }
namespace UIDefine { }
namespace GameCharacterDefine { }
namespace Player { }
