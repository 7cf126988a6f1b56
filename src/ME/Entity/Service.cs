/*
 * Wraps a service entry for one soldier, exposing its data fields and passing show, hide and
 * execute events to Lua handlers with the soldier, the service and a caller context. Instances
 * come only from CreateService, which refuses a null soldier or data. openLevel derives the lowest
 * player level among the service's open systems.
 */
using LuaInterface;
namespace ME.Entity
{
    [LuaBind]
    public class Service
    {
        private ServiceData _data;
        private PlanetSoldier _who;
        // Construct
        private Service( PlanetSoldier who, ServiceData data )
        {
            _data = data;
            _who = who;
        }
        // 编号
        public int id
        {
            get { return _data.id; }
        }

        // 原始数据
        public ServiceData data
        {
            get { return _data; }
        }

        // 显示名称
        public string tags
        {
            get { return _data.name; }
        }

        // 图标名称
        public string icon
        {
            get { return _data.icon; }
        }

        // Ui路径
        public string uiPath
        {
            get { return _data.uiPath; }
        }

        // 网址
        public string url
        {
            get { return _data.url; }
        }
        // 描述
        public string text
        {
            get { return Strings.GetServiceVars(_data, "text"); }
        }

        // 开放等级
        public int openLevel
        {
            get
            {
                if (_data.systems == null) {
                    return 0;
                }
                // Starts at int.MaxValue and keeps the lowest playerLevel among systems that load,
                // so levels 10 and 5 give 5. Null systems, or none loading, give 0.
                int level = int.MaxValue;
                for ( int i = 0, count = _data.systems.Length; i < count; i++ )
                {
                    OpenData open = GameData.LoadOpenData(_data.systems[i]);
                    if ( open == null ) {
                        continue;
                    }
                    if (open.playerLevel < level) {
                        level = open.playerLevel;
                    }
                }
                return level == int.MaxValue ? 0 : level;
            }
        }

        // 创建服务
        public static Service CreateService( PlanetSoldier who, ServiceData data )
        {
            // Returns null instead of throwing when either argument is null.
            return (who != null && data != null) ? new Service( who, data ) : null;
        }
        // 检查状态
        public bool CheckMode( EServiceMode mode )
        {
            return _data.Check(mode);
        }

        #region 逻辑
        // 服务可用状态
        public bool OnShow(object context)
        {
            object r = Scripting.Lua.ScriptCaching.Call("OnServiceShow", _who, this, context);
            // Any Lua result that is not a bool, including null, counts as not shown.
            return (r is bool) ? (bool)r : false;
        }

        // 服务不可用状态
        public void OnHide(object context)
        {
            Scripting.Lua.ScriptCaching.Call("OnServiceHide", _who, this, context);
        }

        // 执行服务
        public void Execute(object context)
        {
            Scripting.Lua.ScriptCaching.Call("OnServiceExecute", _who, this, context);
        }

        // 销毁处理
        public void OnDestroy()
        {
        }
        #endregion
    }
}
