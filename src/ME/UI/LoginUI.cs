/*
 * Drives the character-creation screen. It takes a default name and class from the
 * ActorStageController singleton, lets class toggles change the selection, and sends the typed
 * name to the stage when OK is pressed. Start subscribes to SelectionChanged so the name field
 * follows the selection, and OnDestroy unsubscribes. Before sending, IsPass strips characters the
 * input font cannot draw, rejects blank names, trims and collapses whitespace, and cuts names to
 * 18 characters, writing the cleaned text back into the field. Submission stays locked until the
 * stage reports failure through _OnFailed.
 */
using ME.Scene;
using ME.Localization;
using pelvavio;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{


    public class LoginUI : Frame
    {
        public InputField input;

        public Button button;

        public GameObject toggles;

        private ActorStageController _stage = null;

        private int _click = 0;//点击次数

        protected override void Start()
        {
            base.Start();

            // The class toggles are shown only when the CreateRoleByClass option is on.
            if (toggles != null) toggles.SetActive(GameInstance.GetOption(EGameOptions.CreateRoleByClass));

            _stage = ActorStageController.GetInstance();
            // Warrior is the initial class before any toggle is used.
            _stage.DoSelectClass(pelvavio.Profession.enmProfession_Warrior);
            _stage.SelectionChanged += _stage_SelectionChanged;

            // 默认名字
            string text = _stage.GetText();
            if (text.Length > 18)
            {
                //1、超过字数上限直接就截取输入框中的前18位
                text = text.Substring(0, 18);
            }
            input.text = text;
            OnOpen();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (_stage != null)
            {
                _stage.SelectionChanged -= _stage_SelectionChanged;
                _stage = null;
            }
        }

        private void _stage_SelectionChanged(object sender, EventArgs args)
        {
            string text = _stage.GetText();
            if (text.Length > 18)
            {
                //1、超过字数上限直接就截取输入框中的前18位
                text = text.Substring(0, 18);
            }
            input.text = text;

        }

        public void SelectClass(Toggle toggle)
        {
            // interactable is the inverse of isOn, so a toggle that is on cannot be clicked again.
            toggle.interactable = !toggle.isOn;

            int value = ME.Utils.Converter.Parse(toggle.name, 0); // value = [0, 1, 2, 3]
            // The toggle's name is parsed as an integer, with 0 passed as the fallback, and used
            // as a bit position. For example, a toggle named "2" selects Profession value 4.
            pelvavio.Profession profession = (pelvavio.Profession)(1 << value); // 映射到 [1, 2, 4, 8]
            _stage.DoSelectClass(profession);
            Debug.LogFormat("当前选择：{0}", profession);
        }

        bool _canSubmit = true;
        public void OnClickOK()
        {
            if (_canSubmit)
            {
                if (IsPass())
                {
                    button.interactable = false;
                    input.interactable = false;
                    // Controls stay locked after a send; in this class only _OnFailed unlocks
                    // them.
                    _canSubmit = false;
                    // Sends input.text, which IsPass has just rewritten with the cleaned name.
                    _stage.Send(input.text, _OnFailed);
                }
            }
        }

        private void _OnFailed(int code, string msg)
        {
            _canSubmit = true;

            button.interactable = true;
            input.interactable = true;
            Messages.Show(msg, EMessageType.Error);
        }

        public void ClickBackground()
        {
            _stage.OnClick();
        }

        /// <summary>
        /// 1、用户名是否合法  ：从程序角度添加限制不能全为空 + 不能存在不可显示的字符
        /// 2、字数是否超过限制
        /// </summary>
        private bool IsPass()
        {
            //1、用户名是否合法 防止向服务器传送出错代码
            //以下代码表示将原文本中‘\n’或者备选空格换掉不可显示统统替换为”“
            string text = input.text;
            int len = text.Length;
            Font font = input.textComponent.font;
            // Deletes in place while walking the string. After a Remove, the index stays put and
            // the length shrinks, so the character that slid into position i is checked next.
            for (int i = 0; i < len; )
            {
                char ch = text[i];

                //（这里的ch.isControl主要表示'\n'等等）             检查到ch这个字符串中是否有不可显示的字符-----------或者是用户输入文本中的代码字符
                if (char.IsControl(ch) || !font.HasCharacter(ch))
                {
                    text = text.Remove(i, 1);
                    len--;
                    continue;
                }
                ++i;
            }
            //2、判断字数块是否含有内容
            if (text == string.Empty)
            {
                Messages.Show(StringProvider.LoadString("ui", string.Empty, "@空用户名"), EMessageType.Error);
                return false;
            }
            else
            {
                //含有一些空格
                bool allWhiteSpaces = false;
                // allWhiteSpaces becomes true as soon as any non-whitespace character is found, so
                // false here means the name is only whitespace.
                for (int i = 0, imax = text.Length; i < imax; ++i)
                {
                    if (!char.IsWhiteSpace(text[i]))
                    {
                        allWhiteSpaces = true;
                        break;
                    }
                }
                if (!allWhiteSpaces)
                {
                    Messages.Show(StringProvider.LoadString("ui", string.Empty, "@空用户名"), EMessageType.Error);
                    input.text = string.Empty;//清空输入文本
                    return false;
                }

            }

            //2、判断是否超出字数限制
            if (text.Length > 18)
            {
                //2.1 超过字数限制就提示，然后将字符串截取
                Messages.Show(StringProvider.LoadString("ui", string.Empty, "@用户名超过上限"), EMessageType.Error);
                //此处对于空格进行了处理，要的效果是开头和结尾不能出现空格（截取用户名时要忽视空格）

                text = Trim(text);
                //检测完之后因为Trim了，现在的长度有可能小于文本原来的长度（长度大于18长度）
                if (text.Length > 18)
                {
                    //防止在超出长度上限并且检查不可显示字符时截取不可显示的数量将可显示的也截取的情况
                    text = text.Substring(0, 18);
                }
                // Over-long names still pass: the warning is shown, and the trimmed and cut name
                // is written back and then sent.
                input.text = text;
                return true;

            }
            else
            {
                //2.2 没超过也得进行检测输入检测，通过清除不可显示不合法的控制字符和空白(此处的空白我们认为是开头结尾不能出现空格，中间可以空格)字符来进行合法的检测
                //2.2.1先清除开头和结尾的空格
                text = Trim(text);
                input.text = text;
            }
            return true;
        }
        /// <summary>
        /// Removes whitespace at either end and any whitespace that is followed by more whitespace,
        /// so runs inside the name shrink to their last character. For example, "  a   b " becomes
        /// "a b". The index does not advance after a removal, and the end check uses the updated
        /// length.
        /// </summary>
        private string Trim(string value)
        {
            int length = value.Length;
            int index = 0;
            while (index < length)
            {
                if (char.IsWhiteSpace(value[index])
                 && (index == 0 || index == length - 1 || index + 1 < length && char.IsWhiteSpace(value[index + 1]))
                 )
                {
                    value = value.Remove(index, 1);
                    length--;
                }
                else
                {
                    ++index;
                }
            }
            return value;
        }
    }
}
