/*
 * Static helpers that UI screens call to turn game data into display values. Three methods collect
 * the main player's unequipped equipment under different filters and order it with
 * CompareEquipment. Others map quality, profession, part, scene, science and resource values to
 * sprite names, sprites, colors or localization keys, and some format numbers and durations.
 * ShowGrid reuses a caller-owned pool of item objects. The role-info helpers send a request and
 * open or configure the UI only when the reply for that session ID arrives. CreateButtonList and
 * CreateActionList apply the same per-source rules, so their lists line up index by index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ME;
using ME.Entity;
using ME.Scene;
using ME.UI;
using pelvavio;
using ME.Localization;

namespace ME.UI
{
public static class UIUtils
{
	/// <summary>
	/// Text and effect color pairs that callers choose between depending on whether a requirement
	/// is met; these are mutable static fields, so assigning one changes it for every caller.
	/// </summary>
	public static Color32 EnoughTextColor = new Color32( 255, 255, 255, 255 );
	public static Color32 LackTextColor = new Color32( 255, 40, 10, 255 );
	
	public static Color32 EnoughEffectColor = new Color32( 98, 105, 1, 255 );
	public static Color32 LackEffectColor = new Color32( 26, 26, 26, 255 );

	/// <summary>
	/// 装备对比排序
	/// </summary>
	/// <returns>-1：a;1：b;0：相同...</returns>
	/// <param name="a">PlayerEquip a</param>
	/// <param name="b">PlayerEquip b</param>
	public static int CompareEquipment( PlayerEquip a, PlayerEquip b )
	{
		// Ordering: higher quality first, then higher level, then part in the order Hand, Body,
		// Head, Neck, Ring, Accessory. Example: two Rare items at levels 5 and 8 give 1 for (level
		// 5, level 8), so the level 8 item sorts first.
		if( a.data.quality > b.data.quality ) return -1;
		if( a.data.quality < b.data.quality ) return 1;
		if( a.data.level > b.data.level ) return -1;
		if( a.data.level < b.data.level ) return 1;
		// Each pair of checks moves an item of this part ahead of any item of a later-listed or
		// unlisted part.
		if( a.data.part == EEquipPart.Hand && b.data.part != EEquipPart.Hand ) return -1;
		if( a.data.part != EEquipPart.Hand && b.data.part == EEquipPart.Hand ) return 1;
		if( a.data.part == EEquipPart.Body && b.data.part != EEquipPart.Body ) return -1;
		if( a.data.part != EEquipPart.Body && b.data.part == EEquipPart.Body ) return 1;
		if( a.data.part == EEquipPart.Head && b.data.part != EEquipPart.Head ) return -1;
		if( a.data.part != EEquipPart.Head && b.data.part == EEquipPart.Head ) return 1;
		if( a.data.part == EEquipPart.Neck && b.data.part != EEquipPart.Neck ) return -1;
		if( a.data.part != EEquipPart.Neck && b.data.part == EEquipPart.Neck ) return 1;
		if( a.data.part == EEquipPart.Ring && b.data.part != EEquipPart.Ring ) return -1;
		if( a.data.part != EEquipPart.Ring && b.data.part == EEquipPart.Ring ) return 1;
		if( a.data.part == EEquipPart.Accessory && b.data.part != EEquipPart.Accessory ) return -1;
		if( a.data.part != EEquipPart.Accessory && b.data.part == EEquipPart.Accessory ) return 1;
		// Same quality, same level and same part, or two parts that are both unlisted; List.Sort
		// is not stable, so such items may swap places between sorts.
		return 0;
	}

	/// <summary>
	/// 获取主角未穿戴的装备列表，并排序
	/// </summary>
	/// <returns>The equipments and sort.</returns>
	public static List<PlayerEquip> GetEquipmentsAndSort()
	{
		List<PlayerEquip> needSortData = new List<PlayerEquip>();
		Player player = PlayerManager.mainPlayer;
		// Equipment is read by index, and the count is taken once before the loop.
		int equipCount = player.GetEquipCount();
		if( equipCount == 0 )
		{
			return needSortData;
		}
		
		for( int i = 0; i < equipCount; i++ )
		{
			PlayerEquip pequip = player.GetEquipByIndex( i );
			// A null entry is logged and skipped rather than ending the scan.
			if( pequip != null )
			{
				// Only items not currently worn are offered.
				if( !pequip.used )
				{
					needSortData.Add( pequip );
				}
			}
			else
			{
				GameLog.Warning( ELogCat.GUI, "不存在装备序号： " + i );
			}
		}
		
		needSortData.Sort( new Comparison<PlayerEquip>( CompareEquipment ) );
		
		return needSortData;
	}

	/// <summary>
	/// 可提供穿戴的装备，并排序
	/// </summary>
	/// <returns>The equipments and sort.</returns>
	public static List<PlayerEquip> GetEquipmentsAndSort( ME.Entity.EEquipPart part )
	{
		List<PlayerEquip> needSortData = new List<PlayerEquip>();
		Player player = PlayerManager.mainPlayer;
		// The main soldier's class is what the class filter below tests against.
		PlayerSoldier master = PlayerManager.mainSoldier;
		int equipCount = player.GetEquipCount();
		if( equipCount == 0 )
		{
			return needSortData;
		}
		
		for( int i = 0; i < equipCount; i++ )
		{
			PlayerEquip pequip = player.GetEquipByIndex( i );
			if( pequip != null )
			{
				// The class test passes when reqClass sets no bit outside master.clazz, because
				// OR-ing it in then leaves clazz unchanged. Example: reqClass 0b011 with clazz
				// 0b001 gives 0b011, so the item is rejected. A reqClass of 0 always passes.
				if(( pequip.used == false )&&
				   ( pequip.part == part )&&
				   (( (ulong)pequip.data.reqClass | (ulong)master.clazz ) == (ulong)master.clazz ))
				{
					needSortData.Add( pequip );
				}
			}
			else
			{
				GameLog.Warning( ELogCat.GUI, "不存在装备序号： " + i );
			}
		}
		
		needSortData.Sort( new Comparison<PlayerEquip>( CompareEquipment ) );
		
		return needSortData;
	}

	/// <summary>
	/// 可分解装备，并排序
	/// </summary>
	/// <returns>The equipments and sort.</returns>
	public static List<PlayerEquip> GetCanDecomposeEquipmentsAndSort()
	{
		List<PlayerEquip> needSortData = new List<PlayerEquip>();
		Player player = PlayerManager.mainPlayer;
		int equipCount = player.GetEquipCount();
		if( equipCount == 0 )
		{
			return needSortData;
		}
		
		for( int i = 0; i < equipCount; i++ )
		{
			PlayerEquip pequip = player.GetEquipByIndex( i );
			if( pequip != null )
			{
				// An item must be both unworn and flagged canDecompose.
				if(( pequip.used == false )&&( pequip.data.canDecompose ))
				{
					needSortData.Add( pequip );
				}
			}
			else
			{
				GameLog.Warning( ELogCat.GUI, "不存在装备序号： " + i );
			}
		}
		
		needSortData.Sort( new Comparison<PlayerEquip>( CompareEquipment ) );
		
		return needSortData;
	}
	
	/// <summary>
	/// 匹配装备品质边框
	/// </summary>
	public static string QualityMatchFrame( EQuality quality )
	{
		// Returns a frame sprite name. Panoply has its own frame, and any unlisted quality falls
		// back to the Common frame.
		string name = string.Empty;
		switch( quality )
		{
		case EQuality.Common :
			name = "装备品质_白";
			break;
		case EQuality.Uncommon :
			name = "装备品质_蓝";
			break;
		case EQuality.Rare :
			name = "装备品质_金";
			break;
		case EQuality.Epic :
			name = "装备品质_橙";
			break;
		case EQuality.Panoply :
			name = "时装边框";
			break;
		default :
			name = "装备品质_白";
			break;
		}
		return name;
	}

	/// <summary>
	/// 匹配雕像边框
	/// </summary>
	public static string QualityMatchStatueFrame( ME.Entity.EQuality quality )
	{
		// There is no Panoply case here, so Panoply and every other unlisted quality get the
		// Common statue frame.
		string icon = string.Empty;
		switch ( quality )
		{
		case ME.Entity.EQuality.Common:
			icon = "雕像背包品质_白";
			break;
		case ME.Entity.EQuality.Uncommon:
			icon = "雕像背包品质_蓝";
			break;
		case ME.Entity.EQuality.Rare:
			icon = "雕像背包品质_金";
			break;
		case ME.Entity.EQuality.Epic:
			icon = "雕像背包品质_橙";
			break;
		default :
			icon = "雕像背包品质_白";
			break;
		}

		return icon;
	}

	/// <summary>
	/// 匹配装备品质颜色
	/// </summary>
	public static Color GetColorByQuality( EQuality quality )
	{
		// Returns an RGBA color. Unlisted qualities reach the final return, which holds the same
		// value as Poor, Artifact and Common.
		switch( quality )
		{
			case EQuality.Poor :
				return new Color32( 0xdb, 0xdb, 0xdb, 0xff );
			case EQuality.Artifact :
				return new Color32( 0xdb, 0xdb, 0xdb, 0xff );
			case EQuality.Common :
				return new Color32( 0xdb, 0xdb, 0xdb, 0xff );
			case EQuality.Uncommon :
				return new Color32( 0x54, 0xa1, 0xcf, 0xff );
			case EQuality.Epic :
				return new Color32( 0xfa, 0xbe, 0x19, 0xff );
			case EQuality.Legendary :
				return new Color32( 0x54, 0xa1, 0xcf, 0xff );
			case EQuality.Rare :
				return new Color32( 0xaa, 0x2d, 0xe6, 0xff );
		}
		return new Color32( 0xdb, 0xdb, 0xdb, 0xff );
	}
			
	/// <summary>
	/// 匹配装备品质颜色
	/// </summary>
	public static string QualityMatchColor( EQuality quality )
	{
		// Returns an inline color tag in the [rrggbb] form that NGUI labels read, for prefixing
		// label text; unlisted qualities get the default tag.
		string color = string.Empty;
		switch( quality )
		{
			case EQuality.Poor :
				color = "[dbdbdb]";
			break;
			case EQuality.Artifact :
				color = "[dbdbdb]";
			break;
			case EQuality.Common :
				color = "[dbdbdb]";
			break;
			case EQuality.Uncommon :
				color = "[54a1cf]";
			break;
			case EQuality.Epic :
				color = "[fc7919]";
			break;
			case EQuality.Legendary :
				color = "[54a1cf]";
			break;
			case EQuality.Rare :
				color = "[ffca48]";
			break;
			default :
				color = "[dbdbdb]";
			break;
		}
		return color;
	}
	
	/// <summary>
	/// 匹配技能种类
	/// </summary>
	public static string MatchSkillCategory( pelvavio.Profession clazz )
	{
		// Warrior, Mage and Thieves have their own icons; every other profession value shares the
		// default icon.
		string icon = string.Empty;
		switch( clazz )
		{
		case pelvavio.Profession.enmProfession_Warrior :
			icon = "技能种类小图标_剑盾";
			break;
		case pelvavio.Profession.enmProfession_Mage :
			icon = "技能种类小图标_杖";
			break;
		case pelvavio.Profession.enmProfession_Thieves:
			icon = "技能种类小图标_匕首";
			break;
		default :
			icon = "技能种类小图标_枪";
			break;
		}
		return icon;
	}
	
	/// <summary>
	/// 长度为9位的数字转换()
	/// </summary>
	public static string ConvertToString( int value )
	{
		// Groups digits in threes separated by spaces. Negative values pass the first test and are
		// printed unformatted, and values of one billion or more are also printed unformatted with
		// a warning.
		string number = string.Empty;
		if( value < 1000 )
		{
			number = value.ToString();
		}
		else if( value < 1000000 )
		{
			// D3 zero-pads the low group: 5007 gives "5 007".
			number = string.Format( "{0} {1}", ( value / 1000 ), ( string.Format( "{0:D3}", ( value % 1000 )) ));
		}
		else if( value < 1000000000 )
		{
			// Example: 1234567 leaves devideNum 234567, which splits into 234 and 567, giving "1
			// 234 567".
			int devideNum = value % 1000000;
			number = string.Format( "{0} {1} {2}", ( value / 1000000 ), ( string.Format( "{0:D3}", ( devideNum / 1000 ))), ( string.Format( "{0:D3}", ( devideNum % 1000 )) ));
		}
		else
		{
			number = value + string.Empty;
			Debug.LogWarning( "目前支持到9位数,数字超出十亿:" + value );
		}
		return number;		
	}
	
	/// <summary>
	/// 长度为9位的数字转换(float)
	/// </summary>
	public static string ConvertToString( float _value )
	{
		// The value is rounded to the nearest int first, so the grouping rules of the int overload
		// apply.
		int value = MathUtils.RoundToInt( _value );
		return ConvertToString( value );
	}

	/// <summary>
	/// Shows at most the two largest units: days and hours, hours and minutes, minutes and seconds,
	/// or seconds alone. Lower units are dropped, not rounded. Unit suffixes come from the "ui"
	/// localization table.
	/// </summary>
	public static string GetWrapedTime( uint seconds )
	{

		string time = string.Empty;
		
		int MINS = 60;
		int HOUR = 60 * MINS;
		int DAY = 24 * HOUR;
		
		// Example: 90061 seconds gives day 1 and hour 3661 / 3600 = 1, so the output is "1" plus
		// the day suffix, then "1" plus the hour suffix; the minute and the second are dropped.
		long day = seconds / DAY;
		if (day != 0)
		{
			long hour = seconds % DAY / HOUR;
			
			time = string.Format("{0}{1} {2}{3}",
			                     day, StringProvider.LoadString("ui", "@d"),
			                     hour, StringProvider.LoadString("ui", "@h"));
			
			return time;
		}
		
		// Reached only when seconds is under one day.
		long hour2 = seconds / HOUR;
		if (hour2 != 0)
		{
			long minute = seconds % HOUR / MINS;
			
			time = string.Format("{0}{1} {2}{3}",
			                     hour2, StringProvider.LoadString("ui", "@h"),
			                     minute, StringProvider.LoadString("ui", "@m"));
			
			return time;
		}
		
		long minute2 = seconds / MINS;
		if (minute2 != 0)
		{
			long second = seconds % MINS;
			
			time = string.Format("{0}{1} {2}{3}",
			                     minute2, StringProvider.LoadString("ui", "@m"),
			                     second, StringProvider.LoadString("ui", "@s"));
			return time;
		}
		
		// Under one minute, including 0, only the seconds are shown.
		time = string.Format("{0}{1}",
		                     seconds, StringProvider.LoadString("ui", "@s"));
		return time;
	}

	public static string GetWrapedTime( int seconds )
	{
		// Negative values are clamped first, because casting a negative int to uint would wrap it
		// to a very large value.
		if (seconds < 0)
		{
			seconds = 0;
		}
		return GetWrapedTime((uint)seconds);
	}

	public static string GetWrapedTime( float seconds )
	{
		if (seconds < 0f)
		{
			seconds = 0f;		
		}
		// The cast drops the fraction, so 59.9 seconds shows as 59 seconds.
		return GetWrapedTime((uint)seconds);
	}

	/// <summary>
	//最大宽度填充
	/// </summary>
	/// <param name="label">Label.</param>
	/// <param name="value">Value.</param>
	/// <param name="length">Length.</param>
	public static string MatchLabel( UILabel label , string value ,int length )
	{
		// Sets the full text and switches the label to ResizeFreely so that its width follows its
		// content. It then removes one character at a time and appends "..." until the width fits
		// within length. Text that already fits keeps no ellipsis, and the overflow mode stays
		// changed afterwards.
		int i = value.Length;
		label.text = value;
		if( i > 0 )
		{
			label.overflowMethod = UILabel.Overflow.ResizeFreely;
			// The loop depends on label.width being recomputed after each text assignment.
			while( label.width > length )
			{
				label.text = string.Format( "{0}...", value.Substring( 0 , --i ));
			}
		}
		return label.text;
	}
	
	public static string FormatLevel( int level )
	{
		// The localized level prefix followed by the number.
		return StringProvider.LoadString("ui", "@lv") + level;
	}

	public static Sprite GetProfessionSprite(Profession profession)
	{
		// The lookup key is a fixed prefix plus the profession's integer value, resolved through
		// GameData.GetStrPref before the sprite is loaded.
		return AtlasFinder.LoadSprite(GameData.GetStrPref("职业" + (int)profession));
	}

	public static Sprite GetEquipPartSprite( EEquipPart part )
	{
		// Parts without a case return null, so callers must handle a missing sprite.
		switch( part )
		{
		case EEquipPart.Head :
			return AtlasFinder.LoadSprite("合成界面_头盔");
		case EEquipPart.Body :
			return AtlasFinder.LoadSprite("合成界面_盔甲");
		case EEquipPart.Hand :
			return AtlasFinder.LoadSprite("合成界面_武器");
		case EEquipPart.Neck :
			return AtlasFinder.LoadSprite("合成界面_项链");
		case EEquipPart.Ring :
			return AtlasFinder.LoadSprite("合成界面_戒指");
		case EEquipPart.Accessory :
			return AtlasFinder.LoadSprite("合成界面_饰品");
		}
		return null;
	}

	public static Sprite GetMonsterStyleSprite( ESoldierStyle style )
	{
		// The enum member's name is the lookup key, so renaming a member changes which sprite is
		// found.
		return AtlasFinder.LoadSprite( GameData.GetStrPref( style.ToString() ) );
	}

	public static Sprite GetResourceSprite( int sourceId )
	{
		string key = string.Empty;
		// The int is cast to AttrType. An id with no case leaves key as string.Empty, and what
		// LoadSprite returns for that is up to AtlasFinder.
		switch( (AttrType)sourceId )
		{
		case AttrType.enmMinValueAssetValue:
			key = "资源_金币";
			break;
			
		case AttrType.enmAttrType_Elixir:
			key = "资源_源质";
			break;
			
		case AttrType.enmAttrType_Diamonds:
			key = "资源_星石";
			break;
			
		case AttrType.enmAttrType_Snorch:
			key = "资源_蛇兰";
			break;
			
		case AttrType.enmAttrType_EquipMater:
			key = "tiantijinghua";
			break;
			
		case AttrType.enmAttrType_BossAssetClass:
			key = "Spiritone";
			break;
			
		case AttrType.enmAttrType_BossAssetKongJu:
			key = "kongjushi";
			break;
			
		case AttrType.enmAttrType_BossAssetNuHuo:
			key = "nuhuoshi";
			break;
			
		case AttrType.enmAttrType_BossAssetGuiZha:
			key = "guizhashi";
			break;
			
		case AttrType.enmAttrType_BossAssetBuQu:
			key = "buqushi";
			break;
			
		case AttrType.enmAttrType_BossAssetZhengFu:
			key = "zhengfushi";
			break;
			
		case AttrType.enmAttrType_BossAssetFuChou:
			key = "fuchoushi";
			break;
		case AttrType.enmAttrType_Exp :
			key = "信息_结算经验";
			break;
		}
		return AtlasFinder.LoadSprite( key );
	}

	public static string GetResourceName( int sourceId )
	{
		// Returns a key, not resolved text. Unlike GetResourceSprite there is no Exp case, so Exp
		// and any other unlisted id return string.Empty.
		string key = string.Empty;
		switch( (AttrType)sourceId )
		{
		case AttrType.enmMinValueAssetValue:
			key = "@金币";
			break;
			
		case AttrType.enmAttrType_Elixir:
			key = "资源_源质";
			break;
			
		case AttrType.enmAttrType_Diamonds:
			key = "资源_星石";
			break;
			
		case AttrType.enmAttrType_Snorch:
			key = "资源_蛇兰";
			break;
			
		case AttrType.enmAttrType_EquipMater:
			key = "@精魂石";
			break;
			
		case AttrType.enmAttrType_BossAssetClass:
			key = "@魂石";
			break;
			
		case AttrType.enmAttrType_BossAssetKongJu:
			key = "@恐惧";
			break;
			
		case AttrType.enmAttrType_BossAssetNuHuo:
			key = "@怒火";
			break;
			
		case AttrType.enmAttrType_BossAssetZhengFu:
			key = "@征服";
			break;
			
		case AttrType.enmAttrType_BossAssetFuChou:
			key = "@复仇";
			break;
			
		case AttrType.enmAttrType_BossAssetBuQu:
			key = "@不屈";
			break;
			
		case AttrType.enmAttrType_BossAssetGuiZha:
			key = "@诡诈";
			break;
		}
		return key;
	}

	public static Sprite GetCupsSprite(int cups)
	{
		// The cup value becomes part of the lookup key, so every value in use needs a matching
		// entry.
		return AtlasFinder.LoadSprite(GameData.GetStrPref("杯段" + cups.ToString()));
	}

	public static Sprite GetSceneSprite( ESceneKind kind )
	{
		// Scene kinds without a case return null.
		switch( kind )
		{
		case ESceneKind.Volcano :
			return AtlasFinder.LoadSprite("副星改造_按钮1");
		case ESceneKind.Desert :
			return AtlasFinder.LoadSprite("副星改造_按钮2");
		case ESceneKind.Snow :
			return AtlasFinder.LoadSprite("副星改造_按钮3");
		case ESceneKind.Forest :
			return AtlasFinder.LoadSprite("副星改造_按钮4");
		case ESceneKind.Candy :
			return AtlasFinder.LoadSprite("副星改造_按钮5");
		}
		return null;
	}

	/// <summary>
	/// 副星科技图片
	/// </summary>
	public static Sprite GetStarScienceSprite( int id )
	{
		// Three related science types share each sprite; other ids return null.
		switch( (EScienceType)id )
		{
		case EScienceType.GoldSpeed :
		case EScienceType.BossMaterialSpeed :
		case EScienceType.EquipMaterialSpeed :
			return AtlasFinder.LoadSprite("副星科技_产量");
		case EScienceType.GoldStore :
		case EScienceType.BossMaterialStore :
		case EScienceType.EquipMaterialStore :
			return AtlasFinder.LoadSprite("副星科技_库存");
		case EScienceType.SoldierLevel1 :
		case EScienceType.SoldierLevel2 :
		case EScienceType.SoldierLevel3 :
			return AtlasFinder.LoadSprite("副星科技_兵种");
		case EScienceType.BossSlot1 :
		case EScienceType.BossSlot2 :
		case EScienceType.BossSlot3 :
			return AtlasFinder.LoadSprite("副星科技_槽位");
		}
		return null;
	}
	
	/// <summary>
	/// 获取职业的小角标
	/// </summary>
	public static Sprite GetProfessionSmallSprite( pelvavio.Profession p )
	{
		// Professions without a case return null.
		switch( p )
		{
			case pelvavio.Profession.enmProfession_Warrior : return AtlasFinder.LoadSprite("装备角标_战士");
			case pelvavio.Profession.enmProfession_Thieves : return AtlasFinder.LoadSprite("装备角标_刺客");
			case pelvavio.Profession.enmProfession_Mage : return AtlasFinder.LoadSprite("装备角标_法师");
		}
		return null;
	}
	
	/// <summary>
	/// 根据技能模式获取角标这个
	/// </summary>
	public static Sprite GetSkillModeSprite( ESkillShowMode mode )
	{
		// The mode is tested as flags in a fixed order, so a mode that combines AttackSpell and
		// CureSpell gets the attack sprite.
		if((mode & ESkillShowMode.AttackSpell) != 0 ) return AtlasFinder.LoadSprite("boss技能_伤害");
		if((mode & ESkillShowMode.DefendSpell) != 0 ) return AtlasFinder.LoadSprite("boss技能_控制");
		if((mode & ESkillShowMode.CureSpell) != 0 ) return AtlasFinder.LoadSprite("boss技能_回复");
		return null;
	}

	/// <summary>
	/// 播放指定tween组
	/// </summary>
	public static void PlayTween( GameObject root, int groupID )
	{
		// GetComponentsInChildren also searches root itself but skips inactive objects, so tweens
		// under inactive children are not played.
		UIPlayTween[] tweens = root.GetComponentsInChildren<UIPlayTween>();
		for( int i = 0, max = tweens.Length; i < max; i++ )
		{
			if( tweens[i].tweenGroup == groupID )
			{
				tweens[i].Play(true);
			}
		}
	}

	/// <summary>
	/// 返回指定tween
	/// </summary>
	public static UIPlayTween GetTween( GameObject root, int groupID )
	{
		// Returns the first match in search order; inactive children are not searched.
		UIPlayTween[] tweens = root.GetComponentsInChildren<UIPlayTween>();
		for( int i = 0, max = tweens.Length; i < max; i++ )
		{
			if( tweens[i].tweenGroup == groupID )
			{
				return tweens[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// 缓存对象位置
	/// </summary>
	public static void ShowGrid<T>( List<T> showList,
	                               Transform gridRoot,
	                               List<GameObject> cachedList,
	                               GameObject objTemplate,
	                               Action<GameObject> initTodo,
	                               Action<GameObject,T> drawTodo,
	                               int startIndex = 0
	                               )
	{
		// Item i of showList goes to pool slot startIndex + i and is reused or cloned there. Slots
		// past the shown items are deactivated, and slots below startIndex are left as they are.
		// Example: startIndex 0, a pool of 5 and 3 items reuses slots 0–2 and hides slots 3–4.
		// initTodo runs once per new clone, and drawTodo runs on every show.
		int i = 0;
		for( int end = showList.Count; i < end; i++ )
		{
			GameObject cachedObj = getCachedObj( cachedList, gridRoot, startIndex + i, objTemplate, initTodo );
			cachedObj.SetActive( true );
			if( drawTodo != null )
			{
				drawTodo( cachedObj, showList[i] );
			}
		}
		
		// i continues from the first loop, so hiding starts right after the last shown slot.
		for( int end = cachedList.Count; i + startIndex < end; i++ )
		{
			cachedList[i + startIndex].SetActive( false );
		}
	}
	
	private static GameObject getCachedObj( List<GameObject> cachedObjs, Transform root, int index, GameObject template, Action<GameObject> initTodo )
	{
		
		// Only one clone is appended per call, so index must not exceed cachedObjs.Count, and the
		// pool must already hold at least startIndex entries.
		if( index >= cachedObjs.Count )
		{
			GameObject clone = GameObject.Instantiate<GameObject>( template );
			clone.gameObject.SetActive(true);
			clone.transform.SetParent( root );
			cachedObjs.Add( clone.gameObject );
			if( initTodo != null )
			{
				initTodo( clone );
			}
		}
		return cachedObjs[index];
	}

	/// <summary>
	/// 打开角色信息界面
	/// </summary>
	public static void OpenRoleInfoUI( int id, RoleInfoUI.SourceType source )
	{
		// The UI is loaded only inside the reply handler for this session ID, so nothing opens if
		// no reply arrives.
		int sessionID = PlayerManager.RequestOtherPlayerInfo( id );
		GameConnection.RegisterWithSessionID<MessageResponse>(
			sessionID,
			( object sender ) =>
			{
				UIProxy ui = UIManager.LoadProxy( "其他角色信息界面" );
				// If the asset is not instanced yet, setup waits for AssetInstanced; otherwise it
				// runs at once.
				if( ui.isInstanced )
				{
					// The proxy is passed as sender, so both paths reach SetRoleInfo with the same
					// argument.
					SetRoleInfo( ui, null, source );
				}
				else
				{
					ui.AssetInstanced += ( object obj0, EventArgs args0 )=>
						
					{
						SetRoleInfo( obj0, args0, source );
					};
				}
			}, true );
	}

	private static void SetRoleInfo( object sender, EventArgs args, RoleInfoUI.SourceType sourceType )
	{
		UIProxy ui = sender as UIProxy;
		// Any sender that is not a UIProxy is ignored.
		if( ui == null ) return;
		RoleInfoUI comp = ui.GetComponentInChildren<RoleInfoUI>();
		comp.SetActionButton( sourceType );
	}
	
	/// <summary>
	/// 生成交互列表
	/// </summary>
	public static List<PopInteractList.ButtonType> CreateButtonList( RoleInfoUI.SourceType source, int id )
	{
		// The cases here must match CreateActionList case by case, because button i pairs with
		// action i. A source with no case gives an empty list.
		List<PopInteractList.ButtonType> btns = new List<PopInteractList.ButtonType>();
		switch(source)
		{
			case RoleInfoUI.SourceType.Friend:
				btns.Add(PopInteractList.ButtonType.Inspector);
				btns.Add(PopInteractList.ButtonType.VisitHome);
				break;
			
			case RoleInfoUI.SourceType.Inspect:
				btns.Add(PopInteractList.ButtonType.Inspector);
				break;
		
			case RoleInfoUI.SourceType.Chat:
				btns.Add(PopInteractList.ButtonType.Inspector);
				// Add-friend is offered only for another player who is not already a friend.
				if( id != PlayerManager.mainPlayer.guid && !PlayerManager.FindFriend( id ) )
				{
					btns.Add(PopInteractList.ButtonType.AddFriend);
				}
				break;
		}
		
		return btns;
	}

	/// <summary>
	/// 生成操作列表
	/// </summary>
	public static List<Action> CreateActionList( RoleInfoUI.SourceType source, int id )
	{
		List<Action> actions = new List<Action>();
		// The lambdas capture id and source; nothing is sent until an action is invoked.
		Action inspectorAction = ()=> UIUtils.OpenRoleInfoUI( id, source );
		Action addFriendAction = ()=> {
			int sessionID = PlayerManager.SendFriendRequire( id );
			GameConnection.RegisterWithSessionID< MessageResponse >(
				sessionID,
				( object sender ) =>
				{
					MessageResponse msg = sender as MessageResponse;
					// The error codes are hex literals parsed at run time. Any other code, success
					// included, shows the submitted-request message.
					if( msg.error_code == Convert.ToInt64( "80021018", 16 ) )
					{
						Messages.Show( StringProvider.LoadString("ui", "好友界面","@自己好友已满") );
					}
					else if( msg.error_code == Convert.ToInt64( "80021019", 16 ) )
					{
						Messages.Show( StringProvider.LoadString("ui", "好友界面","@对方好友已满") );
					}
					else if( msg.error_code == Convert.ToInt64( "80021017", 16 ) )
					{
						Messages.Show( StringProvider.LoadString("ui", "好友界面","@已申请好友") );
					}
					else if( msg.error_code == Convert.ToInt64( "8002101A", 16 ) )
					{
						Messages.Show( StringProvider.LoadString("ui", "好友界面","@对话申请列表已满") );
					}
					else
					{
						Messages.Show( StringProvider.LoadString("ui", "好友界面","@邀请已经提交") );
					}
				}, true )
			;};
		Action gotoFriendGalaxyAction = ()=>{
			// The visiting ID is set before the request, so it is already in place when the reply
			// handler navigates.
			PlayerManager.SetVisitingFriendID( id );
			int sessionID = PlayerManager.SC_GetFriendStarInfo( id );
			GameConnection.RegisterWithSessionID< MessageResponse >(
				sessionID,
				( object sender ) =>
				{
				HomeController homeController = GameStory.GetController<HomeController>();
				homeController.GotoFriendGalaxy();
				}, true
			);
		};
		switch(source)
		{
			case RoleInfoUI.SourceType.Friend:
				actions.Add(inspectorAction);
				actions.Add(gotoFriendGalaxyAction);
				break;
			
			case RoleInfoUI.SourceType.Inspect:
				actions.Add(inspectorAction);
				break;
		
			case RoleInfoUI.SourceType.Chat:
				actions.Add(inspectorAction);
				if( id != PlayerManager.mainPlayer.guid && !PlayerManager.FindFriend( id ) )
				{
					actions.Add(addFriendAction);
				}
				break;
		}
		
		return actions;
	}

	/// <summary>
	/// 好友列表弹出类型
	/// </summary>
	public enum PopListType
	{
		/// <summary>
		/// Explicit values, so stored or sent numbers keep their meaning if members are reordered.
		/// </summary>
		Friend		=	0,
		Stranger	=	1,
	}
}
}
