/*
 * Holds the page addresses that the Menu object's OpenSocNetwork, OpenStore and DeveloperPage
 * calls hand to Application.OpenURL, as the tests check.
 */
namespace CarsBattleRoyal
{
    public static class GameContstants
    {
        public const string FacebookPage = "https://www.facebook.com/";
        public const string VKPage = "https://vk.com/";
        public const string GooglePlayPage = "https://play.google.com/store/apps";
        public const string DeveloperPageGooglePlay = "https://play.google.com/store/apps/developer";
    }
}
