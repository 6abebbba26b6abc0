// Stand-in for the SocialConnector plug-in (the phone's share sheet, which can't be had here):
// Share prints the text, the URL and the image path it was given.
using UnityEngine;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static void Share(string text, string url, string textureUrl) =>
            Engine.Print("[share] text=" + text?.Trim() + " url=" + url?.Replace("\n", " ").Trim() + " image=" + (textureUrl ?? "none"));
    }
}
