/*
 * A chapter entry in a list: SetInfo stores an id and shows the text looked up for it, and the
 * button callback forwards each click to clickHandler with this item as sender.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Localization;
using System;

namespace ME.UI
{
public class WalkerBookChapterItem : MonoBehaviour
{
	public EventHandler clickHandler;

	public Text nameText;
	public Transform buttonImage;

	private int _id;
	public int id{
		get{
			return _id;
		}
	}

	void OnEnable()
	{
		this.buttonImage.localScale = Vector3.one;
	}

	public void SetInfo(int id)
	{
		_id = id;
		this.nameText.text = Strings.GetWalkerBookVars(id,"text");
	}

	public void OnClickChapterButton()
	{
		if(clickHandler != null)
			clickHandler(this,null);
	}
}
}
