// Stand-in for the Facebook SDK for Unity: the game imports the namespace and calls nothing from it;
// sign-in goes through GalleTec.FBAPI.
namespace Facebook.Unity
{
}
