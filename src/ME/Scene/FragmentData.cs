/*
 * Holds one fragment's planet, gold, elixir and optional script, plus task and equipment-id lists,
 * and writes them all out as one XML element. The lists stay null until the first AddTask or
 * AddEquip, so the count and getter members treat null as empty. Save writes a "frag" element with
 * attributes. Inside it come one child per task through TaskData.Save, then one "equip" child per
 * id, each in list order.
 */
using System.Collections.Generic;

namespace ME.Scene
{
	public class FragmentData
	{
		public int		planet;
		public int		gold;
		public int		elixir;
		public string	script;
		
		/// <summary>
		/// Both lists stay null until their first Add call, and every reader checks for null rather
		/// than allocating.
		/// </summary>
		private List<TaskData>	_tasks;
		private List<int>		_equips;

		public FragmentData(int planet, int gold, int elixir, string script)
		{
			this.planet = planet;
			this.gold = gold;
			this.elixir = elixir;
			this.script = script;
		}

		public int taskCount
		{
			get { return _tasks != null ? _tasks.Count : 0; }
		}

		public TaskData GetTask(int index)
		{
			return _tasks != null && index >= 0 && index < _tasks.Count ? _tasks[index] : null;
		}
		
		public int equipCount
		{
			get { return _equips != null ? _equips.Count : 0; }
		}
		
		public int GetEquip(int index)
		{
			// Returns 0 for a null list or an index outside 0..Count-1, the same value as a stored
			// id of 0.
			return _equips != null && index >= 0 && index < _equips.Count ? _equips[index] : 0;
		}

		public void SetEquip(int index, int id)
		{
			// Only overwrites an existing slot; an out-of-range index is ignored and the list does
			// not grow.
			if (_equips != null && index >= 0 && index < _equips.Count)
			{
				_equips[index] = id;
			}
		}

		public void AddEquip(int id)
		{
			if (_equips == null)
			{
				_equips = new List<int>(1);
			}

			_equips.Add(id);
		}

		public void RemoveEquip(int index)
		{
			if (_equips != null)
			{
				// Unlike SetEquip, the index is not range-checked, so List.RemoveAt throws for an
				// index outside the list.
				_equips.RemoveAt(index);
			}
		}

		public void AddTask(ETaskType eTaskType, EBattleResult eTaskResult, ETaskHint eTaskHint, int a, int b, int objective)
		{
			if (_tasks == null)
			{
				_tasks = new List<TaskData>(2);
			}

			TaskData task = new TaskData();
			task.type = eTaskType;
			task.result = eTaskResult;
			task.hint = eTaskHint;
			task.a = a;
			task.b = b;
			task.objective = objective;
			_tasks.Add(task);
		}

		public void RemoveTask(int index)
		{
			if (_tasks != null)
			{
				_tasks.RemoveAt(index);
			}
		}
		
		public void Save(System.Xml.XmlWriter xml)
		{
			xml.WriteStartElement("frag");
			xml.WriteAttributeString("planet", planet.ToString());
			xml.WriteAttributeString("g", gold.ToString());
			xml.WriteAttributeString("e", elixir.ToString());

			// The sc attribute is left out when script is null or empty.
			if (!string.IsNullOrEmpty(script))
			{
				xml.WriteAttributeString("sc", script);
			}
			
			if (_tasks != null)
			{
				// Count is read once before the loop; tasks are written before equips.
				for (int i = _tasks.Count, j = 0; j < i; j++)
				{
					_tasks[j].Save(xml);
				}
			}

			if (_equips != null)
			{
				for (int i = _equips.Count, j = 0; j < i; j++)
				{
					xml.WriteStartElement("equip");
					xml.WriteAttributeString("id", _equips[j].ToString());
					xml.WriteEndElement();
				}
			}

			xml.WriteEndElement();
		}
	}
}
