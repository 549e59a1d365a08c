using System;
using UnityEngine;
using UnityEngine.UI;

namespace VelraDor.UI
{
    public class ChangeNamePopup : MonoBehaviour
    {
        [SerializeField] private InputField inputField;

        [SerializeField] private GameObject loadingScreen;

        LeaderboardsUserManager leaderboardUserManager;
        private Action leaderboardsRefresh;

        /// <summary>
        /// Reloads the stored name each time the popup opens, discarding any unsaved edit.
        /// </summary>
        private void OnEnable()
        {
            leaderboardUserManager = LeaderboardsManager.LeaderboardUserManager;
            inputField.text = leaderboardUserManager.GetPlayerName();
        }

        public void OnInputFieldValueChanged()
        {
            // Setting the text from within the value-changed handler strips disallowed characters
            // as they are typed or pasted.
            this.inputField.text = RemoveNotAllowedCharacters(this.inputField.text);
        }

        public void OnButtonChangeNameClicked()
        {
            if(IsNameValid(inputField.text))
            {
                // The callback closes the popup on success; on failure the field shows an error
                // text instead.
                leaderboardUserManager.ChangeName(this.inputField.text, (bool res) => {
                    OnSetPlayerDisplayNameResult(res);
                });
                loadingScreen.SetActive(true);
            }
            else
            {
                // The error text replaces the player's input, so they must retype the name. It is
                // set past the value-changed filter, which would make it a valid name.
                this.inputField.SetTextWithoutNotify("INVALID_NAME");
            }
        }

        public void OnBackButtonClicked()
        {
            this.gameObject.SetActive(false);
        }

        public void OnChangeNamePopupShowClicked()
        {
            this.gameObject.SetActive(true);
        }

        //Response from changing display name
        private void OnSetPlayerDisplayNameResult(bool result)
        {
            if(result)
            {
                this.gameObject.SetActive(false);
                loadingScreen.SetActive(false);
            }
            else
            {
                this.inputField.SetTextWithoutNotify("NO_CONNECTION");
                loadingScreen.SetActive(false);
            }
        }


        private string RemoveNotAllowedCharacters(string s)
        {
            // Letters, digits, space and " -|*^@&" only; the hash's message format uses ',' and
            // ':' as separators, and neither can reach it through this field.
            string allowedCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ" 
                + "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToLower() + "0123456789" + " -|*^@&";

            char[] charArray = s.ToCharArray();

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for(int i = 0 ; i < charArray.Length ; i++)
            {
                if(allowedCharacters.Contains(charArray[i].ToString()))
                {
                    sb.Append(charArray[i]);
                }
            }

            return sb.ToString();           
        }

        private bool IsNameValid(string nameString)
        {
            // Only allowed characters, so an error text is never sent. The limit counts UTF-16
            // units; since only ASCII is allowed, that equals the number of characters, e.g. "Bob"
            // passes and "Al" fails.
            return (nameString == RemoveNotAllowedCharacters(nameString) && nameString.Length >= 3 && nameString.Length <= 16);
        }
    }
}
