/*
 * Restores and counts down power. Start reads the "LastTime" PlayerPrefs value, and SetPower
 * grants one power for each full ten minutes away. Every 300 s UpdateTime adds one power while
 * power is below 20. startState switches the per-frame countdown in Global.DaoShuShiJian on or
 * off, and every 5 s it raises Global.canUpdateRequestList.
 */
using UnityEngine;
using System;

public class updatePower : MonoBehaviour {

		gunshiTest mGunshiTest;
		/// <summary>
		/// Seconds left in the countdown shown to the player. It is reset to 300 on each UpdateTime
		/// tick, which matches the InvokeRepeating period.
		/// </summary>
		float returnTime = 300;
		DateTime oldDateTime;
		bool startState = false;
		GlobalMethod gm;
		AddPowerConfig apc;

		void Start () {
				gm = GetComponent<GlobalMethod>();
				apc = new AddPowerConfig();
				if (!PlayerPrefs.HasKey ("LastTime")) {
						PlayerPrefs.SetString ("LastTime", DateTime.Now.ToString ());
				}
				oldDateTime = DateTime.Parse (PlayerPrefs.GetString ("LastTime"));

				if (!oldDateTime.Equals (DateTime.Now)) {
						SetPower ();				
				}

				InvokeRepeating ("UpdateTime", 300f, 300f);
				if(Global.CurrentRole.power >= 20 || Global.CurrentRole.name == null) {
						startState = false;
						Global.DaoShuShiJian = string.Empty;
				} else {
						startState = true;
						Global.DaoShuShiJian = "10:00";
				}

				InvokeRepeating ("UpdateRequestList", 0.1F, 5F);
				}

		void UpdateTime()
		{
				PlayerPrefs.SetString ("LastTime", DateTime.Now.ToString ());
				if (!string.IsNullOrEmpty (Global.CurrentRole.name) && Global.CurrentRole.power < 20) {
						// Restarts the displayed countdown for the next 300-second tick.
						returnTime = 300f;
						apc.RoleID = Global.CurrentRole._id;
						apc.PowerNum = 1;
						gm.AddPower(apc,AddPowerBack);

						if (Global.CurrentRole.power >= 20) {
								startState = false;
								Global.DaoShuShiJian = string.Empty;
						} else {
								startState = true;
						}				
				} else {
						startState = false;
						Global.DaoShuShiJian = string.Empty;
				}
				}

		void AddPowerBack(string ap)
		{
				// Takes the role's new power total from the string that AddPower hands back.
				Global.CurrentRole.power = Convert.ToInt32(ap);
				if (Global.CurrentRole.power >= 20) {
						startState = false;
						Global.DaoShuShiJian = string.Empty;
				}
				}

		void UpdateChallengeList()
		{	
				if (Global.canUpdateChallengeList == false) {
						Global.canUpdateChallengeList = true;				
				}
				}

		void UpdateRequestList()
		{
				if (Global.canUpdateRequestList == false) {
						Global.canUpdateRequestList = true;				
				}
		}

		// Update is called once per frame
		void Update () {
				if (startState == true) {
						Global.DaoShuShiJian = ReturnTime ();
				} else {
						// Turns the countdown back on once power falls below 20 for a named role.
						// returnTime is not reset here.
						if (Global.CurrentRole.power < 20 && Global.CurrentRole.name != null) {
								startState = true;
						}
				}
				}

		string ReturnTime()
		{
				returnTime -= Time.deltaTime;
				// Convert.ToInt32 rounds. For example, 125.4 becomes 125, which is 2 minutes and 5
				// seconds and displays as "2 : 05".
				int totalSeconds = Convert.ToInt32(returnTime);
				int minutes = totalSeconds / 60;
				int seconds = 0;
				if (minutes == 0) {
						seconds = totalSeconds;
				} else {
						seconds = totalSeconds - (minutes * 60);
				}
				string minute = minutes.ToString("F0");
				string second = seconds.ToString("F0");
				if (second.Length == 1) {
						second = "0" + second;				
				}

				return minute + " : " + second;
				}

		public void SetPower()
		{
				// Example: 37 minutes away gives 3 power, and LastTime moves forward by 30
				// minutes. The 7 leftover minutes count toward the next power.
				int minutesAway = (int)DateTime.Now.Subtract(oldDateTime).TotalMinutes;
				if(minutesAway < 10)
				{
						if(Global.CurrentRole.power >= 20) {
								startState = false;
								Global.DaoShuShiJian = string.Empty;
						}
				}
				else {
						Global.AddPower = minutesAway / 10;
						apc.RoleID = Global.CurrentRole._id;
						apc.PowerNum = Global.AddPower;
						if(string.IsNullOrEmpty(apc.RoleID))
						{
								// Returns before LastTime is saved, so the time away still counts
								// on a later call.
								return;
						}
						gm.AddPower(apc,AddPowerBack);
						Global.AddPower = 0;
				}
				// With fewer than 10 minutes away this adds 0, so the old time is written back
				// unchanged.
				PlayerPrefs.SetString ("LastTime", oldDateTime.AddMinutes (minutesAway / 10 * 10).ToString ());
				}
		}
