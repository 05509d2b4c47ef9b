// Stand-in for SA.Review and HOTween (Holoville.HOTween): imported by the scripts, nothing in them called.
namespace SA.Review
{
    public class ReviewRequest
    {
    }
}

namespace Holoville.HOTween
{
    public class Tweener
    {
    }
}
