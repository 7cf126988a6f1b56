/*
 * Mirrors one mail sent by the server. The constructor and the reply to a read request both run
 * _Apply, which overwrites every field from a MailInfo and rebuilds the reward list. GetReward
 * sends one read request unless the rewards were already got. When the reply for that session
 * arrives, it applies the returned mail and raises onChange.
 */
using System;
using System.Collections.Generic;
using pelvavio.game;

namespace ME.Entity
{
    /// <summary>
    /// A mail of the player's mailbox, made from the server's MailInfo. Reading it on the server
    /// hands out its attachments; onChange fires when the answer comes back.
    /// </summary>
    public class Mail
    {
        public class Reward
        {
            public int id;
            public int count;
        }

        public int id;
        public string sender;
        public string content;
        public long creatTime;
        public bool haveGot;
        public List<Reward> rewards = new List<Reward>();
        public EventHandler onChange;

        public Mail(MailInfo info)
        {
            _Apply(info);
        }

        void _Apply(MailInfo info)
        {
            id = info.id;
            sender = info.sender;
            content = info.content;
            creatTime = info.create_time;
            haveGot = info.reward_status == MailRewardStatus.kRewardGot;
            // Cleared first because _Apply also runs on the read reply; without this step the
            // rewards would be listed twice.
            rewards.Clear();
            if (info.reward != null && info.reward.rewards != null)
            {
                foreach (var r in info.reward.rewards)
                {
                    rewards.Add(new Reward { id = r.key, count = r.value });
                }
            }
        }

        public void GetReward()
        {
            if (haveGot) return;
            int session = GameConnection.Send(new MessageReadMailReq() { mail_id = (uint)id });
            GameConnection.RegisterWithSessionID<MessageReadMailRet>(session, (object msg) =>
            {
                var rsp = msg as MessageReadMailRet;
                if (rsp != null && rsp.mail != null)
                {
                    _Apply(rsp.mail);
                }
                // Raised even when the reply is missing or carries no mail, so listeners still
                // learn that the request ended.
                if (onChange != null) onChange(this, EventArgs.Empty);
            });
        }
    }
}
