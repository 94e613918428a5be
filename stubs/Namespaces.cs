// Namespaces that the scripts import and use nothing from.
namespace DG.Tweening { }
namespace SRF { }
namespace Mimenia.SDK.DebugTools { }
namespace Mimenia.SDK.Saves { }
namespace Mimenia.SDK.Data { }
namespace Mimenia.SDK.Utils { }
namespace Mimenia.SDK.WebService { }
