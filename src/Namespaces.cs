// Namespaces the first commit imports that hold nothing in this program (the framework's two are
// declared here: an empty namespace of a referenced assembly is not visible).
namespace kairo.unity.core { }
namespace kairo.unity.framework { }
namespace input { }
namespace connect { }
namespace game.battle { }
namespace chip { }
namespace status { }
namespace manager { }
namespace layout { }
namespace print { }
namespace purchase { }
