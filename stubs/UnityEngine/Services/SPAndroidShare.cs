// Stand-in for the screenshot-share plugin (an Android share sheet, not rebuilt): it prints what it
// would share.
using UnityEngine;

namespace StuckPixel
{
    public static class SPAndroidShare
    {
        public static bool CheckPermissions() => true;
        public static void AskPermission() => Engine.Output("[share] ask permission");
        public static void ShareScreenshot(string subject, string text, bool includeText, bool chooser) =>
            Engine.Output("[share] screenshot: " + subject + " / " + text);
    }
}
