// Namespaces the apps' files import but that hold nothing they use (device-library
// namespaces of the original platform): declared empty so those using lines compile.
namespace Common.Math { }
namespace Core.Config { }
namespace Core.Data { }
namespace Core.Display.Icons { }
namespace Core.Geo { }
namespace Core.Imaging { }
namespace Core.Interactions { }
namespace Core.IO { }
namespace Core.Logging { }
namespace Core.Measurement { }
namespace Core.Progress { }
namespace Core.Prompts { }
namespace Core.TextBoxes { }
namespace GHI.OSHW.Hardware.ChipFactory { }
namespace Microsoft.SPOT.Input { }
namespace Microsoft.SPOT.Presentation.Controls { }
namespace Microsoft.SPOT.Presentation.Media { }
namespace Microsoft.SPOT.Presentation.Shapes { }
namespace Microsoft.SPOT.Touch { }
namespace UI.IO.Devices { }
namespace UI.Measurements { }
