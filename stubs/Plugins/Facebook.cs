// Stand-in for the Facebook SDK: the game only imports the Facebook.Unity namespace and calls nothing
// in it, so the namespace exists with no public members.
namespace Facebook.Unity
{
    internal static class FacebookStandIn
    {
    }
}
