using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml;
using UnityEngine;
using System.Collections.Generic;
using pelvavio;
using ME.AI.BT.Generic;
using ME.AI.PF;
using ME.Data;
using ME.Entity;
using ME.Media.Actor;
using ME.Media.Audio;
using ME.Media.Fx;
using ME.Net;
using ME.Scene;
using ME.Utils;
using ME.Utils.Xml;
using ME.Assets;

#if RPC_MODE
using tos;
#elif NET_MODE
using tp;
#else
#endif

namespace ME
{

    /// <summary>
    /// 基础数据接口
    /// </summary>
    public class GameData
    {
        public const string BehaviourPath 				= "data/behaviour/";
        public const string SoldierPath 				= "data/config/soldier";
        public const string BossAtlasPath               = "data/config/boss_atlas";
        public const string DecoratorPath 				= "data/config/decorator";
        public const string ServicePath 				= "data/config/service";
        public const string ActorSettingsPath           = "data/config/actor";
        public const string ServerDataPath              = "data/config/server";
        public const string SkillPath                   = "data/config/skill";
        public const string ShotPath                    = "data/config/shot";
		public const string CodeSnippetPath             = "data/config/code_snippet";
        public const string PropertyPath 				= "data/config/property";
        public const string BuffPath                    = "data/config/buff";
        public const string AuraPath 				    = "data/config/aura";
        public const string EquipPath					= "data/config/equip";
        public const string EquipComposeCostPath		= "data/config/equip_composecost";
        public const string EquipComposePath			= "data/config/equip_compose";
        public const string EquipDecomposePath			= "data/config/equip_decompose";
        public const string EquipStrongPath				= "data/config/equip_strong";
        public const string EquipGenPath				= "data/config/equip_gen";
        public const string SuitePath					= "data/config/suite";
        public const string CardPath					= "data/config/card";
        public const string RunePath					= "data/config/rune";
        public const string GuidePath					= "data/config/guide";
        public const string ScenePath                   = "data/config/scene";
        public const string LayerPath                   = "data/config/layer";
        public const string CameraPath                  = "data/config/camera";
        public const string DecalsPath                  = "data/config/decals";
        public const string StoryPath                   = "data/config/story";
        public const string AnimationPath               = "data/config/animation";
        public const string PrefsPath                   = "data/config/prefs";
        public const string SoundPath                   = "data/config/sound";
        public const string ProfessionEvaluationPath    = "data/config/profession_evaluation";
        public const string OpenPath                    = "data/config/open";
        public const string PVPPath 		            = "data/config/pvp";
        public const string DiamondPath                 = "data/config/diamond";
        public const string GoodsPath                   = "data/config/goods";
        public const string RechargePath                = "data/config/recharge";
        public const string QuestionnairePath           = "data/config/questionnaire";
        public const string ScenarioPath                = "data/config/scenario";
        public const string TaskPath                    = "data/config/task";
        public const string StarPath                    = "data/config/star";
        public const string AreaPath                    = "data/config/star_area";
        public const string StarSciencePath             = "data/config/star_science";
        public const string StarScenePath               = "data/config/star_scenes";
        public const string StarSceneCostPath           = "data/config/star_scenecost";
        public const string ForbiddenCharacterPath      = "data/config/forbidden_character";
        public const string WalkerBookPath              = "data/config/walkerbook";
        public const string SceneObjectPath             = "data/config/scene_object";
        public const string RefreshEnemyPath            = "data/config/star_refreshenemy";
        public const string DropPath                    = "data/config/trophy";
        public const string EquipShopRefreshPath        = "data/config/equipshop_refresh";
        public const string RankRewardPath              = "data/config/rank_rewards";
        public const string EVPMissionPath              = "data/config/evpmission";
        public const string BuySystemPath               = "data/config/buysystem";
        public const string PanoplyPath                 = "data/config/panoply";
        public const string StepwiseUnlockPath          = "data/config/stepwiseunlock";
        public const string BossTaskPath                = "data/config/boss_task";
        static bool _ready;
        public static int combat_fx;
        public static int decombat_fx;


        static IdObjectSet<SoldierData> 						_soldier;
        static IdObjectSet<BossAtlasData>                       _boss_atlas;
        static IdObjectSet<SkillData> 							_skill;
        static IdObjectSet<ShotData>    						_shot;
        static IdObjectSet<CodeSnippet> 						_code_snippets;
        static IdObjectSet<BuffData>    						_buff;
        static IdObjectSet<AuraData>                            _aura;
        static IdObjectSet<EquipData>							_equip;
        static IdObjectSet<EquipComposeData>					_equip_compose;
        static IdObjectSet<EquipComposeCostData>				_equip_composecost;
        static IdObjectSet<EquipDecomposeData>					_equip_decompose;
        static IdObjectSet<EquipStrongData>						_equip_strong;
        static IdObjectSet<EquipGenData>						_equip_gen;
        static IdObjectSet<SuiteData>							_suite;
        static IdObjectSet<RuneData>							_rune;
        static IdObjectSet<CardData>							_card;
        static IdObjectSet<GuideData>							_guide;
        static IdObjectSet<DecoratorData>						_decorator;
        static IdObjectSet<ServiceData>                         _service;
        static IdObjectSet<SceneData>                           _planet;
        static IdObjectSet<CameraData>                          _camera;
        static IdObjectSet<ActorData>                           _actor;
        static IdObjectSet<ServerData>                          _serverData;
        static IdObjectSet<SoundData>                           _soundData;
        static IdObjectSet<ProfessionEvaluationData>            _professionEvaluationData;
        static IdObjectSet<OpenData>                            _openData;
        static IdObjectSet<PVPDropData>                         _pvpDropData;
        static IdObjectSet<DiamondData>                         _diamondData;
        static IdObjectSet<GoodsData>                           _goodsData;
        static IdObjectSet<RechargeData>                         _rechargeData;
        static IdObjectSet<ME.Entity.QuestionnaireData>         _questionnaireData;
        static IdObjectSet<ME.Entity.ScenarioData>              _scenarioData;
        static IdObjectSet<ME.Entity.TaskData>                  _taskData;
        static IdObjectSet<StarData>                            _starData;
        static IdObjectSet<AreaData>                            _areaData;
        static IdObjectSet<StarScienceData>                     _starScienceData;
        static IdObjectSet<StarSceneData>                       _starSceneData;
        static IdObjectSet<StarSceneCostData>                   _starSceneCostData;
        static PrefsData                                    _prefs;
        static IdObjectSet<WalkerBookData>                      _walkerBookData;
        static IdObjectSet<SceneObjectData>                     _sceneObjectData;
        static IdObjectSet<RefreshEnemyData>                    _refreshEnemyData;
        static IdObjectSet<DropData>                            _dropData;
        static IdObjectSet<EquipShopRefreshData>                _equipShopRefreshData;
        static IdObjectSet<RankRewardData>                      _rankRewardData;
        static IdObjectSet<EVPMissionData>                      _evpMissionData;
        static IdObjectSet<BuySystemData>                       _buySystemData;
        static IdObjectSet<PanoplyData>                         _panoplyData;
        static IdObjectSet<StepwiseUnlockData>                  _stepwiseUnlockData;
        static IdObjectSet<BossTaskData>                        _bossTaskData;
        static LayerDataSet                                 _layerDataSet;
        static PlanetDecalDataSet                           _decalDataSet;
        static AnimationSettings                            _animSettings;
        static List<string>                                 _forbiddenCharacterList;

