/*
 * Keeps a static, sorted list of rank rewards and the ids the player has claimed, so every
 * instance shares the same state. The first Start loads the list from game data and sorts it.
 * SC_Import replaces the claimed ids from a server notice. OnRewardClaim sends a claim request
 * and, on success, records the id, re-sorts and raises addRewardEvent. GetReward and
 * GetTotalRewardCount read the sorted list by position.
 */
using System.Collections.Generic;
using ME;
using ME.Data;
using pelvavio;
using pelvavio.game;
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;

public class RankReward : MonoBehaviour
{
    public enum DataType
    {
        equip,
        outfit,
        resource,
    }

    public static System.Action addRewardEvent;

    public static List<int> claimedRewards = new List<int>();
    static List<RankRewardData> rewardList = new List<RankRewardData>();

    void Start()
    {
        // Loads the list only once, because rewardList is static and outlives any single instance.
        if (rewardList.Count == 0)
        {
            ME.GameData.ForEachRankRewardData((data) => 
            {
                rewardList.Add(data);
            });
            Sort();
        }
    }
	
    void Update()
    {

    }

    static void Sort()
    {
        // Unclaimed rewards come before claimed ones, and within each group a lower
        // rankRequirement comes first; for example: unclaimed 10, unclaimed 30, claimed 5.
        rewardList.Sort((a, b) =>
        {
            if (claimedRewards.Contains(a.id) && claimedRewards.Contains(b.id) == false)
            {
                return 1;
            }
            if (claimedRewards.Contains(a.id) == false && claimedRewards.Contains(b.id))
            {
                return -1;
            }
            if (a.rankRequirement < b.rankRequirement) { return -1; }
            if (a.rankRequirement > b.rankRequirement) { return 1; }
            if (a.rankRequirement == b.rankRequirement) { return 0; }
            return 0;
        });
    }

    public static void OnRewardClaim(int id)
    {
        var data = ME.GameData.LoadRankRewardData(id);
        int currentRank = PlayerManager.mainPlayer.GetInteger("杯数");
        // The request is sent only when the player's integer read by that key meets the reward's
        // requirement; otherwise the call does nothing.
        if (currentRank >= data.rankRequirement)
        {
            var sessionId = GameConnection.Send(new MessageTakeCupRewardReq() { rewardid = id });

            GameConnection.RegisterWithSessionID<MessageResponse>(sessionId, (object msg) =>
            {
                MessageResponse message = msg as MessageResponse;

                // The id is recorded only on a non-null reply with error code zero, so the list
                // and listeners change only after the server accepts.
                if (message != null && message.error_code == 0u)
                {
                    claimedRewards.Add(id);

                    Sort();

                    addRewardEvent.Invoke();
                }
            }, true);
        }
    }

    public static void SC_Import(MessageSendTokenCupRewardListNoti rewardInfo)
    {
        // Assigns the notice's list itself, so later claims are added to that same list object.
        claimedRewards = rewardInfo.rewardids;
    }

    /// <summary>
    /// The index is a position in the sorted list, not a reward id, so the reward at a given index
    /// can change after each claim.
    /// </summary>
    public static RankRewardData GetReward(int index)
    {
        return rewardList[index];
    }

    public static int GetTotalRewardCount()
    {
        return rewardList.Count;
    }
}
