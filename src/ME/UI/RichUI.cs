/*
 * Shows a dialog that prices an action in gems and, on confirm, raises ConfirmHandle; after Init,
 * the subscribed handler ends the soldier prototype's upgrade. Init turns the remaining cooling
 * time into a single gem entry and passes it to SetLackSourceInfo. SetLackSourceInfo builds one
 * MaterialItem per entry, totals the gem cost and sets canDo by comparing that total with an
 * integer read from the main player. OnConfirmDoSomething raises ConfirmHandle only when canDo
 * holds. Close clears every handler, so handlers must be added again after each Close.
 */
using System;
using System.Collections.Generic;
using ME.UI;
using UnityEngine;
using UnityEngine.UI;
using ME.Localization;
using ME.Entity;
using pelvavio;

namespace ME.UI
{
public class RichUI : BuildingUI
{
    public Text title;
    public Text content;

    public MaterialItem sourceItem;
    public Transform sourceParent;

    public Text costDiamond;

    public event EventHandler ConfirmHandle;

    public string _title 
    {
        set
        {
            title.text = value;
        }
    }
    public string _content
    {
        set
        {
            content.text = value;
        }
    }
    public object _object { get;set; }

    /// <summary>
    /// Running gem total. SetLackSourceInfo and SetLackTimeInfo only add to it and nothing resets
    /// it, so calling both, or one of them twice, sums the costs.
    /// </summary>
    int _diamondValue;

    bool canDo;

    List<ParticleSystem> p = new List<ParticleSystem>();

    protected override void Start()
    {
        base.Start();
        SetParticleActive(false);
    }

    public override void Init()
    {
        base.Init();
        int value = PlayerManager.mainPlayer.FindCoolingUpgrade(soldier.prototype).remain;
        List<ClientKeyValue> list = new List<ClientKeyValue>();
        list.Add(new ClientKeyValue() { key = 303, value = GameTime.TimeToGem(value) });
        SetLackSourceInfo(list);

        // The subscription lasts only until Close, which sets ConfirmHandle to null, so a reused
        // dialog needs Init again before confirm does anything.
        ConfirmHandle += OnUpgradeBuilding;
    }

    void OnUpgradeBuilding(object ob, EventArgs ar)
    {
		soldier.prototype.TryEndUpgrade ();
    }


    public void SetLackSourceInfo(List<ClientKeyValue> source)
    {
        if (source == null)
            return;
        for (int i = 0, j = source.Count; i < j; i++)
        {
            // Each entry gets its own MaterialItem placed at the local origin of sourceParent.
            var m = Instantiate(sourceItem);
            m.SetMaterialInfo((int)source[i].key, (int)source[i].value);
            m.transform.SetParent(sourceParent);
            m.transform.localPosition = Vector3.zero;

            // Key 303 entries already hold a gem amount, since Init stores a TimeToGem result
            // there, so they are added unchanged; every other key is converted by
            // GetGemForResource.
            if (source[i].key == 303)
            {
                _diamondValue += (int)source[i].value;
            }
            else
            {
                _diamondValue += GameTransaction.GetGemForResource((int)source[i].key, (int)source[i].value);
            }
        }

        int diamond = PlayerManager.mainPlayer.GetInteger("钻石数量");
        // canDo is decided only here and in SetLackTimeInfo, so a later change to the player's
        // balance is not seen until one of them runs again.
        canDo = diamond >= _diamondValue;

        costDiamond.text = _diamondValue.ToString();
    }

    /// <summary>
    /// 倒计时直接消除的情况
    /// </summary>
    public void SetLackTimeInfo(int time)
    {
        _diamondValue += GameTime.TimeToGem(time);

        int diamond = PlayerManager.mainPlayer.GetInteger("钻石数量");
        canDo = diamond >= _diamondValue;

        costDiamond.text = _diamondValue.ToString();
    }

    public void OnConfirmDoSomething()
    {
        // When the cost cannot be paid, the dialog stays open and shows a localized message, and
        // ConfirmHandle is not raised.
        if (!canDo)
        {
			Messages.Show (StringProvider.LoadString ("ui", "@资源不足"));
            return;
        }
        if (ConfirmHandle != null)
            ConfirmHandle(_object, EventArgs.Empty);

        Close();
    }

    public void OnCancleDoSomething()
    {
        Close();
    }

    public override void Close()
    {
        base.Close();
        SetParticleActive(true);
        ConfirmHandle = null;
    }


    void SetParticleActive(bool isActive)
    {
        for (int i = 0, j = p.Count; i < j; i++)
        {
            p[i].gameObject.SetActive(isActive);
        }
    }
}
}
