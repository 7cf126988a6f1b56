/*
 * A buff that a Shot carries. Creating one links it to the shot and starts it at once. Start runs
 * the shot's Buff_Start rule phase and shows the buff effect. When the interval is above zero, it
 * also makes a repeating scene timer whose ticks call Active. AddStack adds a layer, sets the
 * remaining activations and the consumption factor, and adds the configured property rules to the
 * shot. Active counts down and calls the Lua hook; the buff ends when the count reaches zero. End
 * undoes everything and clears _shot, so later calls do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using ME.Utils;

namespace ME.Entity
{
	[LuaInterface.LuaBind]
	public class ShotBuff {

		/// <summary>
		/// One counter shared by every buff. It goes up each time a timer is made, so two buffs
		/// with the same data id still get different timer names.
		/// </summary>
		static int _id_gen = 0;
		Aura _aura;
		Shot _shot;
		BuffData _data;
		int _activeTimes;
		float _div;
		int _stack;
        ME.Scene.PlanetScene _scene;
		ME.Utils.Timer _timer = null;
		LinkedList<PropertyRule> _rules = null;
		float _interval;

		private ShotBuff()
		{
		}

		public int id
		{
			get { return _data.id; }
		}

		public string name {
			get{ return _data.name; }
		}

		/// <summary>
		/// 每隔x秒作用一次,0就是无间隔作用.
		/// </summary>
		/// <value>The interval.</value>
		public float interval
		{ 
			get{ return _interval; } 
		}

		public int count{
			get{ return _activeTimes; }
		}

		public int stack{ get{ return _stack; } }

		/// <summary>
		/// 消耗系数.
		/// </summary>
		/// <value>The div.</value>
		public float div {
			get{ return _div; }
		}

		public BuffData data { get{ return _data; } }

		public Aura aura { get { return _aura; } }

		/// <summary>
		/// Returns null if the data or the receiver is null. Otherwise the buff comes back already
		/// attached to the shot and started.
		/// </summary>
		internal static ShotBuff CreateBuff( BuffData buffData,Shot rcv)
		{
			if (rcv != null && buffData!=null)
			{
				ShotBuff buff = new ShotBuff();
				buff.OnCreate(buffData,rcv);
				return buff;
			}
			return null;
		}

		/// <summary>
		/// Aura buffs never run out: AddStack ignores _data.count for them and sets _activeTimes to
		/// -1.
		/// </summary>
		internal static ShotBuff CreateAuraBuff( Aura aura,BuffData buffData,Shot rcv)
		{
			if (rcv != null && buffData != null) {
				ShotBuff buff = new ShotBuff ();
				buff.OnCreateAura ( buffData,aura, rcv);
				return buff;
			}
			return null;
		}


		private void OnCreate(BuffData data,Shot rcv)
		{
            _aura = null;
            _shot = rcv;
            _scene = _shot.scene;
            _data = data;
            _stack = 0;
            _interval = _data.interval;
            //关联shot
            _shot.AddBuff(this);
            //开始执行
            Start();
        }

		private void OnCreateAura(BuffData data,Aura aura, Shot rcv)
		{
			_aura = aura;
			_shot = rcv;
            _scene = _shot.scene;
			_data = data;
			_stack = 0;
			_interval = _data.interval;
			//关联shot
			_shot.AddBuff(this);
			//开始执行
			Start();
        }
        /// <summary>
        /// 增加一层
        /// </summary>
        public void AddStack()
        {
            // For example, with count 4 at stack 2, _activeTimes is 4 and _div is 0.5. With an
            // aura, or a count of zero or less, _activeTimes is -1 and _div equals the stack.
            int count = _aura != null ? 0 : _data.count;
            bool add = false;
            // Stacks stop at _data.stack. A call past that limit still resets the activation
            // count, but it adds no rules.
            if (_stack < _data.stack)
            {
                _stack += 1;
                add = true;
            }
            if (count > 0)
            {
                _activeTimes = count;
                _div = (float)_stack / (float)count;
            }
            else
            {
                _activeTimes = -1;
                _div = _stack;
            }
            if (_timer != null)
            {
                _timer.enabled = false;
                _timer.Ticked = _timer_Ticked;
                _timer.enabled = true;
            }
            // Each new layer adds a fresh copy of every configured rule, so rules build up per
            // layer. A rule the shot rejects is logged and not kept, so End never removes it.
            if (add && _data.rules != null)
            {
                var count2 = _data.rules.Length;
                if (_rules == null)
                {
                    _rules = new LinkedList<PropertyRule>();
                }
                for (int i = 0; i < count2; ++i)
                {
                    var cfg = _data.rules[i];
                    var rule = new PropertyRule(cfg);
                    if (_shot.AddRule(rule))
                    {
                        _rules.AddLast(rule);
                    }
                    else
                    {
                        GameLog.Error(ELogCat.Spell, "can not add rule for buff: {0}", id);
                    }
                }
            }
        }

		/// <summary>
		/// _interval is only read when Start creates the timer. Changing it here does not change
		/// the period of a timer that already exists.
		/// </summary>
		public void AddIntervalTime(float time)
		{
			_interval += time;
		}

		public void Start()
		{
            _shot.OnPropertyRulePhase( EPropertyRulePhase.Buff_Start, this);
            if ( !string.IsNullOrEmpty(_data.shot_fx) )
				_shot.CreateBuffEffect (id, _data.shot_fx);
			//count为-1，是永久技能
			//开始了一个定时器
			if (_timer == null && _interval > 0)
			{
                // For example, data id 7 with the counter going from 2 to 3 gives "SHOT_BUFF7/3".
                _timer = _scene.CreateTimer(string.Format("SHOT_BUFF{0}/{1}",_data.id, _id_gen += 1) , _interval  );
                _timer.Ticked = this._timer_Ticked;
			}
			// AddStack must run after the timer exists so it can refresh that timer along with the
			// new activation count.
			AddStack ();
            //调用脚本
            ME.Scripting.Lua.ScriptCaching.Call("OnBuffStart",this,_shot);
        }

        void _OnFlashMove()
        {
            this.Active();
        }

        public void End()
		{
			End ( false );
		}

		/// <summary>
		/// Calling End a second time is harmless. With _timer and _shot already null, nothing else
		/// runs. OnBuffEnd is called before _shot is cleared, so the script still gets the shot.
		/// </summary>
		void End( bool isDestroy )
		{
			if (_aura != null) 
			{
				_aura = null;
			}

			if (_timer != null) {
				_timer.enabled = false;
				_timer = null;
			}

            if (_shot!=null)
            {
                if ( !string.IsNullOrEmpty( _data.shot_fx ) )
                    _shot.DestoryBuffEffect( id );
                _shot.RemoveBuff( this );
                if ( _rules != null )
                {
                    for( var node = _rules.First; node != null; node = node.Next)
                    {
                        _shot.RemoveRule( node.Value );
                    }
                    _rules.Clear();
                    _rules = null;
                }
                ME.Scripting.Lua.ScriptCaching.Call("OnBuffEnd", this, _shot);
                _shot = null;
            }

		}

		public void Active()
		{
            // This catches a timer tick or outside call that arrives after the buff has ended.
            if (_shot == null)
            {
                End(false);
                return;
            }
            // A count of -1 is never lowered, so unlimited buffs never reach zero here.
            if (_activeTimes > 0)
            {
                --_activeTimes;
            }
            ME.Scripting.Lua.ScriptCaching.Call("OnBuffActive", this, _shot);
            if (_activeTimes == 0)
            {
                End(false);
            }
        }

		void _timer_Ticked( ME.Utils.Timer timer )
		{
			Active ();
		}

		public void OnShotDestroy()
		{
			End ( true ); 
		}
	}
}
