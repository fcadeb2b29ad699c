/*
 * Platform feature set that reports the name "PC", no live tiles and support for quality settings.
 * The live tile and rating calls do nothing. The sharing calls open a browser page with the
 * message put into the URL.
 */
using Assets.PlatformFeatures.Interfaces;
using UnityEngine;

namespace Assets.PlatformFeatures.EditorPhoneFeatures
{
    public class EditorPlatformFeatureProvider : IPlatformFeatureProvider
    {

        public string PlatformName
        {
            get { return "PC"; }
        }

        public bool SupportsLiveTiles
        {
            get { return false; }
        }

        public bool SupportsQualitySettings
        {
            get { return true; }
        }

        public void CreateLiveTile()
        {
        }

        public void RateApplication()
        {
        }

        public void UpdateLiveTile()
        {
        }

        public void SendMesageToTwitter(string message)
        {
            string twitterUrl = "https://twitter.com/intent/tweet?text=";
            // The escaped message is the last query value, so nothing is appended after it.
            Application.OpenURL(string.Format("{0}{1}", twitterUrl, WWW.EscapeURL(message)));
        }

        public void SendMessageToFacebook(string message)
        {
            string facebookUrl = "https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&caption=";
            string facebookUrlTwo = "&link=https://www.microsoft.com/store/apps/9NBLGGH2KDHL&redirect_uri=https://www.selrolin.example/";
            // The message sits between the caption key and the fixed link parameters, so it is
            // escaped to stop an & inside it from starting a new parameter.
            Application.OpenURL(string.Format("{0}{1}{2}", facebookUrl, WWW.EscapeURL(message), facebookUrlTwo));
        }

        public void ShowOtherApplications()
        {
            Application.OpenURL("http://www.windowsphone.com/en-us/search?q=selrolin");
        }
    }
}
