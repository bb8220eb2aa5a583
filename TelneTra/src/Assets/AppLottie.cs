/*
 * Holds the file name of the Lottie animation used as the loading indicator.
 */
namespace TelneTra.Assets
{
    public static class AppLottie
    {
        public static string LoadingLottie { get; } = "LanlavikLoader.json";
    }
}
