// Namespaces that first-commit files import and that hold nothing yet.
namespace Fingerprint { }
namespace LS.Controls { }
namespace LS.Models.Requests { }
namespace LS.Utils { }
namespace Ralvorix.Control { }
namespace Resources { }
