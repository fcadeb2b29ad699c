/*
 * Phone platform feature set that reports the name "Windows_Phone" and supports neither live tiles
 * nor quality settings. The live tile calls do nothing. Rating the app and browsing other
 * applications open store or search pages. The two sharing calls build a prefilled post URL from
 * the message.
 */
using Assets.PlatformFeatures.Interfaces;
using UnityEngine;

namespace Assets.PlatformFeatures.WindowsPhoneFeatures
{
    internal class WindowsPhonePlatformFeatureProvider : IPlatformFeatureProvider
    {

        public string PlatformName
        {
            get { return "Windows_Phone"; }
        }

        public bool SupportsLiveTiles
        {
            get { return false; }
        }

        public bool SupportsQualitySettings
        {
            get { return false; }
        }

        public void CreateLiveTile()
        {
        }

        public void UpdateLiveTile()
        {
        }

        public void RateApplication()
        {
            Application.OpenURL("https://www.microsoft.com/en-us/store/games/hitchhiker/9nblggh2kdhl");
        }

        public void SendMesageToTwitter(string message)
        {
            // Any exception raised while building or opening the URL is caught and discarded, so a
            // failed share returns normally and the player gets no message.
            try
            {
                string twitterUrl = "https://twitter.com/intent/tweet?text=";
                // The message is URL-encoded, so spaces or & in it stay part of the text.
                Application.OpenURL(string.Format("{0}{1}", twitterUrl, WWW.EscapeURL(message)));
            }
            catch
            {
                
            }
        }

        public void SendMessageToFacebook(string message)
        {
            try
            {
                string facebookUrl = "https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&caption=";
                string facebookUrlTwo = "&link=https://www.microsoft.com/en-us/store/games/hitchhiker/9nblggh2kdhl&redirect_uri=https://www.microsoft.com/store/apps/9NBLGGH2KDHL/";
                // Same layout as the other sharing call: the escaped message goes between the
                // caption key and the fixed link parameters.
                Application.OpenURL(string.Format("{0}{1}{2}", facebookUrl, WWW.EscapeURL(message), facebookUrlTwo));
            }
            catch
            {
               
            }
        }

        public void ShowOtherApplications()
        {
            Application.OpenURL("http://www.windowsphone.com/en-us/search?q=selrolin");
        }
    }
}
