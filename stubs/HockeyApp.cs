// Stand-in for the HockeyApp SDK (HockeyApp, HockeyApp.iOS): the game imports it but calls nothing from it.
namespace HockeyApp.iOS { }
