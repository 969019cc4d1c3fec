/*
 * Names kinds of exchange as fixed integer codes: MonLevelData is 0, and the others run without
 * gaps from 1000 to 1027.
 */
using UnityEngine;
using System.Security.Cryptography;

public enum ExchangeMethod
{
	MonLevelData = 0,

	/// <summary>
	/// Each value is set explicitly, so reordering the members leaves their integer codes
	/// unchanged.
	/// </summary>
	Try = 1000,
	Lineup = 1001,

	Load = 1002,
	LoadRole = 1003,
	LoadRoleById = 1004,
	CreateRole = 1005,

	Cost = 1006,
	CreateCountAuto = 1007,//创建随即角色
	Shop = 1008,

	GetFriends = 1009,
	Challenge = 1010,
	GetChallengeFriends = 1011,
	AcceptChallenge = 1012,
	GetTenRoles = 1013,
	ChallengeResult = 1014,
	RefuseChallenge = 1015,

	SaveRoles = 1016,
	SaveUser = 1017,
	SaveAchievement = 1018,
	Addpower = 1019,
	SaveGold = 1020,
	SaveScore = 1021,
	SaveLoadGold = 1022,//充值成功后保存金币（看不看广告）
	SaveCompleteList = 1023,
	Equipped = 1024,
	SaveDiamond = 1025,
	DemondToGold = 1026,//砖石兑换金币
	/// <summary>
	/// The next free code is 1028.
	/// </summary>
	SaveFinishCustoms = 1027,
}
