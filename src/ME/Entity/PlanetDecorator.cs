/*
 * Places a decorator in the planet scene from DecoratorData: SetDecoratorData applies the data and
 * builds its actor, and each 2D move refreshes its AABB and quadtree node. Path-grid blocks are
 * written only while it is alive. OnDie runs once, playing the die effect and corpse actor unless
 * called from OnDestroy, and always running the die code snippet; destruction then removes it from
 * its node and the scene.
 */
using UnityEngine;

namespace ME.Entity {
using AI.QT;
using Media.Fx;

[LuaInterface.LuaBind]
public class PlanetDecorator : PlanetEntity, IObject {
    public	DecoratorData	data { get { return this._data; } }
	public	int		    	id   { get { return _data.id;   } }
	public	EDecoratorMode	mode { get { return _data.mode; } }
	public	EDecoratorType	type { get { return _data.type; } }
	
	/// <summary>
	/// Tests the Destructible flag bit in mode.
	/// </summary>
	public bool isDestructible { get { return 0 != (_data.mode & EDecoratorMode.Destructible); } }

	private	DecoratorData	    _data;
	private AABB                _aabb;
    public	AABB aabb {
        get { return this._aabb; }
    }
	private	QuadNode<PlanetDecorator>	_node;
	private	bool		        _isDie;
	private	DecoratorShaderReplacement	_shaderRepl;
	public  override void SetStaging() {
        base.SetStaging();
        _scene.PlayFx(0, _data.born_fx, _position2d);
	}
	public	void SetDecoratorData(DecoratorData data) {
		OnEntityDataApplied(data);
		_data = data;
		this.CreateActorProxy(_data.GetActorData());
	}

    /// <summary>
    /// OnDie(true) first, so the die snippet runs once even when the decorator is destroyed without
    /// having died.
    /// </summary>
    protected override void OnDestroy() {
        OnDie(true, null);
        if (_node != null) {
            _node.Delete(this);
            _node = null;
        }
        if (_scene != null) {
            _scene.RemoveDecorator(this);
        }
        base.OnDestroy();
    }

    /// <summary>
    /// After death the box and node are no longer updated.
    /// </summary>
    protected override void OnPosition2dChanged() {
        if (!_isDie) {
            _aabb.Update(this._position2d);
            _QuadNodeChanged();
        }
        base.OnPosition2dChanged();
    }
	
    protected override void OnPosition3dChanged() {
        base.OnPosition3dChanged();
        _UpdateRotation();
    }
    
    /// <summary>
    /// Reinserts only when the box leaves the current node's bounds; a decorator with no node is
    /// inserted unless dead.
    /// </summary>
    private	void _QuadNodeChanged() {
		if (_node != null) {
			if (!_node.Contains(_aabb)) {
				_node.Delete(this);
				_node = _scene.Insert(this);
			}
		}
		else if (!_isDie) {
			_node = _scene.Insert(this);
		}
	}

	public void OnDie(bool isDestroy, object args) {
        if (!_isDie) {
            _isDie  = true;
            // Setting _isDie before this makes _WritePathInfo write nothing from here on.
            this._OnCellChanged(_cell, _cell);
            if (!isDestroy) {
    			PlayFx(_data.die_fx);
    			this.PushActorStack(_data.GetCorpseActorData());
            }
            GameData.RunCodeSnippet(this.data.code_die, this, args);
        }
	}

	protected override void _ClearPathInfo(int cell_x, int cell_y) {
		if (_sizeRT + _extendRT > 0) {
			_grid.ClearBlock(_localId, cell_x, cell_y, _sizeRT, _extendRT);
		}
	}
	protected override void _WritePathInfo(int cell_x, int cell_y) {
		if (!_isDie && _sizeRT + _extendRT > 0) {
			_grid.WriteBlock(_localId, cell_x, cell_y, _sizeRT, _extendRT);
		}
	}

	protected override void OnCreateActorProxy() {
        // The _shaderRepl check means the replacement filter is created and added only once for
        // this decorator.
        if (_actorProxy != null && _shaderRepl == null) {
            _shaderRepl    = new DecoratorShaderReplacement(this);
            _actorProxy.AddFilter(_shaderRepl);
            if (_actorProxy.data.id == 58) {
                _actorProxy.Play("ready");
            }
        }
	}

	/// <summary>
	/// Distance from the edge, clamped at zero: a center distance of 5 with radius 2 and tolerance
	/// 1 gives 2; a center distance of 2 gives 0.
	/// </summary>
	public	float DistanceToPoint(Vector3 wrap2d, float tolerance) {
		float distance = _grid.Distance(_position2d, wrap2d) - _radius - tolerance;
		return distance > 0 ? distance : 0;
	}
	
	/// <summary>
	/// An id of 0 means no effect.
	/// </summary>
	public	void PlayFx(int id) {
		if (_scene != null && id != 0) {
			_scene.PlayFx(0, id, _position2d);
		}
	}

    public bool isAlive {
        get { return !_isDie; }
    }
    public int nodeType {
        get { return 32; }
    }
}

}
