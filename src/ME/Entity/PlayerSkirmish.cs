/*
 * Keeps the client's current list of enemy summaries and one fetched enemy detail, updating both
 * from server messages and announcing changes through the four public handlers. Whole lists arrive
 * through SC_Import and incremental swaps through SC_NewEnemy. Requests go out through
 * GameConnection, and their replies are matched by session handle. Clear resets both pieces of
 * state.
 */
using System;
using System.Collections.Generic;

using pelvavio;
using pelvavio.battle;


namespace ME.Entity {
	public class PlayerSkirmish {
		private ClientBattlePlayer _detail = null;
		private List<ClientEnemyBrief> _enemy = new List<ClientEnemyBrief>();

		public EventHandler ReceiveEnemyHandler;
		public EventHandler DeleteEnemyHandler;
		public EventHandler AddEnemyHandler;
		public EventHandler GetDetailHandler;
        
		public PlayerSkirmish() {

		}

		public ClientBattlePlayer detail {
			get { return _detail; }
		}

		public int enemyCount {
			get { return _enemy.Count; }
		}
        
		/// <summary>
		/// Replaces the list with the notification's own list object rather than a copy, then
		/// raises ReceiveEnemyHandler with this as sender.
		/// </summary>
		public void SC_Import(MessageSendEnemyListNoti noti) {
			_enemy = noti.enemies;

			if(ReceiveEnemyHandler != null) {
				ReceiveEnemyHandler(this, null);
			}
		}

		public ClientEnemyBrief GetEnemyByIndex(int index) {
			if(index >= 0 && index < enemyCount) {
				return _enemy[index];
			}
			return null;
		}

		/// <summary>
		/// Linear scan that returns the first enemy whose charid matches, or null.
		/// </summary>
		public ClientEnemyBrief GetEnemyById(int id) {
			for(int i = 0, imax = _enemy.Count; i < imax; ++i) {
				if(_enemy[i].charid == id) {
					return _enemy[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing while a MessageResponse is pending. Otherwise it sends every current
		/// charid, so enemies 7 and 9 give charids [7, 9]. No reply handler is registered here.
		/// </summary>
		public void RefreshAllEnemies() {
			if(GameConnection.IsPending<MessageResponse>()) {
				return;
			}
			List<int> ids = new List<int>();
			for(int i = 0, imax = _enemy.Count; i < imax; ++i) {
				ids.Add(_enemy[i].charid);
			}
			GameConnection.Send(new MessageRefreshEnemyReq() {
				charids = ids
			});
		}

		/// <summary>
		/// Removals run before additions. DeleteEnemyHandler fires before each removal and
		/// AddEnemyHandler after each append, both with the enemy itself as sender rather than
		/// this.
		/// </summary>
		public void SC_NewEnemy(MessageSendNewEnemyNoti noti) {
			for(int i = 0, imax = noti.oldcharids.Count; i < imax; ++i) {
				var e = GetEnemyById(noti.oldcharids[i]);

				if(DeleteEnemyHandler != null) {
					DeleteEnemyHandler(e, null);
				}
				_enemy.Remove(e);
			}
			for(int i = 0, imax = noti.newenemies.Count; i < imax; ++i) {
				var e = noti.newenemies[i];
				_enemy.Add(e);
				
				if(AddEnemyHandler != null) {
					AddEnemyHandler(e, null);
				}
			}
		}

		public void SC_GetEnemyDetail(int id) {
			if(GameConnection.IsPending<MessageResponse>()) {
				return;
			}
			// Cleared before sending, so detail reads null until the matching
			// MessageSendEnemyDetailNoti arrives and sets it.
			_detail = null;
			int handle = GameConnection.Send(new MessageGetEnemyDetailReq() {
				charid = id
			});
			GameConnection.RegisterWithSessionID<MessageSendEnemyDetailNoti>(handle, delegate(object msg) {
				var recv = msg as MessageSendEnemyDetailNoti;
				if(recv != null) {
					_detail = recv.enemyDetail;

					if(GetDetailHandler != null) {
						GetDetailHandler(_detail, null);
					}
				}
			}, true);
		}

		public void SC_SetEnemyPositon(int charId, int pos) {
			int handle = GameConnection.Send(new MessageSetEnemiesPositionReq() {
				positions = new List<ClientKeyValue>() {
					new ClientKeyValue() {
						key = charId,
						value = pos
					}
				}
			});
			// The local enemy is looked up only when the reply arrives, and its position changes
			// only on error_code 0. An enemy dropped in the meantime is left alone.
			GameConnection.RegisterWithSessionID<MessageResponse>(handle, delegate(object msg) {
				var recv = msg as MessageResponse;
				if(recv != null && recv.error_code == 0) {
					var e = GetEnemyById(charId);
					if(e != null) {
						e.position = pos;
					}
				}
			}, true);
		}

		public void SetEnemyDetail(ClientBattlePlayer info) {
			_detail = info;
		}

		public void Clear() {
			_enemy.Clear();
			_detail = null;
		}
	}
}
