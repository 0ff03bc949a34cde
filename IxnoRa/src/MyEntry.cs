using Xamarin.Forms;

namespace CustomRenderer
{
    /// <summary>
    /// The app's text entry. Its look comes from the platform renderers.
    /// </summary>
    public class MyEntry : Entry
    {
    }
}
