/*
 * Displays one player item in a Unity UI slot. SetItem binds the item: a null item hides the slot;
 * otherwise it loads the icon and quality-frame sprites, writes the count label, and resets the
 * equip badge, the profession badge and the press-scale tween. SetEquipState and
 * SetProfessionImage read the bound item, so they only make sense after SetItem. ShowEffect fades
 * the CanvasGroup alpha over half a second of real time. OnClick passes the slot itself to
 * clickHandler subscribers.
 */
namespace ME.UI
{
        using ME;
        using UnityEngine;
        using UnityEngine.UI;
        using System.Collections;
        using ME.Entity;

        public class UIItemTemplate : MonoBehaviour
        {
                /// <summary>
                /// Raised only from OnClick, with this slot as the argument; nothing happens when
                /// there are no subscribers.
                /// </summary>
                public event System.Action<UIItemTemplate> clickHandler;

                public Button button;
                public Image backgroundImage;
                public Image iconImage;
                public Image specularImage;
                public Image qualityImage;
                public Image equipedImage;
                public GameObject professionGo;
                public Image professionImage;
                public Text count;
                public CanvasGroup canvasGroup;
                public TweenScale tween;
                public PlayerItemBase item { get; private set; }

                /// <summary>
                /// The getter reads only button.enabled, while the setter also toggles raycast
                /// blocking and interactability, so a false value stops the whole group from taking
                /// input.
                /// </summary>
                public bool isInteractable
                {
                        get
                        {
                                return button.enabled;
                        }

                        set
                        {
                                canvasGroup.blocksRaycasts = value;
                                canvasGroup.interactable = value;
                                button.enabled = value;
                        }
                }

                public bool isShowBackground
                {
                        get
                        {
                                return backgroundImage.gameObject.activeSelf;
                        }

                        set
                        {
                                backgroundImage.gameObject.SetActive(value);
                        }
                }

                public bool isShowProfession
                {
                        get
                        {
                                return professionGo.activeSelf;
                        }

                        set
                        {
                                professionGo.SetActive(value);
                        }
                }

                public void SetItem(PlayerItemBase item)
                {
                        this.item = item;

                        // The item field is already cleared at this point, but the sprites and
                        // text from the previous item stay on the hidden object.
                        if (item == null)
                        {
                                gameObject.SetActive(false);
                                return;
                        }

                        gameObject.SetActive(true);
                        iconImage.sprite = AtlasFinder.LoadSprite(item.icon);
                        qualityImage.sprite = AtlasFinder.LoadSprite(UIUtils.QualityMatchFrame(item.quality));

                        // A count of 3 gives "x3"; a count of 1 or less leaves the label empty.
                        count.text = item.count > 1 ? "x" + item.count : string.Empty;

                        equipedImage.gameObject.SetActive(false);
                        professionGo.gameObject.SetActive(false);

                        // The tween range comes from the scale at bind time: a scale of 1 gives a
                        // range from 1 to 0.9.
                        tween.@from = transform.localScale;
                        tween.to = transform.localScale * 0.9f;

                        // Stops any running fade so it cannot keep changing alpha for the new
                        // item; alpha stays where that fade left it.
                        StopAllCoroutines();
                }

                public void SetEquipState()
                {
                        PlayerEquip equip = item as PlayerEquip;
                        // The badge is shown only for a PlayerEquip whose who is set; any other
                        // item type hides it.
                        equipedImage.gameObject.SetActive(equip != null && equip.who != null);
                }

                public void SetProfessionImage()
                {
                        PlayerEquip equip = item as PlayerEquip;
                        // Items that are not equipment leave the badge as SetItem left it, which
                        // is hidden.
                        if (equip != null)
                        {
                                professionImage.sprite = UIUtils.GetProfessionSmallSprite(equip.data.reqClass);
                                professionGo.gameObject.SetActive(true);
                        }
                }

                public void SetSize(Vector2 size)
                {
                        // The as cast yields null if the transform is not a RectTransform.
                        RectTransform tr = transform as RectTransform;
                        tr.sizeDelta = size;
                }

                public void SetCountVisible(bool isVisible)
                {
                        // Passing true does not bring the text back; only SetItem rewrites it.
                        if (!isVisible)
                        {
                                count.text = string.Empty;
                        }
                }

                public void ShowEffect(bool isFromZeroToOne)
                {
                        // Unity cannot start a coroutine on an inactive object, so alpha is left
                        // unchanged here.
                        if (!gameObject.activeInHierarchy)
                        {
                                return;
                        }

                        StartCoroutine(_ShowEffect(isFromZeroToOne));
                }

                IEnumerator _ShowEffect(bool isFromZeroToOne)
                {
                        // Real time keeps the fade running at the same pace when Time.timeScale is
                        // changed or zero.
                        var startTime = Time.realtimeSinceStartup;
                        var duration = 0.5f;
                        var elapsedTime = 0f;

                        var from = isFromZeroToOne ? 0f : 1f;
                        var to = isFromZeroToOne ? 1f : 0f;

                        while (elapsedTime < duration)
                        {
                                // When fading in, alpha is 0.5 at 0.25 seconds; the first frame
                                // always shows the start value.
                                canvasGroup.alpha = Mathf.Lerp(from, to, elapsedTime / duration);
                                yield return 1;

                                elapsedTime = Time.realtimeSinceStartup - startTime;
                        }

                        // The last lerp inside the loop can stop short of the target, so the end
                        // value is set exactly.
                        canvasGroup.alpha = to;
                }

                public void OnClick()
                {
                        if (clickHandler != null)
                        {
                                clickHandler(this);
                        }
                }
        }
}
