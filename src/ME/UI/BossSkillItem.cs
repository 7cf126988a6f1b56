/*
 * Dresses a boss skill or buff slot. The icon comes from the data. The back and head images come
 * from the show-mode flags, giving a predict look, a relative look, or a plain back with the head
 * hidden. Both SetInfo overloads follow the same steps for their own data type, and null data
 * leaves the slot as it was.
 */
#region Using

using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ME.UI
{
    public class BossSkillItem : MonoBehaviour
    {
        public Image back;
        public Image head;
        public Image icon;

        public void SetInfo(SkillData data)
        {
            if (data == null)
            {
                return;
            }
            icon.sprite = AtlasFinder.LoadSprite(data.icon);

            // The flags are tested in order, so data with both PredictSpell and RelativeSpell set
            // gets the predict look.
            if ((data.showMode & ESkillShowMode.PredictSpell) != 0)
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss预言技能底板");
                head.sprite = AtlasFinder.LoadSprite("图鉴boss预言技能装饰");
            }
            else if ((data.showMode & ESkillShowMode.RelativeSpell) != 0)
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss遗产技能底板");
                head.sprite = AtlasFinder.LoadSprite("图鉴boss遗产技能装饰");
            }
            else
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss普通技能底板");
                // The plain case has no head decoration, so the head object is switched off
                // instead of being given a sprite.
                head.gameObject.SetActive(false);
            }
            // SetNativeSize resizes each image to the pixel size of its new sprite.
            back.SetNativeSize();
            head.SetNativeSize();
        }

        public void SetInfo(BuffData data)
        {
            if (data == null)
            {
                return;
            }
            icon.sprite = AtlasFinder.LoadSprite(data.icon);
            // This uses the same precedence as the skill overload: PredictBuff is checked before
            // RelativeBuff.
            if ((data.showMode & EBuffShowMode.PredictBuff) != 0)
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss预言技能底板");
                head.sprite = AtlasFinder.LoadSprite("图鉴boss预言技能装饰");
            }
            else if ((data.showMode & EBuffShowMode.RelativeBuff) != 0)
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss遗产技能底板");
                head.sprite = AtlasFinder.LoadSprite("图鉴boss遗产技能装饰");
            }
            else
            {
                back.sprite = AtlasFinder.LoadSprite("图鉴boss普通技能底板");
                head.gameObject.SetActive(false);
            }
            back.SetNativeSize();
            head.SetNativeSize();
        }
    }
}
