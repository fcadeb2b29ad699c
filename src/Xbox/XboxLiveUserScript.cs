/*
 * A sign-in UI component whose status getters return fixed values: no Xbox Live connection, not
 * signed in, and internet available. Start hides its own GameObject, and Unity sends no Update to
 * an inactive object, so the label and loading updates run only after something shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Xbox
{
    public class XboxLiveUserScript : MonoBehaviour
    {
        public string LoggedInUser = "Click to sign in";

        public Button LoginButton;
        public Text LoginButtonText;

        public GameObject PlayerLoadingText;
        /// <summary>
        /// Static, so any code can set it; Update mirrors it onto PlayerLoadingText.
        /// </summary>
        public static bool IsPlayerLoading;

        // Use this for initialization
        void Start()
        {
            gameObject.SetActive(false);

            if (PlayerLoadingText != null)
            {
                PlayerLoadingText.gameObject.SetActive(false);
            }
        }

        public void LogInButtonClicked()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            if (LoginButtonText != null)
            {
                // GetUsersGamerTag returns Click to sign in, so the label text stays the same.
                LoginButtonText.text = GetUsersGamerTag();
            }

            if (PlayerLoadingText != null)
            {
                PlayerLoadingText.gameObject.SetActive(IsPlayerLoading);
            }
        }

        private string GetUsersGamerTag()
        {
            return "Click to sign in";
        }

        public static bool HasActiveConnectionToXboxLive
        {
            get
            {
                return false;
            }
        }

        public static bool IsSignedInToXboxLive
        {
            get
            {
                return false;
            }
        }

        public static bool HasInternetConnection
        {
            get
            {
                return true;
            }
        }
    }
}
