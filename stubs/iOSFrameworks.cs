// Stand-in for the iOS frameworks the game imports but calls nothing from: CoreFoundation, UserNotifications, CoreGraphics, CoreMedia, AudioToolbox, AVFoundation, GLKit, OpenGLES, CoreAnimation.
namespace CoreFoundation { }
namespace UserNotifications { }
namespace CoreGraphics { }
namespace CoreMedia { }
namespace AudioToolbox { }
namespace AVFoundation { }
namespace GLKit { }
namespace OpenGLES { }
namespace CoreAnimation { }