        static SoldierBehaviourLib                          _behaviourLib;
        static Dictionary<int,EffectRoot>                   _fxMap;
        static StoryData                                    _story;
        static PropertyRuleGen                              _ruleGen;
        static List<SoldierData>                            _monster;
        static List<SoldierData>                            _boss;
        static List<SoldierData>                            _hero;
        static List<SoldierData>                            _kindlist;
        static List<SoldierData>                            _npclist;
        static Dictionary<pelvavio.Profession,List<SkillData>>   _clazzSkill;

        static void _LoadFxMap()
        {
            if( _fxMap == null )
            {
                _fxMap = new Dictionary<int,EffectRoot>();
                using(AssetReader<TextAsset> r = new AssetReader<TextAsset>("data/config/effect"))
                {
                    TextAsset asset = r.GetObject();
                    try
                    {
                        if( asset != null )
                        {
                            using( StringReader sr = new StringReader(asset.text) )
                            {
                                using( XmlReader rd = XmlReader.Create(sr) )
                                {
                                    while( rd.Read() )
                                    {
                                        if( rd.NodeType == XmlNodeType.Element )
                                        {
                                            if( rd.Name == "effect" )
                                            {
                                                _ReadXml_Effect(rd,"effect");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if( Debug.isDebugBuild )
                            {
                                Debug.LogError("效果表无法加载");
                            }
                        }
                    }
                    catch(Exception exp)
                    {
                        Debug.LogError(exp);
                    }
                }
            }
        }

        static string _ParseSoundPath(XmlReader rd)
        {
            return rd == null ? null : rd["path"];
        }

        static string _ParseBattleFxPath(XmlReader rd)
        {
            string path = rd == null ? null : rd["path"];
            return string.IsNullOrEmpty(path) || path.StartsWith("battlefx/") ? path : Strings.Combine("battlefx/",path);
        }

        public static string _ParseBattleFxPath(string path)
        {
            return string.IsNullOrEmpty(path) || path.StartsWith("battlefx/") ? path : Strings.Combine("battlefx/",path);
        }

        static void _ReadXml_Effect(XmlReader rd,string escape)
        {
            int effectId = Converter.Parse(rd["id"],0);
            if( effectId != 0 )
            {
                EffectRoot root = new EffectRoot(effectId,rd["name"],rd["tag"],Converter.Parse(rd["max"],3));
                _fxMap[effectId] = root;
                _ReadXmlHierarchy_AsContainer(rd,root,escape);
            }
            else
            {
                while( rd.Read() )
                {
                    if( rd.NodeType == XmlNodeType.EndElement )
                    {
                        if( rd.Name == escape )
                        {
                            break;
                        }
                    }
                }
            }
        }

        static void _ReadXmlHierarchy_AsContainer(XmlReader rd,IEffectGroup box,string escape)
        {
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement )
                {
                    if( rd.Name == escape )
                    {
                        break;
                    }
                }
                else if( rd.NodeType == XmlNodeType.Element )
                {
                    switch(rd.Name)
                    {
                        case "bitmap":          _ReadXml_Effect_Bitmap(rd,box,"bitmap");            break;
                        case "prefab":          _ReadXml_Effect_Prefab(rd,box,"prefab");            break;
                        case "static":          _ReadXml_Effect_Static(rd,box,"static");            break;
                        case "script":          _ReadXml_Effect_Script(rd,box,"script");            break;
                        case "shake":           _ReadXml_Effect_Shake(rd,box,"shake");              break;
                        case "black":           _ReadXml_Effect_Black(rd,box,"black");              break;
                        case "blend":           _ReadXml_Effect_ScreenBlend(rd,box,"blend");        break;
                        case "gray":            _ReadXml_Effect_Gray(rd,box,"gray");                break;
                        case "reversed":        _ReadXml_Effect_Reversed(rd,box,"reversed");        break;
                        case "motion-blur":     _ReadXml_Effect_MotionBlur(rd,box,"motion-blur");   break;
                        case "fov":             _ReadXml_Effect_FOV(rd,box,"fov");                  break;
                        case "sound":           _ReadXml_Effect_Sound(rd,box,"sound");              break;
                        case "focus":           _ReadXml_Effect_Focus(rd,box,"focus");              break;
                        case "focus-home":      _ReadXml_Effect_FocusHome(rd,box,"focus-home");     break;
                        case "highlight":       _ReadXml_Effect_Highlight(rd,box,"highlight");      break;
                        case "ghost":           _ReadXml_Effect_ShadowGhostEffect(rd,box,"ghost");  break;
                        case "call":            _ReadXml_Effect_Call(rd,box,"call");                break;
                        case "select":          _ReadXml_Effect_Select(rd,box,"select");            break;
                        case "freeze":          _ReadXml_Effect_Freeze(rd,box,"freeze");            break;
                        case "anim":            _ReadXml_Effect_PlayAnim(rd,box,"anim");            break;
                        case "none":            _ReadXml_Effect_None(rd,box,"none");                break;
                        case "environment":     _ReadXml_Effect_Environment(rd,box,"environment");  break;
                        case "fog":             _ReadXml_Effect_Fog(rd,box,"fog");                  break;
                        case "light":           _ReadXml_Effect_Light(rd,box,"light");              break;
                        case "cloud":           _ReadXml_Effect_Cloud(rd,box,"cloud");              break;
                        default:break;
                    }
                }
            }
        }

        static void _ReadXml_Effect_Select(XmlReader rd,IEffectGroup box,string escape)
        {
            EffectGroupSelect select = new EffectGroupSelect();
            box.Add(select);
            _ReadXmlHierarchy_AsContainer(rd,select,escape);
        }

        static void _ReadXml_Effect_None(XmlReader rd,IEffectGroup box,string escape)
        {
            box.Add(null);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Freeze(XmlReader rd,IEffectGroup box,string escape)
        {
            float speed     = Converter.Parse(rd["speed"],1f);
            float restore   = Converter.Parse(rd["restore"],1f);
            float scale     = Converter.Parse(rd["scale"],0.1f);
            float stay      = Converter.Parse(rd["stay"],0f);
            float delay     = Converter.Parse(rd["delay"],0f);
            box.Add(new TimeFreezeFx(speed, restore, scale, stay, delay));
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_PlayAnim(XmlReader rd,IEffectGroup box,string escape)
        {
            box.Add(new PlayAnimFx(rd["clip"]));
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Call(XmlReader rd,IEffectGroup box,string escape)
        {
            int childId = Converter.Parse(rd["id"],0);
            if( childId != 0 )
            {
                box.Add(new Call(childId));
            }
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Highlight(XmlReader rd,IEffectGroup box,string escape)
        {
            float delay = Converter.Parse(rd["delay"],0f);
            float time = Converter.Parse(rd["time"],0f);
            HighlightFx highlight = new HighlightFx(time,delay);
            box.Add(highlight);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_FocusHome(XmlReader rd,IEffectGroup box,string escape)
        {
            float time = Converter.Parse(rd["time"],1f);
            float delay = Converter.Parse(rd["delay"],0f);
            FocusHomeFx focusHome = new FocusHomeFx(time,delay);
            box.Add(focusHome);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Focus(XmlReader rd,IEffectGroup box,string escape)
        {
            float delay = Converter.Parse(rd["delay"],0f);
            Focus focus = new Focus(delay);
            box.Add(focus);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Sound(XmlReader rd,IEffectGroup box,string escape)
        {
            SoundFx fx = new SoundFx(_ParseSoundPath(rd),Converter.Parse(rd["loop"],false),Converter.Parse(rd["vol"],1f),(ESoundType)Converter.Parse(rd["type"],1),Converter.Parse(rd["delay"],0f));
            box.Add(fx);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_FOV(XmlReader rd,IEffectGroup box,string escape)
        {
            Camera_FOV fov = new Camera_FOV(Converter.Parse(rd["power"],1f),Converter.Parse(rd["time"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(fov);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_MotionBlur(XmlReader rd,IEffectGroup box,string escape)
        {
            GB_MotionBlur blur = new GB_MotionBlur(Converter.Parse(rd["power"],1f),Converter.Parse(rd["time"],1f));
            box.Add(blur);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Shake(XmlReader rd,IEffectGroup box,string escape)
        {
            Shake shake = new Shake(Converter.Parse(rd["power"],1f),Converter.Parse(rd["time"],1f),Converter.Parse(rd["fade"],false),Converter.Parse(rd["delay"],0f));
            box.Add(shake);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Reversed(XmlReader rd,IEffectGroup box,string escape)
        {
            GB_Reversed reversed = new GB_Reversed(Converter.Parse(rd["time"],1f),Converter.Parse(rd["power"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(reversed);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Black(XmlReader rd,IEffectGroup box,string escape)
        {
            BlackFx fx = new BlackFx(Converter.Parse(rd["time"],1f),Converter.Parse(rd["power"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(fx);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_ScreenBlend(XmlReader rd,IEffectGroup box,string escape)
        {
            ScreenBlendFx fx = new ScreenBlendFx(Converter.Parse(rd["time"],1f),Converter.Parse(rd["power"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(fx);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Gray(XmlReader rd,IEffectGroup box,string escape)
        {
            GrayFx fx = new GrayFx(Converter.Parse(rd["time"],1f),Converter.Parse(rd["power"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(fx);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Script(XmlReader rd,IEffectGroup box,string escape)
        {
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement )
                {
                    if( rd.Name == escape )
                    {
                        break;
                    }
                }
            }
        }

        static void _ReadXml_Effect_Static(XmlReader rd,IEffectGroup box,string escape)
        {
            string path = _ParseBattleFxPath(rd);
            if( !string.IsNullOrEmpty(path) )
            {
                StaticFx staticFx = new StaticFx(path
                    ,Converter.Parse(rd["time"],0f)
                    ,Converter.Parse(rd["delay"],0f)
                    ,Converter.Parse(rd["scale"],1.0f)
                    ,Converter.Parse(rd["random_offset"],0f)
                    ,Converter.Parse(rd["follow"],false));
                box.Add(staticFx);
            }
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Bitmap(XmlReader rd,IEffectGroup box,string escape)
        {
            SetBitmapFx bitmap = new SetBitmapFx(Converter.Parse(rd["delay"],0f));
            box.Add(bitmap);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Prefab(XmlReader rd,IEffectGroup box,string escape)
        {
            string path = _ParseBattleFxPath(rd);
            if( !string.IsNullOrEmpty(path) )
            {
                PrefabFx prefabFx = new PrefabFx(path
                    ,Converter.Parse(rd["time"],0f)
                    ,Converter.Parse(rd["delay"],0f)
                    ,Converter.Parse(rd["scale"],1.0f)
                    ,Converter.Parse(rd["random_offset"],0f)
                    ,rd["bone"]
                    ,Converter.Parse(rd["no_sync"],false)
                    ,Converter.Parse(rd["random_rotation"],false));
                box.Add(prefabFx);
            }
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_ShadowGhostEffect(XmlReader rd,IEffectGroup box,string escape)
        {
            ShadowGhostEffect ghost = new ShadowGhostEffect(rd["state"] == "on");
            box.Add(ghost);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Environment(XmlReader rd,IEffectGroup box,string escape)
        {
            ME.Media.Fx.Environment env = new ME.Media.Fx.Environment(new Color(Converter.Parse(rd["r"],0)/255f,Converter.Parse(rd["g"],0)/255f,Converter.Parse(rd["b"],0)/255f,Converter.Parse(rd["a"],0)/255f),Converter.Parse(rd["time"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(env);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Fog(XmlReader rd,IEffectGroup box,string escape)
        {
            FogFx fog = new FogFx(new Color(Converter.Parse(rd["r"],0)/255f,Converter.Parse(rd["g"],0)/255f,Converter.Parse(rd["b"],0)/255f,Converter.Parse(rd["a"],0)/255f),Converter.Parse(rd["density"],0f),Converter.Parse(rd["start"],0f),Converter.Parse(rd["end"],0f),Converter.Parse(rd["time"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(fog);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Light(XmlReader rd,IEffectGroup box,string escape)
        {
            LightFx env = new LightFx(new Color(Converter.Parse(rd["r"],0)/255f,Converter.Parse(rd["g"],0)/255f,Converter.Parse(rd["b"],0)/255f,Converter.Parse(rd["a"],0)/255f),new Vector3(Converter.Parse(rd["x"],0f),Converter.Parse(rd["y"],0f),Converter.Parse(rd["z"],0f)),Converter.Parse(rd["time"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(env);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        static void _ReadXml_Effect_Cloud(XmlReader rd,IEffectGroup box,string escape)
        {
            CloudFx env = new CloudFx(new Color(Converter.Parse(rd["r"],0)/255f,Converter.Parse(rd["g"],0)/255f,Converter.Parse(rd["b"],0)/255f,Converter.Parse(rd["a"],0)/255f),Converter.Parse(rd["time"],1f),Converter.Parse(rd["delay"],0f));
            box.Add(env);
            if( rd.IsEmptyElement ) return;
            while( rd.Read() )
            {
                if( rd.NodeType == XmlNodeType.EndElement && rd.Name == escape )
                {
                    break;
                }
            }
        }

        public static bool isReady
        {
            get{return _ready;}
        }

        public static void OpenServerData()
        {
            var type1 = typeof(Dictionary<int,ServerData>);
            _serverData = new IdObjectSet<ServerData>(ServerDataPath).Open();
        }

        public static void Open()
        {
            if( _ready ) return;

            //-- 如果不引用泛型类型的容器类类型，运行时会发生异常 ---------------------------
            var type1 = typeof(Dictionary<int,SoldierData>);
            var type2 = typeof(Dictionary<int,DecoratorData>);
            var type3 = typeof(Dictionary<int,ServiceData>);
            var type4 = typeof(Dictionary<int,SkillData>);
            var type5 = typeof(Dictionary<int,ShotData>);
            var type6 = typeof(Dictionary<int,EquipData>);
            var type7 = typeof(Dictionary<int,EquipComposeCostData>);
            var type8 = typeof(Dictionary<int,EquipComposeData>);
            var type9 = typeof(Dictionary<int,EquipDecomposeData>);
            var type10 = typeof(Dictionary<int,EquipStrongData>);
            var type11 = typeof(Dictionary<int,EquipGenData>);
            var type12 = typeof(Dictionary<int,SuiteData>);
            var type13 = typeof(Dictionary<int,RuneData>);
            var type14 = typeof(Dictionary<int,CardData>);
            var type15 = typeof(Dictionary<int,GuideData>);
            var type16 = typeof(Dictionary<int,CodeSnippet>);
            var type17 = typeof(Dictionary<int,BuffData>);
            var type18 = typeof(Dictionary<int,AuraData>);
            var type19 = typeof(Dictionary<int,SceneData>);
            var type20 = typeof(Dictionary<int,CameraData>);
            var type21 = typeof(Dictionary<int,ActorData>);
            var type22 = typeof(Dictionary<int,SoundData>);
            var type23 = typeof(Dictionary<int,ProfessionEvaluationData>);
            var type24 = typeof(Dictionary<int,OpenData>);
            var type25 = typeof(Dictionary<int,DiamondData>);
            var type26 = typeof(Dictionary<int,GoodsData>);
            var type27 = typeof(Dictionary<int,QuestionnaireData>);
            var type28 = typeof(Dictionary<int,ME.Entity.ScenarioData>);
            var type29 = typeof(Dictionary<int,ME.Entity.TaskData>);
            var type30 = typeof(Dictionary<int,StarData>);
            var type31 = typeof(Dictionary<int,AreaData>);
            var type32 = typeof(Dictionary<int,StarScienceData>);
            var type33 = typeof(Dictionary<int,StarSceneData>);
            var type34 = typeof(Dictionary<int,StarSceneCostData>);
            var type35 = typeof(Dictionary<int,WalkerBookData>);
            var type36 = typeof(Dictionary<int,RefreshEnemyData>);
            var type37 = typeof(Dictionary<int,DropData>);
            var type38 = typeof(Dictionary<int,RankRewardData>);
            var type39 = typeof(Dictionary<int,EquipShopRefreshData>);
            var type40 = typeof(Dictionary<int,BuySystemData>);
            var type41 = typeof(Dictionary<int,StepwiseUnlockData>);
            var type42 = typeof(Dictionary<int,PanoplyData>);
            var type43 = typeof(Dictionary<int,BossTaskData>);

            _prefs = ME.Utils.Xml.Deserialize.FromCachedAsset<PrefsData>(PrefsPath);
            _boss_atlas = new IdObjectSet<BossAtlasData>(BossAtlasPath).Open();
            _decorator = new IdObjectSet<DecoratorData>(DecoratorPath).Open();
            _service = new IdObjectSet<ServiceData>(ServicePath).Open();
            _shot = new IdObjectSet<ShotData>(ShotPath).Open();
            _equip_composecost = new IdObjectSet<EquipComposeCostData>(EquipComposeCostPath).Open();
            _equip_compose = new IdObjectSet<EquipComposeData>(EquipComposePath).Open();
            _equip_decompose = new IdObjectSet<EquipDecomposeData>(EquipDecomposePath).Open();
            _equip_strong = new IdObjectSet<EquipStrongData>(EquipStrongPath).Open();
            _suite = new IdObjectSet<SuiteData>(SuitePath).Open();
            _rune = new IdObjectSet<RuneData>(RunePath).Open();
            _card = new IdObjectSet<CardData>(CardPath).Open();
            _guide = new IdObjectSet<GuideData>(GuidePath).Open();
            _code_snippets = new IdObjectSet<CodeSnippet>(CodeSnippetPath).Open();
            _aura = new IdObjectSet<AuraData>(AuraPath).Open();
            _planet = new IdObjectSet<SceneData>(ScenePath).Open();
            _camera = new IdObjectSet<CameraData>(CameraPath).Open();
            _soundData = new IdObjectSet<SoundData>(SoundPath).Open();
            _professionEvaluationData = new IdObjectSet<ProfessionEvaluationData>(ProfessionEvaluationPath).Open();
            _openData = new IdObjectSet<OpenData>(OpenPath).Open();
            _pvpDropData = new IdObjectSet<PVPDropData>(PVPPath).Open();
            _diamondData = new IdObjectSet<DiamondData>(DiamondPath).Open();
            _goodsData = new IdObjectSet<GoodsData>(GoodsPath).Open();
            _rechargeData = new IdObjectSet<RechargeData>(RechargePath).Open();
            _questionnaireData = new IdObjectSet<QuestionnaireData>(QuestionnairePath).Open();
            _walkerBookData = new IdObjectSet<WalkerBookData>(WalkerBookPath).Open();
            _scenarioData = new IdObjectSet<ME.Entity.ScenarioData>(ScenarioPath).Open();
            _taskData = new IdObjectSet<ME.Entity.TaskData>(TaskPath).Open();
            _starData = new IdObjectSet<StarData>(StarPath).Open();
            _areaData = new IdObjectSet<AreaData>(AreaPath).Open();
            _starScienceData = new IdObjectSet<StarScienceData>(StarSciencePath).Open();
            _starSceneData = new IdObjectSet<StarSceneData>(StarScenePath).Open();
            _starSceneCostData = new IdObjectSet<StarSceneCostData>(StarSceneCostPath).Open();
            _sceneObjectData = new IdObjectSet<SceneObjectData>(SceneObjectPath).Open();
            _refreshEnemyData = new IdObjectSet<RefreshEnemyData>(RefreshEnemyPath).Open();
            _dropData = new IdObjectSet<DropData>(DropPath).Open();
            _equipShopRefreshData = new IdObjectSet<EquipShopRefreshData>(EquipShopRefreshPath).Open();
            _rankRewardData = new IdObjectSet<RankRewardData>(RankRewardPath).Open();
            _evpMissionData = new IdObjectSet<EVPMissionData>(EVPMissionPath).Open();
            _buySystemData = new IdObjectSet<BuySystemData>(BuySystemPath).Open();
            _panoplyData = new IdObjectSet<PanoplyData>(PanoplyPath).Open();
            _stepwiseUnlockData = new IdObjectSet<StepwiseUnlockData>(StepwiseUnlockPath).Open();
            _bossTaskData = new IdObjectSet<BossTaskData>(BossTaskPath).Open();

            _layerDataSet = new LayerDataSet(TextAssetReader.Read(LayerPath));

            _forbiddenCharacterList = InitForbiddenList(TextAssetReader.Read(ForbiddenCharacterPath));


            _decalDataSet = new PlanetDecalDataSet(TextAssetReader.Read(DecalsPath));
            _story = new StoryData(StoryPath);
            _story.Open();
            _animSettings = new AnimationSettings(TextAssetReader.Read(AnimationPath));

            _behaviourLib = new SoldierBehaviourLib(BehaviourPath);
            _LoadFxMap();
            _monster = new List<SoldierData>();
            _boss = new List<SoldierData>();
            _hero = new List<SoldierData>();
            _kindlist = new List<SoldierData>();
            _npclist = new List<SoldierData>();
            combat_fx = GetIntPref("进战效果");
            decombat_fx = GetIntPref("脱战效果");
            PlanetBitmap.PixelCount = Mathf.Max(4,Mathf.Min(16,GetIntPref("Pixels")));
            _ready = true;
        }

        public static void _DeferredLoad_ActorData()
        {
            if( _actor == null )
            {
                _actor = new IdObjectSet<ActorData>(ActorSettingsPath).Open();
            }
        }

        public static void _DeferredLoad_BuffData()
        {
            if( _buff == null )
            {
                _buff = new IdObjectSet<BuffData>(BuffPath).Open();
            }
        }

        public static string _GetSkillDataRaw()
        {
            if( _skill == null )
            {
                using( AssetReader<TextAsset> ar = new AssetReader<TextAsset>(SkillPath) )
                {
                    TextAsset asset = ar.GetObject();
                    if(asset != null)
                        return asset.text;
                }
            }
            return null;
        }

        public static void _DeferredLoad_SkillData(string text)
        {
            if( _skill == null )
            {
                DebugEx.Profile("Deferred.SkillData.start");
                _skill = new IdObjectSet<SkillData>(SkillPath).OpenByString(text);
                _clazzSkill = new Dictionary<pelvavio.Profession,List<SkillData>>();
                _skill.ForEach((SkillData data)=>{
                    var clazz = data.clazz;
                    if( clazz != pelvavio.Profession.enmProfession_None )
                    {
                        List<SkillData> skills;
                        if( !_clazzSkill.TryGetValue(clazz,out skills) )
                        {
                            _clazzSkill[clazz] = skills = new List<SkillData>();
                        }
                        skills.Add(data);
                    }
                });
                DebugEx.Profile("Deferred.SkillData.end");
            }
        }

        public static void _DeferredLoad_EquipGenData()
        {
            if( _equip_gen == null )
            {
                DebugEx.Profile("Deferred.equip_gen.start");
                _equip_gen = new IdObjectSet<EquipGenData>(EquipGenPath).OpenByJson();
                DebugEx.Profile("Deferred.equip_gen.end");
            }
        }

        public static void _DeferredLoad_EquipData()
        {
            if( _equip == null )
            {
                DebugEx.Profile("Deferred.equip.start");
                _equip = new IdObjectSet<EquipData>(EquipPath).OpenByJson();
                DebugEx.Profile("Deferred.equip.end");
            }
        }

        public static string _GetPropertyRuleGenRaw()
        {
            if( _ruleGen == null )
            {
                using( AssetReader<TextAsset> ar = new AssetReader<TextAsset>(PropertyPath) )
                {
                    TextAsset asset = ar.GetObject();
                    if(asset != null)
                        return asset.text;
                }
            }
            return null;
        }

        public static void _DeferredLoad_PropertyRuleGen(string text)
        {
            if( _ruleGen == null )
            {
                DebugEx.Profile("Deferred.property.start");
                _ruleGen = new PropertyRuleGen();
                _ruleGen.Open(text);
                DebugEx.Profile("Deferred.property.end");
            }
        }

        public static string _GetSoldierDataRaw()
        {
            if( _soldier == null )
            {
                using( AssetReader<TextAsset> ar = new AssetReader<TextAsset>("json/data/config/soldier") )
                {
                    TextAsset asset = ar.GetObject();
                    if(asset != null)
                        return asset.text;
                }
            }
            return null;
        }

        public static void _DeferredLoad_SoldierData(string text)
        {
            if( _soldier == null )
            {
                DebugEx.Profile("Deferred.soldier.start");
                _soldier = new IdObjectSet<SoldierData>(SoldierPath).OpenByJson(text);
                _soldier.ForEach((SoldierData data)=>
                {
                    switch(data.cat)
                    {
                        case ESoldierCat.Monster:        _monster.Add(data);    break;
                        case ESoldierCat.LegendaryLeader: _boss.Add(data);       break;
                        case ESoldierCat.Hero:            _hero.Add(data);       break;
                        default:break;
                    }
                    if( data.kind != ESoldierKind.Generic )
                    {
                        _kindlist.Add(data);
                    }
                    if( data.type == ESoldierType.Creature )
                    {
                        _npclist.Add(data);
                    }
                });
                DebugEx.Profile("Deferred.soldier.end");
            }
        }


        public static void Close()
        {
            if( _ready )
            {

                _ready = false;
                if( _behaviourLib != null ) _behaviourLib.Dispose();
            }
        }

        #region Preference

        public static float GetFloatPref(string name)
        {
            return _prefs == null ? 0f : _prefs.GetFloat(name);
        }

        public static int GetIntPref(string name)
        {
            return _prefs == null ? 0 : _prefs.GetInteger(name);
        }

        public static string GetStrPref(string name)
        {
            return _prefs == null ? null : _prefs.GetString(name);
        }

        public static string GetComAIScript(pelvavio.Profession clazz)
        {
            return _prefs == null ? null : _prefs.GetString(string.Format("{0}_{1}","托管AI",(int)clazz));
        }
        #endregion

        #region Modifier Rule Generator

        public static PrefsData LoadPrefs()
        {
            return _prefs;
        }

        public static PropertyRuleProto FindPropertyRuleProto(System.Func<PropertyRuleProto,bool> filter)
        {
            if( _ruleGen == null ) _DeferredLoad_PropertyRuleGen(_GetPropertyRuleGenRaw());
            return _ruleGen.FindPropertyRuleProto(filter);
        }

        public static PropertyRuleProto FindPropertyRuleProto(int id)
        {
            if( _ruleGen == null ) _DeferredLoad_PropertyRuleGen(_GetPropertyRuleGenRaw());

            return _ruleGen.FindPropertyRuleProto(id);
        }
        #endregion

        #region Effect

        public static EffectRoot LoadEffect(int id)
        {
            EffectRoot root = null;
            return _fxMap.TryGetValue(id,out root) ? root : null;
        }
        #endregion

        #region Soldier

        public static Root<PlanetSoldier> NewBehaviour(string name)
        {
            if( _behaviourLib == null ) return null;
            return _behaviourLib.NewBehaviour(name);
        }

        public static void DestroyBehaviour(Root<PlanetSoldier> be)
        {
            if( _behaviourLib != null ) _behaviourLib.DestroyBehaviour(be);
        }

        public static void ForEachSoldierData(System.Action<SoldierData> callback)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            _soldier.ForEach(callback);
        }

        public static int GetMonsterCount()
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            return _monster.Count;
        }

        public static SoldierData GetNPCDataByID(int id)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            SoldierData result = null;
            for(int i=0,imax=_npclist.Count;i<imax;++i)
            {
                if( _npclist[i].id == id )
                {
                    result = _npclist[i];
                    break;
                }
            }
            return result;
        }

        public static SoldierData GetMonsterAt(int index)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            return index < 0 || index >= _monster.Count ? null : _monster[index];
        }

        public static void ForEachMonster(System.Action<SoldierData> callback)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            for(int i=0,imax=_monster.Count;i<imax;++i)
            {
                callback(_monster[i]);
            }
        }

        public static void ForEachHero(System.Action<SoldierData> callback)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            for(int i=0,imax=_hero.Count;i<imax;++i)
            {
                callback(_hero[i]);
            }
        }

        public static void ForEachBoss(System.Action<SoldierData> callback)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            for(int i=0,imax=_boss.Count;i<imax;++i)
            {
                callback(_boss[i]);
            }
        }

        public static int GetBossCount()
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            return _boss.Count;
        }

        public static SoldierData GetBossAt(int index)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            return index < 0 || index >= _boss.Count ? null : _boss[index];
        }

        public static SoldierData GetBossByID(int id)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            SoldierData result = null;
            for(int i=0,imax=_boss.Count;i<imax;++i)
            {
                if( _boss[i].id == id )
                {
                    result = _boss[i];
                    break;
                }
            }
            return result;
        }

        public static int GetSpellCount(pelvavio.Profession clazz)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            List<SkillData> skills;
            int count = 0;

            if( _clazzSkill.TryGetValue(clazz,out skills) )
            {
                for(int i=0,imax=skills.Count;i<imax;++i)
                {
                    SkillData skill_data = skills[i];
                    if( (skill_data.mode & ESkillMode.AsSpecialSpell) == 0 )
                        ++count;
                }
            }
            return count;
        }

        public static int GetSpecialSpellCount(pelvavio.Profession clazz)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            List<SkillData> skills;
            int count = 0;

            if( _clazzSkill.TryGetValue(clazz,out skills) )
            {
                for(int i=0,imax=skills.Count;i<imax;++i)
                {
                    SkillData skill_data = skills[i];
                    if( (skill_data.mode & ESkillMode.AsSpecialSpell) != 0 )
                        ++count;
                }
            }
            return count;
        }

        public static void ForEachSpell(System.Action<SkillData> cb)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            foreach(var kvp in _clazzSkill)
            {
                List<SkillData> skills = kvp.Value;
                for(int i=0,imax=skills.Count;i<imax;++i)
                {
                    SkillData skill_data = skills[i];
                    if( (skill_data.mode & ESkillMode.AsSpecialSpell) == 0 )
                        cb(skill_data);
                }
            }
        }

        public static void ForEachSpell(pelvavio.Profession clazz,System.Func<SkillData,bool> cb)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            List<SkillData> skills;
            if( _clazzSkill.TryGetValue(clazz,out skills) )
            {
                for(int i=0,imax=skills.Count;i<imax;++i)
                {
                    SkillData skill_data = skills[i];
                    if( (skill_data.mode & ESkillMode.AsSpecialSpell) == 0 && !cb(skill_data) )
                    {
                        break;
                    }
                }
            }
        }
        public static void ForEachSpecialSpell(pelvavio.Profession clazz,System.Func<SkillData,bool> cb)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            List<SkillData> skills;
            if( _clazzSkill.TryGetValue(clazz,out skills) )
            {
                for(int i=0,imax=skills.Count;i<imax;++i)
                {
                    SkillData skill_data = skills[i];
                    if( (skill_data.mode & ESkillMode.AsSpecialSpell) != 0 && !cb(skill_data) )
                    {
                        break;
                    }
                }
            }
        }

        public static void ForEachSpell(System.Func<SkillData,bool> cb)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            foreach(var kvp in _clazzSkill)
            {
                List<SkillData> skills = kvp.Value;
                for(int i=0,imax=skills.Count;i<imax;++i)
                {
                    SkillData skill_data = skills[i];
                    if( (skill_data.mode & ESkillMode.AsSpecialSpell) == 0 && !cb(skill_data) )
                    {
                        return;
                    }
                }
            }
        }

        public static bool ForEachStarCheck(System.Func<StarData,bool> cb)
        {
            var bCheck = false;
            _starData.ForEach((StarData data)=>
            {
                if(!bCheck && cb(data))
                {
                    bCheck = true;
                }
            });
            return bCheck;
        }

        public static void ForEachDecoratorData(System.Action<DecoratorData> callback)
        {
            if( _decorator != null )
            {
                _decorator.ForEach(callback);
            }
        }

        public static void ForEachTaskData(System.Action<ME.Entity.TaskData> callback)
        {
            if( _taskData != null )
            {
                _taskData.ForEach(callback);
            }
        }
        public static int Class2Soldier(pelvavio.Profession clazz)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            for(int i=0,imax=_hero.Count;i<imax;++i)
            {
                SoldierData data = _hero[i];
                if( data.clazz == clazz )
                {
                    return data.id;
                }
            }
            return 0;
        }

        public static SoldierData LoadSoldierData(pelvavio.Profession clazz)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            for(int i=0,imax=_hero.Count;i<imax;++i)
            {
                SoldierData data = _hero[i];
                if( data.clazz == clazz )
                {
                    return data;
                }
            }
            return null;
        }

        public static bool IsSoldierKind(int id,ESoldierType type)
        {
            SoldierData data = LoadSoldierData(id);
            return data==null?false:data.type == type;
        }

        public static SoldierData LoadSoldierData(int id)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            return _soldier.GetValue(id);
        }


        public static void ForEachBossAtlas(System.Action<BossAtlasData> callback)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            if( _boss_atlas != null )
            {
                _boss_atlas.ForEach(callback);
            }
        }

        public static BossAtlasData LoadBossAtlasData(int id)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            return _boss_atlas == null ? null : _boss_atlas.GetValue(id);
        }

        public static BossAtlasData LoadBossAtlasDataBySpell(int spell)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            BossAtlasData data = null;
            _boss_atlas.ForEach(delegate(BossAtlasData _data) {
                for(int i=0,imax=_data.spells.Length;i<imax;++i)
                {
                    if( _data.spells[i].id == spell )
                    {
                        data = _data;
                    }
                }
            });
            return data;
        }

        public static SoldierData LoadSoldierDataByKind(ESoldierKind kind)
        {
            _DeferredLoad_SoldierData(_GetSoldierDataRaw());
            for(int i=0,imax=_kindlist.Count;i<imax;++i)
            {
                SoldierData data = _kindlist[i];
                if( data.kind == kind )
                {
                    return data;
                }
            }
            return null;
        }

        public static DecoratorData LoadDecoratorData(int id)
        {
            return _decorator == null ? null : _decorator.GetValue(id);
        }

        public static ServiceData LoadServiceData(int id)
        {
            return _service == null ? null : _service.GetValue(id);
        }

        public static List<ServiceData> LoadServiceDatas(EServiceMode mode)
        {
            List<ServiceData> serviceList = new List<ServiceData>();

            if( _service != null )
            {
                _service.ForEach(delegate(ServiceData data){
                    if( data.Check(mode) )
                    {
                        serviceList.Add(data);
                    }
                });
            }

            return serviceList;
        }
        #endregion


        #region Skill

        public static SkillData LoadSkillData(int id)
        {
            _DeferredLoad_SkillData(_GetSkillDataRaw());
            return _skill.GetValue(id);
        }
        #endregion

        #region Shot

        public static ShotData LoadShotData(int id)
        {
            return _shot == null ? null : _shot.GetValue(id);
        }
        #endregion

        #region Code Snippet

        public static void RunCodeSnippet(int id)
        {
            if( id!=0 && _code_snippets != null )
            {
                CodeSnippet snippet = _code_snippets.GetValue(id);
                if( snippet != null )
                {
                    snippet.Run();
                }
            }
        }

        public static void RunCodeSnippet(int id,object ctx)
        {
            if( id!=0 && _code_snippets != null )
            {
                CodeSnippet snippet = _code_snippets.GetValue(id);
                if( snippet != null )
                {
                    snippet.Run(ctx);
                }
            }
        }

        public static void RunCodeSnippet(int id,object ctx,object arg0)
        {
            if( id!=0 && _code_snippets != null )
            {
                CodeSnippet snippet = _code_snippets.GetValue(id);
                if( snippet != null )
                {
                    snippet.Run(ctx,arg0);
                }
            }
        }

        public static void RunCodeSnippet(int id,object ctx,object arg0,object arg1)
        {
            if( id!=0 && _code_snippets != null )
            {
                CodeSnippet snippet = _code_snippets.GetValue(id);
                if( snippet != null )
                {
                    snippet.Run(ctx,arg0,arg1);
                }
            }
        }

        public static void RunCodeSnippet(int id,object ctx,object arg0,object arg1,object arg2)
        {
            if( id!=0 && _code_snippets != null )
            {
                CodeSnippet snippet = _code_snippets.GetValue(id);
                if( snippet != null )
                {
                    snippet.Run(ctx,arg0,arg1,arg2);
                }
            }
        }

        public static CodeSnippet LoadCodeSnippet(int id)
        {
            return _code_snippets == null ? null : _code_snippets.GetValue(id);
        }
        #endregion

        #region Buff
        public static BuffData LoadBuffData(int id)
        {
            _DeferredLoad_BuffData();
            return _buff.GetValue(id);
        }
        #endregion

        #region Aura

        public static AuraData LoadAuraData(int id)
        {
            return _aura == null ? null : _aura.GetValue(id);
        }
        #endregion

        #region equipment
		public static ItemBaseData LoadItemBaseData(int id)
		{
			EquipData data1 =LoadEquipData(id);
			if(null!=data1)return data1;
			RuneData data2=LoadRuneData(id);
			if(null!=data2)return data2;
			CardData data3=LoadCardData(id);
			if(null!=data3)return data3;
			return null;	
		}
        public static EquipData LoadEquipData(int id)
        {
            _DeferredLoad_EquipData();
            return _equip.GetValue(id);
        }
        public static EquipDecomposeData LoadEquipDecomposeData(EQuality quality,int level,int isSuit)
        {
            EquipDecomposeData eDD = null;
            _equip_decompose.ForEach((EquipDecomposeData data) =>
            {
                if( data.quality == quality && data.level == level && data.isSuit == isSuit )
                {
                    eDD = data;
                    return true;
                }
                return false;
            });
            return eDD;
        }
        public static EquipStrongData LoadEquipStrongData(EQuality quality,int level)
        {
            EquipStrongData eSD = null;
            _equip_strong.ForEach((EquipStrongData data) =>
            {
                if( data.quality == (int)quality && data.level == level )
                {
                    eSD = data;
                    return true;
                }
                return false;
            });
            return eSD;
        }
        public static EquipComposeData LoadEquipComposeData(int id)
        { return _equip_compose.GetValue(id); }
        public static EquipComposeData LoadEquipComposeData(int part,int level)
        {
            EquipComposeData eCD = null;
            int nowlevel = 0;
            _equip_compose.ForEach((EquipComposeData data) =>
            {
                if( data.pos == part && data.level > nowlevel && data.level <= level)
                {
                    eCD = data;
                    nowlevel = data.level;
                }
            });
            return eCD;
        }

        public static EquipComposeCostData LoadEquipComposeCostData(EQuality quality,int level)
        {
            EquipComposeCostData eCCD = null;
            _equip_composecost.ForEach((EquipComposeCostData data) =>
            {
                if( data.quality == quality && data.level <= level)
                {
                    eCCD = data;
                }
                return false;
            });
            return eCCD;
        }
        public static EquipGenData LoadEquipGenData(int id)
        {
            _DeferredLoad_EquipGenData();
            return _equip_gen.GetValue(id);
        }
        public static SuiteData LoadSuiteData(int id)
        { return _suite == null ? null : _suite.GetValue(id); }
        public static RuneData LoadRuneData(int id)
        { return _rune == null ? null : _rune.GetValue(id); }
        public static CardData LoadCardData(int id)
        { return _card == null ? null : _card.GetValue(id); }
        public static GuideData LoadGuideData(int id)
        {
            return _guide == null ? null : _guide.GetValue(id);
        }

        public static void ForEachGuideData(System.Action<GuideData> callback)
        {
            _guide.ForEach(callback);
        }
        #endregion

        #region Planet
        public static SceneData LoadSceneData(int id)
        {
            return _planet == null ? null : _planet.GetValue(id);
        }
        public static List<SceneData> LoadSceneDataByType(ESceneType type)
        {
            var list = new List<SceneData>();
            _planet.ForEach((SceneData data)=>{
                if(data.type == type)
                {
                    list.Add(data);
                }
            });
            return list;
        }
        
        public static List<SceneData> LoadSceneDataByKind(ESceneKind kind)
        {
            var list = new List<SceneData>();
            _planet.ForEach((SceneData data)=>{
                if(data.kind == kind)
                {
                    list.Add(data);
                }
            });
            return list;
        }

        public static CameraData LoadPlanetCameraData(int id)
        {
            return _camera==null ? null : _camera.GetValue(id);
        }
        #endregion

        #region Actor

        public static ActorData LoadActorData(int id)
        {
            return LoadActorData(id,Sex.enmSex_None);
        }

        public static ActorData LoadActorData(int id,Sex socketType)
        {
            _DeferredLoad_ActorData();

            ActorData src = _actor.GetValue(id);
            if( src != null )
            {
                int match = (int)socketType;
                ModelSocket[] sockets = src.sockets;
                if( match != 0 && sockets != null )
                {
                    for(int i=0,imax=sockets.Length;i<imax;++i)
                    {
                        ModelSocket socket = sockets[i];
                        if( match == socket.socketId )
                        {
                            return LoadActorData(socket.actorId,socketType);
                        }
                    }
                }
                return src;
            }
            return null;
        }

        public static ActorData LoadInheritedActorData(ActorData data)
        {
            if( data == null || data.inherit == 0 )
                return data;
            return LoadInheritedActorData(LoadActorData(data.inherit));
        }

        #endregion

        public static ServerData LoadServerData(int id)
        {
            OpenServerData();
            return _serverData == null ? null : _serverData.GetValue(id);
        }

        #region Layer
        public static LayerData LoadLayerData(string name)
        {
            return _layerDataSet == null ? null : _layerDataSet.GetLayerData(name ?? "default");
        }
        #endregion

        #region Decal

        public static PlanetDecalData LoadPlanetDecalData(string name)
        {
            return _decalDataSet == null ? null : _decalDataSet.GetPlanetDecalData(name);
        }
        #endregion


        #region Story
        public static StoryData LoadStoryData()
        {
            return _story;
        }
        
        public static EpisodeData LoadStory(int id)
        {
            return _story == null ? null : _story.GetEpisodeByID(id);
        }

        public static EpisodeData LoadStory(int ch,int ep)
        {
            return _story == null ? null : _story.GetData(ch,ep);
        }
        #endregion

        #region Animation

        public static AnimationSheet LoadAnimationSheet(string name)
        {
            return _animSettings.GetValue(string.IsNullOrEmpty(name) ? "default" : name);
        }
        #endregion

        #region Sound

        public static SoundData LoadSoundData(int soundID)
        {
            return _soundData.GetValue(soundID);
        }

        public static SoundData LoadSoundData(string name)
        {
            SoundData data = null;
            for(int i=0,imax=_soundData.size;i<imax;++i)
            {
                SoundData _data = _soundData.dataSet[i];
                if( name == _data.name )
                {
                    data = _data;
                    break;
                }
            }
            return data;
        }

        public static int GetSoundID(string name)
        {
            SoundData data = LoadSoundData(name);
            return data == null ? 0 : data.id;
        }
        #endregion

        #region ProfessionEvaluation
        public static ProfessionEvaluationData LoadProfessionEvaluationData(Profession professionType)
        {
            return _professionEvaluationData.GetValue((int)professionType);
        }
        #endregion

        #region Open
        public static OpenData LoadOpenData(int id)
        {
            return _openData.GetValue(id);
        }

        public static OpenData LoadOpenDataBySystemId(int systemid)
        {
            OpenData odata = null;
            _openData.ForEach(delegate(OpenData data)
            {
                if( data.systemList != null )
                {
                    for(int i=0,imax=data.systemList.Length;i<imax;++i)
                    {
                        if( data.systemList[i] == systemid )
                        {
                            odata = data;
                        }
                    }
                }
            });
            return odata;
        }
        #endregion

        #region pvp
        public static PVPDropData LoadPVPDropData(int level)
        {
            PVPDropData pvpDropData = null;
            _pvpDropData.ForEach(delegate(PVPDropData data){
                if( data.baseLevel == level + 1 )
                {
                    pvpDropData = data;
                }
            });
            return pvpDropData;
        }
        #endregion

        #region Diamond
        public static void ForEachDiamondData(System.Action<DiamondData> callback)
        {
            _diamondData.ForEach(delegate(DiamondData data){
                callback(data);
           });
        }
        #endregion

        #region Goods
        public static void ForEachGoods(System.Action<GoodsData> callback)
        {
            _goodsData.ForEach(delegate(GoodsData data){
                callback(data);
           });
        }

        public static GoodsData LoadGoodsData(int id)
        {
            return _goodsData.GetValue(id);
        }
        #endregion

        #region Recharge
        public static void ForEachRechargeData(System.Action<RechargeData> callback)
        {
            _rechargeData.ForEach(delegate(RechargeData data){
                callback(data);
           });
        }

        public static bool ForEachBossDataCheck(System.Func<SoldierData,bool> cb)
        {
            int count = GetBossCount();
            bool bCheck = false;
            for(int i = 0; i < count; i++)
            {
                var data = GetBossAt(i);
                if(cb(data))
                {
                    bCheck = true;
                    break;
                }
            }
            return bCheck;
        }

        public static RechargeData LoadRechargeData(int id)
        {
            return _rechargeData.GetValue(id);
        }
        #endregion

        #region Star
        public static StarData LoadStarData(int id)
        {
            return _starData.GetValue(id);
        }

        public static StarData LoadStarDataByColliderName(string colliderName)
        {
            StarData starData = null;
            _starData.ForEach(delegate(StarData data){
                if( data.colliderName == colliderName )
                {
                    starData = data;
                }
            });
            return starData;
        }

        public static AreaData LoadAreaData(int id)
        {
            return _areaData.GetValue(id);
        }

        public static AreaData LoadAreaDataByName(string name)
        {
            AreaData areaData = null;
            _areaData.ForEach(delegate(AreaData data){
                if( data.name == name )
                {
                    areaData = data;
                }
            });
            return areaData;
        }

        public static StarScienceData LoadStarScienceData(int id)
        {
            return _starScienceData.GetValue(id);
        }

        public static StarSceneData LoadStarSceneData(int id)
        {
            return _starSceneData.GetValue(id);
        }

        public static StarSceneCostData LoadStarSceneCostData(int kind,int count)
        {
            StarSceneCostData costData = null;
            _starSceneCostData.ForEach(delegate(StarSceneCostData data){
                if( data.kind == kind && data.count == count )
                {
                    costData = data;
                }
            });
            return costData;
        }
        #endregion

        #region StarScene
        public static void ForeachStarSceneData(System.Action<StarSceneData> callback)
        {
            _starSceneData.ForEach(delegate(StarSceneData data){
                    callback(data);
               });
        }
        #endregion

        private static List<string> InitForbiddenList(string strs)
        {
            string[] strList = strs.Split(new string[]{"\r\n"},StringSplitOptions.None);
            List<string> strResult = new List<string>();
            for(int i = 0,max = strList.Length;i<max;i++){
                strResult.Add(strList[i]);
            }
            return strResult;
        }
        public static void ForEachForbiddenStrs(System.Func<string,bool> callback)
        {
            for(int i = 0,max = _forbiddenCharacterList.Count;i < max;i++){
                if(callback(_forbiddenCharacterList[i]))
                    break;
            }
        }

        #region Questionnaire
        public static QuestionnaireData LoadQuestionnaireData(int id)
        {
            return _questionnaireData.GetValue(id);
        }

        public static void ForEachQuestionnaireData(System.Action<QuestionnaireData> callback)
        {
            _questionnaireData.ForEach(delegate(QuestionnaireData data){
                callback(data);
           });
        }
        public static void ForEachQuestionnaireData(System.Func<QuestionnaireData,bool> callback)
        {
            _questionnaireData.ForEach(delegate(QuestionnaireData data){
                if(!callback(data)) return;
           });
        }
        #endregion

        #region Scenario
        public static List<ME.Entity.ScenarioData> LoadScenarioData(int id)
        {
            List<ME.Entity.ScenarioData> dataList = new List<ME.Entity.ScenarioData>();
            _scenarioData.ForEach(delegate(ME.Entity.ScenarioData data)
                {
                    if( data.cid == id  )
                    {
                        dataList.Add(data);
                    }
                });
            return dataList;
        }
        #endregion

        #region Task
        public static ME.Entity.TaskData LoadTaskData(int id)
        {
            return _taskData.GetValue(id);
        }
        #endregion

        #region EquipShopRefreshData
        public static EquipShopRefreshData LoadEquipShopRefreshData(int level)
        {
            EquipShopRefreshData retData = null;
            _equipShopRefreshData.ForEach(delegate(EquipShopRefreshData data){
                if( data.playerLevel == level )
                {
                    retData = data;
                }
            });
            return retData;
        }
        #endregion

        #region EVPMissionData
        public static EVPMissionData LoadEVPMissionData (int mission)
        {
            return _evpMissionData.GetValue(mission);
        }
        #endregion

        public static BuySystemData LoadBuySystemData (int id)
        {
            return _buySystemData.GetValue(id);
        }
        #region SceneObject
        public static SceneObjectData LoadSceneObjectData (int id)
        {
            return _sceneObjectData.GetValue(id);
        }
        #endregion


        #region Panoply
        public static void ForeachPanoplyData(System.Action<PanoplyData> callback)
        {
            _panoplyData.ForEach(delegate(PanoplyData data){
                    callback(data);
               });
        }

        public static List<StepwiseUnlockData> GetStepwiseUnlockDatas(int type)
        {
            List<StepwiseUnlockData> list = new List<StepwiseUnlockData>();
            _stepwiseUnlockData.ForEach(
                (StepwiseUnlockData data)=>
                {
                    if( 0 == type || type==data.type )
                    {
                        list.Add(data);
                    }
                });
            return list;
        }

        public static StepwiseUnlockData LoadStepwiseUnlockData (int id)
        {
            return _stepwiseUnlockData.GetValue(id);
        }

        public static List<PanoplyData> GetPanoplyDatas()
        {
            List<PanoplyData> list = new List<PanoplyData>();
            _panoplyData.ForEach(delegate(PanoplyData data){
                list.Add(data);
            });
            return list;
        }

        public static PanoplyData LoadPanoplyData (int id)
        {
            return _panoplyData.GetValue(id);
        }
        #endregion


        #region Acceptable Task
        public static List<ME.Entity.TaskData> LoadAcceptableTaskData (int prevID)
        {
            var tasks = new List<ME.Entity.TaskData>();
            _taskData.ForEach(delegate(ME.Entity.TaskData data) {
                if (data.preposingID == prevID)
                {
                    tasks.Add(data);
                }
            });
            return tasks;
        }
        #endregion

        #region Walkerbook
        public static WalkerBookData LoadWalkerBookData(int id)
        {
            return _walkerBookData.GetValue(id);
        }

        public static void ForEachWalkerBookData(System.Action<WalkerBookData> callback)
        {
            _walkerBookData.ForEach(delegate(WalkerBookData data){
                callback(data);
           });
        }
        #endregion

        #region EVPMissionData
        public static void ForEachEVPMissionData(System.Action<EVPMissionData> callback)
        {
            _evpMissionData.ForEach(delegate(EVPMissionData data){
                callback(data);
           });
        }
        #endregion

        #region star refresh enemy
        public static RefreshEnemyData LoadRefreshEnemyData(int level)
        {
            RefreshEnemyData costData = null;
            _refreshEnemyData.ForEach(delegate(RefreshEnemyData data){
                if( data.level == level )
                {
                    costData = data;
                }
            });
            return costData;
        }
        #endregion

        #region Drop
        public static DropData LoadDropDataByResource(int type, int value)
        {
            DropData dropData = null;
            _dropData.ForEach(delegate(DropData data){
                int attrValueMax = data.attrValueMax == -1 ? int.MaxValue : data.attrValueMax;
               
                if(data.attrType == type && data.attrValueMin <= value && attrValueMax >= value )
                {
                    dropData = data;
                }
            });
            return dropData;
        }
        public static DropData LoadDropDataByActor(int actor)
        {
            DropData dropData = null;
            _dropData.ForEach(delegate(DropData data){
                if(data.actor == actor)
                {
                    dropData = data;
                }
            });
            return dropData;
        }
        #endregion

        #region rank reward
        public static RankRewardData LoadRankRewardData(int id)
        {
            return _rankRewardData.GetValue(id);
        }
        
        public static void ForEachRankRewardData(System.Action<RankRewardData> callback)
        {
            _rankRewardData.ForEach(delegate(RankRewardData data){
                callback(data);
           });
        }
        #endregion

        #region BossTaskData

        public static BossTaskData LoadBossTaskData(int id)
        {
            return _bossTaskData.GetValue(id);
        }

        public static void ForEachBossTaskData(System.Action<BossTaskData> callback)
        {
            _bossTaskData.ForEach(delegate(BossTaskData data){
                callback(data);
            });
        }
        #endregion
    }
}
