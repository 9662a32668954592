// The app's localized strings live here on the phone; the page names the namespace and calls
// none of its members.
namespace CustomSystemSounds.Resources
{
}
