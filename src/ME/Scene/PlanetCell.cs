/*
 * Holds one pathfinding grid cell with its occupancy, costs and zone, plus a pool that reuses
 * cells. Occupancy is an EBarrierMask owned by one agent id. The Write methods claim the cell
 * under rules that depend on the current mask, and the Clear methods release it only for the
 * owning id. Other fields hold brushfire values compared against an agent's own value, a zone id
 * that is written once, and a map of reach ids by type. int.MinValue means no agent or no zone,
 * and float.MaxValue means no brushfire yet. PlanetCellPool hands out cells by index, and its
 * Clear rewinds the pool so the same objects are reset and reused.
 */
using System.Collections.Generic;
using UnityEngine;
using ME.Utils;
using ME.AI.PF;
using ME.Entity;

namespace ME.Scene
{
	// 寻路网格中的格子
	public class PlanetCell : ME.AI.PF.ICell
	{
        // 方格左上角角点坐标
        private int _x, _y;
		// 该格子序号
		private int _index;
        // 临时权重
        private int _extra;
        // 预约角色
        private int _agentId;
		// 地形层
		private int _layerId;
		// 区域编号
		private int _zoneId;
		// 寻路数据
		private float _nbrushfire;
		/// <summary>
		/// Agent that holds the reservation matching _qbrushfire; int.MinValue when there is none.
		/// </summary>
		private int _qagentId;
		private float _qbrushfire;
		// 屏蔽层级
		private EBarrierMask _mask;
		// 可达性
		private Dictionary<int, int> _reachfire;
		/// <summary>
		/// Leaves _reachfire null; PlanetCellPool.Allocate builds cells this way, and Reset creates
		/// the dictionary later.
		/// </summary>
		public PlanetCell()
		{
		}
		// 重置网格
		public PlanetCell(int x, int y, int index)
		{
			_x = x;
			_y = y;
			_index = index;
            _extra = 0;
			_qagentId = int.MinValue;
			_agentId = int.MinValue;
			_layerId = 0;
			_zoneId = int.MinValue;
			_nbrushfire = float.MaxValue;
			_qbrushfire = float.MaxValue;
			_mask = EBarrierMask.None;
			_reachfire = new Dictionary<int, int>();
		}
		// 格子 X 坐标
		public int x { get { return _x; } }
		// 格子 Y 坐标
		public int y { get { return _y; } }
		// 格子的索引
		public int index { get { return _index; } }
        // 临时权重
        public int extra { get { return _extra; } }
        // 预约角色
        public int qagentId { get { return _qagentId; } }
        // 预约角色
        public int agentId { get { return _agentId; } }
		// 层级
		public int layerId { get { return _layerId; } set { if (value >= 0) _layerId = value; } }
        // 区域
        public int zoneId { get { return _zoneId; } }
        // 格子的寻路数值
        public float brushfire { get { return _nbrushfire; } }
        // 获取屏蔽层
        public EBarrierMask mask { get { return _mask; } }
        // 获取可达性
        public Dictionary<int, int> reachfire { get { return _reachfire; } }
        // 返回是否有障碍
        public bool unreachable { get { return _mask < 0; } }
        // 当前格子被屏蔽
        public bool isBlocked { get { return _mask == EBarrierMask.Block; } }
        // 返回是否有障碍
        public bool isBarrier { get { return _mask == EBarrierMask.Barrier; } }
        // 返回是否拥挤
        public bool isCrowded { get { return _mask == EBarrierMask.Crowd; } }
        // 返回是否为空
        public bool isEmpty { get { return _mask == EBarrierMask.None; } }
        // 重置该格子到初始状态
        public PlanetCell Reset(int x, int y, int index)
		{
			_x = x;
			_y = y;
			_index = index;
            _extra = 0;
			_qagentId = int.MinValue;
			_agentId = int.MinValue;
			_layerId = 0;
			_zoneId = int.MinValue;
			_nbrushfire = float.MaxValue;
			_qbrushfire = float.MaxValue;
			_mask = EBarrierMask.None;
			// Covers cells made by the empty constructor, which have no dictionary yet.
			if (_reachfire != null) _reachfire.Clear(); else _reachfire = new Dictionary<int, int>();
			return this;
        }
        // 确定这个细胞是否不可达为所提供的代理人
        public bool IsUnreachable(IAgent agent)
		{
            // A negative mask always blocks; otherwise the cell is unreachable when its brushfire
            // is below the agent's, for example a cell at 3 against an agent at 5.
            return _mask < 0 || _nbrushfire < agent.brushfire;
        }
        // 确定这个细胞是否无法到达所提供的画笔火
        public bool IsUnreachable(float brushfire)
		{
            return _mask < 0 || _nbrushfire < brushfire;
        }
        // 获取格子的临时权重
        public int GetExtraCost(int agentId, float brushfire)
		{
            // Only a crowded cell has a cost, and not for the agent that occupies it: after three
            // WriteCrowd calls, every other agent pays 15. The brushfire argument is not used.
            return _mask == EBarrierMask.Crowd && _agentId != agentId ? _extra : 0;
        }
        // 将区域编号写入到格子
        public void WriteZone(int id)
		{
			if (_zoneId == int.MinValue) { _zoneId = id; }
		}
        // 从格子中清除区域编号
        public void ClearZone(int id)
		{
			if (_zoneId == id) { _zoneId = int.MinValue; }
		}
        // 写入拥挤
        public void WriteCrowd(int id)
		{
            // 如果该点无其他目标则占用(不会占用其他阵营)
            if (_agentId == int.MinValue)
			{
                _mask = EBarrierMask.Crowd;
                _agentId = id;
            }
			// The cost rises by 5 on every call, even when another agent already holds the cell;
			// ClearCrowd takes the 5 back.
			_extra += 5;
        }
        // 直接写入寻路数值
        public void WriteNBrushfireEx(float fire)
		{
            _nbrushfire = fire;
        }
        // 写入较小的寻路数值
        public void WriteNBrushfire(float fire)
		{
            // Keeps the minimum of all writes, so writes may arrive in any order.
            if (fire < _nbrushfire) _nbrushfire = fire;
        }
        // 直接写入预约寻路数值
        public void WriteQBrushfireEx(float fire, int id)
		{
            _qbrushfire = fire;
            _qagentId = id;
        }
        // 写入较小的预约寻路数值
        public void WriteQBrushfire(float fire, int id)
		{
            if (fire < _qbrushfire)
			{
                _qbrushfire = fire;
                _qagentId = id;
            }
        }
        // 写入障碍
        public bool WriteBarrier(int id)
		{
            // Claims the cell when it is free or its mask is non-negative. A barrier can therefore
            // take over a crowd held by another agent, but never a negative mask that an agent
            // holds.
            if (_agentId == int.MinValue || _mask >= 0)
			{
                _mask = EBarrierMask.Barrier;
                _agentId = id;
                return true;
            }
            return false;
        }
        // 写入屏蔽
        public bool WriteBlock(int id)
		{
            if (_agentId == int.MinValue || _mask >= 0)
			{
                _mask = EBarrierMask.Block;
                _agentId = id;
                return true;
            }
            return false;
        }
        // 写入扩展
        public void WriteExtension(int id)
		{
            // 如果该点无其他目标则占用(不会占用其他阵营)
            if (_agentId == int.MinValue || _mask == EBarrierMask.Crowd)
			{
                // Unlike a barrier or block, an extension replaces only a free cell or a crowd.
                _mask = EBarrierMask.Extension;
                _agentId = id;
            }
        }
        // 清除屏障数据
        public EBarrierMask ClearBarrier(int id)
		{
            // Returns the mask as it was before clearing, even when id does not own the cell and
            // nothing changes.
            var outmask = _mask;
            if (_agentId == id) { _mask = EBarrierMask.None; _agentId = int.MinValue; }
            return outmask;
        }
        // 清除屏障数据
        public EBarrierMask ClearBlock(int id)
		{
            var outmask = _mask;
            if (_agentId == id) { _mask = EBarrierMask.None; _agentId = int.MinValue; }
            return outmask;
        }
        // 清除拥挤
        public EBarrierMask ClearCrowd(int id)
		{
            var outmask = _mask;
            if (_agentId == id) { _mask = EBarrierMask.None; _agentId = int.MinValue; }
			// Lowered whether or not id owns the cell, matching the unconditional increase in
			// WriteCrowd.
			_extra -= 5;
            return outmask;
        }
        // 写入可达性
        public void WriteReachFire(int type, int id)
		{
			if (_reachfire == null) return;
            // Replaces any earlier id stored for the same type.
            if (_reachfire.ContainsKey(type))
			{
                _reachfire[type] = id;
			}
			else
			{
				_reachfire.Add(type, id);
            }
        }
        // 是否可达
        public bool IsReachable(int type)
		{
			if (_reachfire == null) return false;
			// 检查是否存在这个数据，这样如果存在则返回开关状态
			if (_reachfire.ContainsKey(type))
			{
				// A stored -1 means not reachable; a type that was never written is also treated
				// as not reachable.
				return _reachfire[type] != -1;
			}
			return false;
        }
        // 是否已定义可达性
        public bool IsReachDefine(int type)
		{
			if (_reachfire == null) return false;
			// 检查是否存在这个数据，这样如果存在则返回开关状态
			if (_reachfire.ContainsKey(type))
			{
				// A stored 0 counts as undefined, so this method and IsReachable treat different
				// stored values as special.
				return _reachfire[type] != 0;
			}
			return false;
        }
        // 获取可达编号
        public int GetReachId(int type)
		{
			// -2 marks a cell without a dictionary, as opposed to a type that is only missing,
			// which gives -1.
			if (_reachfire == null) return -2;            
			// 检查是否存在这个数据，这样如果存在则返回开关状态
			if (_reachfire.ContainsKey(type))
			{
				return _reachfire[type];
			}
            return -1;
        }
		public override string ToString()
		{
			return  $"{_x}, {_y}";
		}
	}
	// 地块池
	public static class PlanetCellPool
	{
		private static List<PlanetCell> _poolAvailable;
		/// <summary>
		/// Number of cells handed out since the last Clear; cells below this index are in use.
		/// </summary>
		private static int _poolUsedIndex = 0;
		public static void Allocate(int prealloc)
		{
			if (_poolAvailable == null)
			{
				_poolAvailable = new List<PlanetCell>(prealloc);
			}
			while (_poolAvailable.Count < prealloc)
			{
				_poolAvailable.Add(new PlanetCell());
			}
		}
		public static PlanetCell CreatePlanetCell(int x, int y, int index)
		{
			// Needs Allocate to have run first. When every pooled cell is in use, a new one is
			// appended and the index moves with it, so the index stays equal to Count.
			if (_poolAvailable.Count <= _poolUsedIndex)
			{
				var cell = new PlanetCell(x, y, index);
				_poolUsedIndex += 1;
				_poolAvailable.Add(cell);
				return cell;
			}
			return _poolAvailable[_poolUsedIndex++].Reset(x, y, index);
		}
		public static void Clear()
		{
			// Only rewinds the index. Earlier cells stay in the list and will be reset and handed
			// out again, so callers must stop using them.
			_poolUsedIndex = 0;
		}
	}
}
