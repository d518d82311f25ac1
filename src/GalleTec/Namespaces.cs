// Framework namespaces that files import: GalleTec.Web, GalleTec.Mainmenu, GalleTec.UGUI, GalleTec.Events, GalleTec.Data.
namespace GalleTec.Web { }
namespace GalleTec.Mainmenu { }
namespace GalleTec.UGUI { }
namespace GalleTec.Events { }
namespace GalleTec.Data { }
