/*
 * Fills one leaderboard row: it tints the row image when the name matches the current player's
 * name or GUID, shows a name label and shows the score text. Each step skips any label or image
 * that is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Leaderboards
{
    public class LeaderboardEntryUIScript : MonoBehaviour
    {
        public Text NameText;
        public Text ScoreText;

        public Image Image;
        private string m_PlayerId;

        public void SetValues(string playerName,string shortText, string score, string playerId)
        {
            m_PlayerId = playerId;
            
            // A row matches by display name or by GUID.
            if(playerName == Player.Current.PlayerName || playerName == Player.Current.PlayerGuid)
            {
                if(Image!= null)
                { 
                    Image.color = new Color32(58, 196, 255, 255);
                }
            }

            if (!string.IsNullOrEmpty(shortText))
            { 
                // Shows only the text before the first '-', so "Ann-extra" shows "Ann"; when short
                // text exists, playerName is not shown.
                var parts = shortText.Split(new char[] { '-' });

                if (NameText != null)
                {
                    NameText.text = parts[0];
                }
            }
            else if (NameText!= null)
            {
                NameText.text = playerName;
            }

            if (ScoreText != null)
            {
                ScoreText.text = score;
            }
        }

        public void Click()
        {

        }
    }
}
