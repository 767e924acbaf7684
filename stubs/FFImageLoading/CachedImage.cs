// Stand-in for the Xamarin.FFImageLoading.Forms package, which is not served here: a plain
// Xamarin.Forms Image.
namespace FFImageLoading.Forms
{
    public class CachedImage : Xamarin.Forms.Image
    {
    }
}
