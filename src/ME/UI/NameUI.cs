/*
 * Name-entry dialog: the player types or randomly picks a name, and ConfirmName validates it,
 * sends it, applies it locally and closes the dialog. Random names come from two newline-separated
 * text assets, parsed once in Awake and chosen by the main soldier's sex. Each input change clips
 * the text to the field's character limit, counting characters above 0x7F as two units.
 */
namespace ME.UI
{
    using ME;
    using ME.Entity;
    using ME.Localization;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using pelvavio;
    using pelvavio.game;
    using UnityEngine;
    using UnityEngine.UI;

    public class NameUI : Frame
    {
        public InputField inputField;
        public TextAsset maleText;
        public TextAsset femaleText;
        private string[] _maleList;
        private string[] _femaleList;
        private Sex _mainSoliderSex;

        /// <summary>
        /// Empty input is rejected before the forbidden-word scan. On success the local name is set
        /// right after the request is sent, without waiting for a reply. The main UI, if open,
        /// refreshes its label before this dialog closes.
        /// </summary>
        public void ConfirmName()
        {
            string text = this.inputField.text;
            if (string.IsNullOrEmpty(text))
            {
                Messages.Show(StringProvider.LoadString("ui", "取名界面", "@名字为空提示"));
            }
            else if (!this.isNameLegal(text))
            {
                Messages.Show(StringProvider.LoadString("ui", "取名界面", "@名字非法提示"));
            }
            else
            {
                GameConnection.Send(new MessageChangeNameReq { name = text });
                PlayerManager.mainPlayer.SC_SetName(text);
                MainUI target = UIManager.Find("主界面") as MainUI;
                if (target != null)
                {
                    target.RefreshPlayerName();
                }
                base.DestoryUI();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            this._maleList = this._FillTextList(this.maleText);
            this._femaleList = this._FillTextList(this.femaleText);
            this._mainSoliderSex = PlayerManager.mainSoldier.socket;
        }

        /// <summary>
        /// Returns null for a missing or empty asset, which RandomName treats as an empty list.
        /// Each '\n' closes a line and '\r' is dropped, so CRLF files split the same way.
        /// Characters after the last newline are not added, and blank lines become empty names.
        /// </summary>
        private string[] _FillTextList(TextAsset asset)
        {
            if ((asset == null) || string.IsNullOrEmpty(asset.text))
            {
                return null;
            }
            string str = asset.text;
            StringBuilder stringBuilder = Strings.GetStringBuilder();
            int length = str.Length;
            LinkedList<string> list = new LinkedList<string>();
            for (int i = 0; i < length; i++)
            {
                char ch = str[i];
                if (ch == '\n')
                {
                    list.AddLast(stringBuilder.ToString());
                    stringBuilder.Length = 0;
                }
                else if (ch != '\r')
                {
                    stringBuilder.Append(ch);
                }
            }
            Strings.DropStringBuilder(stringBuilder);
            string[] array = new string[list.Count];
            list.CopyTo(array, 0);
            return array;
        }

        public void OnInputFieldChange()
        {
            this.labelLengthLimit();
        }

        public void RandomName()
        {
            string str = string.Empty;
            // Any sex other than female uses the male list. With no usable list, the field is
            // cleared.
            string[] strArray = (this._mainSoliderSex != Sex.enmSex_Female) ? this._maleList : this._femaleList;
            if ((strArray != null) && (strArray.Length > 0))
            {
                str = strArray[UnityEngine.Random.Range(0, strArray.Length)];
            }
            this.inputField.text = str;
            this.inputField.enabled = false;
            this.inputField.enabled = true;
        }

        /// <summary>
        /// Checks each configured forbidden string as a substring: with forbidden "ab", the name
        /// "xaby" is rejected. The callback records a hit in the captured flag and returns true for
        /// it.
        /// </summary>
        private bool isNameLegal(string name)
        {
            bool isForbiddenName = false;
            GameData.ForEachForbiddenStrs((Func<string, bool>) (forbiddenName => {
                if (name.IndexOf(forbiddenName) >= 0) {
                    isForbiddenName = true;
                    return true;
                }
                return false;
            }));
            return !isForbiddenName;
        }

        /// <summary>
        /// Walks the text adding 1 per ASCII character and 2 per wider one, and stops at the first
        /// character that pushes the total past characterLimit. That character and everything after
        /// it are cut. Example with limit 6 and "ab中文c": the totals are 1, 2, 4, 6, 7, so the text
        /// becomes "ab中文".
        /// </summary>
        private void labelLengthLimit()
        {
            int narrowCount = 0;
            int wideCount = 0;
            int index = 0;
            for (int i = 0; i < this.inputField.text.Length; i++)
            {
                if (this.inputField.text[i] > '\x007f')
                {
                    wideCount++;
                }
                else
                {
                    narrowCount++;
                }
                if ((narrowCount + (wideCount * 2)) > this.inputField.characterLimit)
                {
                    index = i;
                    break;
                }
            }
            if ((narrowCount + (wideCount * 2)) > this.inputField.characterLimit)
            {
                this.inputField.text = this.inputField.text.Substring(0, index);
            }
        }
    }
}
