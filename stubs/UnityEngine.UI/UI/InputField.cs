// Stands in for UnityEngine.UI.InputField (Unity UI): holds the typed text (cut to
// characterLimit), shows it in textComponent, raises onValueChanged on a change and onEndEdit
// when editing ends. While focused and selected it takes the frame's Input.inputString as typed
// keys, each checked against the content type.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Input Field", 103)]
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler, IUpdateSelectedHandler
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public enum LineType
        {
            SingleLine,
            MultiLineSubmit,
            MultiLineNewline
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;

        private bool _focused;
        private bool _allSelected;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set { m_LineType = value; }
        }

        public bool multiLine
        {
            get { return m_LineType != LineType.SingleLine; }
        }

        public bool readOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        /// <summary>
        /// 0 means no limit; a lower limit cuts the text held now.
        /// </summary>
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                    text = m_Text.Substring(0, m_CharacterLimit);
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public bool isFocused
        {
            get { return _focused; }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        public void SetTextWithoutNotify(string input)
        {
            SetText(input, false);
        }

        private void SetText(string value, bool sendCallback)
        {
            if (value == null)
                value = string.Empty;
            if (!multiLine)
                value = value.Replace("\n", "").Replace("\r", "");
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
                value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value)
                return;
            m_Text = value;
            UpdateLabel();
            if (sendCallback)
                m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>
        /// The label shows the text (as asterisks for a password) and the placeholder shows only
        /// while the text is empty.
        /// </summary>
        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
            {
                m_TextComponent.text = m_ContentType == ContentType.Password || m_ContentType == ContentType.Pin
                    ? new string('*', m_Text.Length)
                    : m_Text;
            }
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        /// <summary>
        /// Focuses at once; Unity defers activation to the next update and may open the touch
        /// keyboard.
        /// </summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || m_ReadOnly)
                return;
            _focused = true;
            _allSelected = true;
        }

        public void DeactivateInputField()
        {
            if (!_focused)
                return;
            _focused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            ActivateInputField();
        }

        /// <summary>
        /// The keys typed this frame: the first key replaces the text that focusing selected,
        /// Backspace deletes, Return ends the edit (or starts a new line where newlines are
        /// allowed), any other character is added if the content type takes it and the limit
        /// leaves room.
        /// </summary>
        public virtual void OnUpdateSelected(BaseEventData eventData)
        {
            if (!_focused)
                return;
            foreach (char c in Input.inputString)
            {
                if ((c == '\n' || c == '\r') && m_LineType != LineType.MultiLineNewline)
                {
                    DeactivateInputField();
                    return;
                }
                if (m_ReadOnly)
                    continue;
                string before = _allSelected ? string.Empty : m_Text;
                if (c == '\b')
                {
                    _allSelected = false;
                    text = before.Length == 0 ? before : before.Substring(0, before.Length - 1);
                    continue;
                }
                char v = m_CharacterLimit > 0 && before.Length >= m_CharacterLimit ? (char)0 : Validate(before, c);
                if (v == 0)
                    continue;
                _allSelected = false;
                text = before + v;
            }
        }

        // The character as the content type lets it be typed after text, or 0 when it may not.
        private char Validate(string text, char c)
        {
            int pos = text.Length;
            switch (m_ContentType)
            {
                case ContentType.IntegerNumber:
                case ContentType.Pin:
                    if (char.IsDigit(c) || (c == '-' && pos == 0 && m_ContentType == ContentType.IntegerNumber))
                        return c;
                    return (char)0;
                case ContentType.DecimalNumber:
                    if (char.IsDigit(c) || (c == '-' && pos == 0) || (c == '.' && !text.Contains(".")))
                        return c;
                    return (char)0;
                case ContentType.Alphanumeric:
                    return (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') ? c : (char)0;
                case ContentType.Name:
                    // Words start with a capital; one space between them.
                    if (char.IsLetter(c))
                        return pos == 0 || text[pos - 1] == ' ' ? char.ToUpper(c) : char.ToLower(c);
                    return c == ' ' && pos > 0 && text[pos - 1] != ' ' ? c : (char)0;
                case ContentType.EmailAddress:
                    if (char.IsLetterOrDigit(c) || "!#$%&'*+-/=?^_`{|}~".IndexOf(c) >= 0)
                        return c;
                    if (c == '@')
                        return text.Contains("@") ? (char)0 : c;
                    return c == '.' && pos > 0 && text[pos - 1] != '.' ? c : (char)0;
                default:
                    return c;
            }
        }

        /// <summary>
        /// Unity's OnSubmit only starts editing when the field is not focused; this stub also ends
        /// the edit when it is.
        /// </summary>
        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (_focused)
                DeactivateInputField();
            else
                ActivateInputField();
        }
    }
}
