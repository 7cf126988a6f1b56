/*
 * Runs a story battle for one chapter and episode. Set loads the episode data. OnSceneStaging
 * binds the main player, registers scene events and calls SC_Start on the main story.
 * OnSceneLoaded creates the episode's bosses, shows enemy names, spawns the main soldier and adds
 * the episode's tasks. Resources reported by the story are cached and, when the scene reaches
 * Harvest, split into several drop piles that are launched as spells from the dropper soldier. The
 * scene's End event submits stars and result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ME.Entity
{
	public class StorySession : Session
	{
		public int chapter = 0;
		public int episode = 0;
		private PlayerStory _story = null;
		private List<pelvavio.ClientKeyValue> _resources = null;

		private int _equipFxId = 0;

		public StorySession()
		{
		}

		public ME.Scene.EpisodeData episode_data
		{
			get;
			private set;
		}

		public List<pelvavio.ClientKeyValue> resource
		{
			get { return _resources; }
		}

		public override string GetRootGUI()
		{
			return "战斗界面";
		}

		/// <summary>
		/// OnSceneStaging passes chapter and episode to SC_Start, and OnSceneLoaded reads
		/// episode_data. If episode_data is null, boss creation is skipped.
		/// </summary>
		public void Set(int ch, int ep)
		{
			chapter = ch;
			episode = ep;

			episode_data = GameData.LoadStory(chapter, episode);
		}

		public bool IsPassed()
		{
			return GameStory.IsPassed(chapter, episode);
		}

		public override void OnSceneStaging()
		{
			base.OnSceneStaging();

			_localPlayer.SetPrototype(PlayerManager.mainPlayer);

			_scene.RegisterEvt("StateChanged", _scene_StateChanged);
			_scene.RegisterEvt("MainSoldierPut", OnMainSoldierPut, true);

			CreateController<StoryController>();

			_story = PlayerManager.mainStory;

			_story.SC_Start(chapter, episode);

			// OnDestroy removes this handler. _resources stays null until the story raises
			// receiveResource, and in that case CalcDropperList returns an empty list and nothing
			// drops.
			_story.receiveResource += OnReceiveResource;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_story.receiveResource -= OnReceiveResource;
		}

		private void OnReceiveResource(object ob, System.EventArgs ar)
		{
			_resources = _story.resource;
		}

		public override void OnSceneLoaded()
		{
			base.OnSceneLoaded();

			if (episode_data != null)
			{
				int boss1, boss2, boss3;
				int level1, level2, level3;
				episode_data.GetBossByIndex(0, out boss1, out level1);
				episode_data.GetBossByIndex(1, out boss2, out level2);
				episode_data.GetBossByIndex(2, out boss3, out level3);
				_scene._CreateBoss(boss1, level1, boss2, level2, boss3, level3);
				_scene._ActivateFirst();
			}

			// Enemy names are shown here and hidden again by OnMainSoldierPut once the main
			// soldier is placed.
			_enemyPlayer.ForEachSoldier(delegate(PlanetSoldier soldier)
			{
				var name = PlanetSoldierName.Setup(soldier);
				name.available = true;
			});
			GetController<StoryController>().CreateMainSoldierForStory();

			_OnStoryEntered();
			_scene.Prepare();

		}

		private void _OnStoryEntered()
		{
			ME.Scene.PlanetTask.AddTasks(_scene, episode_data);
			_scene.RegisterEvt("End", delegate(object sender, object obResult)
			{
				var scene = sender as ME.Scene.PlanetScene;
				this.Submit(scene.stars, scene.result);
			}, true);

			GameStory.OnStoryEntered(this);
		}

		private void OnMainSoldierPut(object sender)
		{
			_enemyPlayer.ForEachSoldier(delegate(PlanetSoldier soldier)
			{
				var name = soldier.GetName();
				name.available = false;
			});
		}

		private void _scene_StateChanged(object sender)
		{
			if (_scene != null)
			{
				switch (_scene.state)
				{
					// On entering Harvest, the remaining tasks are cleared, drops are launched,
					// surviving monsters explode one per frame and the main soldier receives buff
					// 19 on itself.
					case ME.Scene.EBattleState.Harvest:
					{
							_scene.ClearTasks();

							this.Drop();

							this.StartCoroutine(this._SoldierExplosion());
							var hard = _controller.GetMainSoldier();
							if (hard != null)
								hard.CreateBuff(19, hard);
						} break;
				}
			}
		}

		public void Submit(int stars, ME.Scene.EBattleResult result)
		{
			bool wasPassed = PlayerManager.IsPassed(chapter, episode);
			PlayerManager.mainStory.Open(chapter, episode, stars, result);
			// The pass state is compared before and after Open records the result, so this fires
			// only when this result passes the episode for the first time.
			if (!wasPassed && PlayerManager.IsPassed(chapter, episode))
			{
				GameStory.OnStoryPassed(this);
			}

			GameStory.OnStoryResulted(this);
		}

		/// <summary>
		/// A dying dropper ends the battle as a win once the scene is in Harvest and no drops
		/// remain. Droppers whose id reaches the equipment-drop preference may carry the effect
		/// started by _DropInternal, so that effect is stopped here.
		/// </summary>
		public override void OnSoldierDie(PlanetSoldier soldier)
		{
			if (soldier.data.type == ESoldierType.Dropper)
			{
				if (_scene.state == ME.Scene.EBattleState.Harvest && _scene.dropCount == 0)
				{
					_scene.End(ME.Scene.EBattleResult.Win, 1.0f);
				}

				if (soldier.id >= GameData.GetIntPref("掉落装备ID"))
				{
					soldier.StopFx(_equipFxId);
				}
			}

			// While harvesting, the planet indicator follows any dropper still alive, but only
			// when the controller is a BattleController.
			if (_scene.state == ME.Scene.EBattleState.Harvest)
			{
				var dropSolider = _scene.FindAlivedSoldierByType(ESoldierType.Dropper);
				if (dropSolider != null)
				{
					var pc = _controller as BattleController;
					if (pc != null)
					{
						pc.SetPlanetIndicatorTarget(dropSolider);
					}
				}
			}
		}

		/// <summary>
		/// Picks the scene soldier whose data id equals the episode's dropId. If several match, the
		/// last one visited is used, and with no match nothing drops.
		/// </summary>
		private void Drop()
		{
			PlanetSoldier dropSoldier = null;
			_scene.ForEachSoldier_unsafe(delegate(PlanetSoldier soldier)
			{
				if (soldier.data.id == episode_data.dropId)
				{
					dropSoldier = soldier;
				}
			});
			if (dropSoldier != null)
			{
				var drops = CalcDropperList();
				this.StartCoroutine(_DropInternal(dropSoldier, drops));
			}


		}

		System.Collections.IEnumerator _SoldierExplosion()
		{
			var soldiers = _scene.FindSoldiersByCat(ESoldierCat.Monster);
			if (soldiers != null)
			{
				for (int i = 0, icount = soldiers.Count; i < icount; ++i)
				{
					var soldier = soldiers[i];
					if (soldier.isAlive)
					{
						soldier.OnExplode();
					}
					yield return 1;
				}
			}
		}

		/// <summary>
		/// Until one key loads as equipment, each key is tried as equipment and mapped to its
		/// partXml. After that first hit, keys are used as-is. Each entry with drop config launches
		/// its skill from the soldier and waits one frame. Missing config is only logged.
		/// </summary>
		System.Collections.IEnumerator _DropInternal(PlanetSoldier soldier, List<pelvavio.ClientKeyValue> list)
		{
			EquipData equip = null;

			for (int i = 0, icount = list.Count; i < icount; ++i)
			{
				int key = 0;
				if (equip == null)
				{
					equip = GameData.LoadEquipData((int)list[i].key);
					if (equip != null)
					{
						key = equip.partXml;
					}else
					{
						key = (int)list[i].key;
					}                        
				}else
				{
					key = (int)list[i].key;
				}
				
				ME.Scene.DropData drop = GameData.LoadDropDataByResource(key, (int)list[i].value);

				if (drop != null)
				{
					_scene.LaunchBackgroundSpell(soldier, drop.skill, new SkillLaunchParameter(0, false));
					yield return 1;
				}else
				{
					Debug.Log("掉落配置有问题！！！！");
				}
				
			}
			// After one second, the first dropper at or above the equipment-drop id gets an effect
			// chosen by the equipment's quality. The effect id is kept in _equipFxId so
			// OnSoldierDie can stop it. Qualities outside the four cases play nothing.
			if (equip != null)
			{
				yield return new WaitForSeconds(1f);
				_scene.ForEachSoldier_unsafe_func(delegate(PlanetSoldier drop)
				{
					if (drop.type == ESoldierType.Dropper && drop.id >= GameData.GetIntPref("掉落装备ID"))
					{
                        switch(equip.quality){
                            case EQuality.Common:{
                                _equipFxId = GameData.GetIntPref("白装特效ID");
                                drop.PlayFx(_equipFxId);
                            }break;
                            case EQuality.Uncommon:{
                                _equipFxId = GameData.GetIntPref("蓝装特效ID");
                                drop.PlayFx(_equipFxId);
                            }break;
                            case EQuality.Rare:{
                                _equipFxId = GameData.GetIntPref("紫装特效ID");
                                drop.PlayFx(_equipFxId);
                            }break;
                            case EQuality.Epic:{
                                _equipFxId = GameData.GetIntPref("橙装特效ID");
                                drop.PlayFx(_equipFxId);
                            }break;
                        } 
						return true;
					}
					return false;
				});
			}
		}

		/// <summary>
		/// Splits each cached resource into num random piles whose sum equals the original value.
		/// Key 301 gets 5, 4 or 3 piles above 10000, above 100 or otherwise. Keys 302 to 4106 get
		/// 5, 4 or 3 piles above 100, above 10 or otherwise. Any other key has num 0 and passes
		/// through as a single entry.
		/// </summary>
		List<pelvavio.ClientKeyValue> CalcDropperList()
		{
			var ret = new List<pelvavio.ClientKeyValue>();
			if (_resources != null)
			{
				for (int i = 0, icount = _resources.Count; i < icount; ++i)
				{
					int num = 0;
					int value = (int)_resources[i].value;
					int key = (int)_resources[i].key;
					if (key == 301)//钻石
					{
						if (value > 10000)
						{
							num = 5;
						}
						else if (value > 100)
						{
							num = 4;
						}
						else
						{
							num = 3;
						}
					}

					if (key <= 4106 && key > 301)//其他资源
					{
						if (value > 100)
						{
							num = 5;
						}
						else if (value > 10)
						{
							num = 4;
						}
						else
						{
							num = 3;
						}
					}
					
					// num is capped at value, so a value of 1 yields one pile.
					if (num > value)
						num = value;
					// Each pile is drawn from Range(1, value/(num-j)*2), whose upper end is
					// exclusive, and the last pile takes the remainder. Example: key 301 with
					// value 50 gives num 3. The first draw is from 1 to 32, say 20, leaving 30.
					// The next draw is from 1 to 29, say 10. The last pile is 20.
					for (int j = 0, jcount = num - 1; j < jcount; ++j)
					{
						int item = UnityEngine.Random.Range(1, (int)((float)value / (float)(num - j) * 2.0f));
						ret.Add(new pelvavio.ClientKeyValue() { key = key, value = item });
						value -= item;
					}
					ret.Add(new pelvavio.ClientKeyValue() { key = key, value = value });
				}
			}

			return ret;
		}

	}
}
