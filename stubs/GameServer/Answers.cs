// Stand-in for the game's own HTTP backend and its update server: the answer to each request, from the request and the clock alone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>
    /// Game calls are POSTed as {"method": name, "args": [...], "uid": account id}. The reply carries
    /// the server clock ("time", Unix seconds) and either the client handler to run with its data
    /// ({"method": handler, "data": ...}: Login gets UpdateProfile with the given player record under
    /// the requesting id, or else with a new player), nothing to run (a success with no data), or
    /// {"error": [code, message]}. The update server's AppState, VersionUpdate and AssetUpdate answer
    /// normal state, no upgrade and nothing to download.
    /// </summary>
    public static class Answers
    {
        /// <summary>JSON-RPC's "method not found", for a method this server does not know.</summary>
        public const int MethodNotFound = -32601;

        /// <summary>JSON-RPC's "parse error", for a body that is not a game call.</summary>
        public const int ParseError = -32700;

        private static readonly HashSet<string> KnownMethods = new HashSet<string>(StringComparer.Ordinal)
        {
            "BindingAccount", "ChangeAlias", "ChangeAvatar", "ChangeTeamMemberTitle", "CheckAccount", "CheckBulletin",
            "CheckDeferActMode", "CheckOnline", "CheckTeamName", "CreateSecurityCode", "CreateTeam", "DS_Purchase",
            "Donation", "DonationRequest", "EditTeam", "ExchangeGiftCode", "FestivalExchange", "FinishBattleTutorial",
            "FinishGarageTutorial", "GetCanJoinedTeams", "GetPlayerInfo", "GetTeamInfo", "GetTopPlayersLeaderboard",
            "GetTopTeamsLeaderboard", "HandleRequestJoinTeam", "InAppPurchase_GooglePlay", "Invite", "JoinActMode",
            "KickoutTeamPlayer", "LeftTeam", "LinkToOtherDevice", "Login", "ManualReplaceCommonTask",
            "OpenBattleChestSlot", "OpenIAPChest", "ProcessInvite", "PurchaseArmor", "PurchaseAvatar", "PurchaseBarrel",
            "PurchaseCoatCommon", "PurchaseCoatPermanent", "PurchaseGold", "PurchaseLuckyGift", "PurchaseProp",
            "PurchaseTank", "PurchaseTurret", "PurchaseVip", "PurchaseWeapon", "PushLeagueIAP",
            "ReceiveAchievmentReward", "ReceiveActModeReward", "ReceiveActModeStageReward", "ReceiveBigFightRwd",
            "ReceiveCommonTaskReward", "ReceiveDailyConsumeRwd", "ReceiveDailyFFRwd", "ReceiveDailyGift",
            "ReceiveDailyLoginRwd", "ReceiveDailyPeriodRwd", "ReceiveDailyRechargeRwd", "ReceiveDailyShareRwd",
            "ReceiveFestivalLoginRwd", "ReceiveFestivalShareRwd", "ReceiveFirstChargeReward", "ReceiveFreeFestivalGift",
            "ReceiveMonthlyDiamond", "ReceiveRegisterReward", "ReceiveScoreChest", "ReceiveSeasonSupplyBox",
            "ReceiveSumConsumeRwd", "ReceiveSumFFRwd", "ReceiveSumRechargeRwd",
            "ReceiveTeamGift", "ReceiveTeamPvpBonus", "ReceiveWeeklyDiamond", "RecoverStamina", "RecycleRes",
            "RefreshDailyLoginRwd", "ReplaceAccount", "RequestJoinTeam", "RequestRefreshCommonTask",
            "RequestRefreshDailyGift", "SearchTeam", "SharedSuccess", "UnlockBattleChestSlot", "UpdateReputation",
            "UpdateUserProfile", "UpgradeSubassembly", "UpgradeTank", "UpgradeTeamScale", "UpgradeTechnology",
        };

        /// <summary>
        /// The reply body for a POST of <paramref name="body"/> to <paramref name="path"/>; Login
        /// answers <paramref name="player"/> (a JSON object of profile keys) when given.
        /// </summary>
        public static string For(string path, string body, string player = null)
        {
            string endpoint = path;
            int query = endpoint.IndexOf('?');
            if (query >= 0)
            {
                endpoint = endpoint.Substring(0, query);
            }
            endpoint = endpoint.TrimEnd('/');
            endpoint = endpoint.Substring(endpoint.LastIndexOf('/') + 1);
            switch (endpoint)
            {
                case "AppState":
                    return new JsonObject { ["Reason"] = string.Empty, ["Available"] = true }.ToJsonString();
                case "VersionUpdate":
                    return new JsonObject { ["Upgrade"] = false, ["Url"] = string.Empty }.ToJsonString();
                case "AssetUpdate":
                    return new JsonObject { ["totalSize"] = 0, ["downloadList"] = new JsonObject() }.ToJsonString();
                default:
                    return Call(body, player);
            }
        }

        private static string Call(string body, string player)
        {
            double now = (DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds / 1000d;
            var reply = new JsonObject { ["time"] = now };
            JsonObject request = null;
            try
            {
                request = JsonNode.Parse(body) as JsonObject;
            }
            catch (JsonException)
            {
            }
            string method = request?["method"] is JsonValue m && m.TryGetValue(out string name) ? name : null;
            if (method == null)
            {
                reply["error"] = new JsonArray(ParseError, "Parse error");
            }
            else if (!KnownMethods.Contains(method))
            {
                reply["error"] = new JsonArray(MethodNotFound, "Method not found: " + method);
            }
            else if (method == "Login")
            {
                string uid = request["uid"] is JsonValue u && u.TryGetValue(out string id) ? id : string.Empty;
                reply["method"] = "UpdateProfile";
                reply["data"] = player != null ? Record(player, uid) : NewPlayer(uid, now);
            }
            return reply.ToJsonString();
        }

        /// <summary>
        /// A player who has just started, with no progress: the numeric id is the requesting id when
        /// it is a number, else a stable number made from it; created now, with the tutorial's tank 1
        /// and full reputation (Unix seconds of its creation), so it may start a battle.
        /// </summary>
        private static JsonObject NewPlayer(string uid, double now)
        {
            return new JsonObject
            {
                ["id"] = NumericId(uid),
                ["CreateDate"] = DateTime.UnixEpoch.AddSeconds(now).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
                ["Exp"] = 0,
                ["UserAvatar"] = "101",
                ["OwnedTank"] = new JsonArray(1),
                ["Reputation"] = new JsonObject { ["time"] = (long)now, ["value"] = 100 },
            };
        }

        /// <summary>The stored record of an account, answered for the requesting id.</summary>
        private static JsonObject Record(string player, string uid)
        {
            var record = (JsonObject)JsonNode.Parse(player);
            record["id"] = NumericId(uid);
            return record;
        }

        /// <summary>FNV-1a of the id's UTF-8 bytes, kept to a positive int; an id that is a positive int is kept as it is.</summary>
        private static int NumericId(string uid)
        {
            int id;
            if (int.TryParse(uid, NumberStyles.None, CultureInfo.InvariantCulture, out id) && id > 0)
            {
                return id;
            }
            uint hash = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(uid))
            {
                hash = (hash ^ b) * 16777619;
            }
            return (int)(hash & 0x7FFFFFFF) | 1;
        }
    }
}
