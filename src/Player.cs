/*
 * Holds the player's money, upgrade levels and lifetime ball totals, stored in PlayerPrefs.
 * Construction loads the saved values, then sets both upgrades to 10 and saves at once. Other code
 * changes the fields and calls Save to persist them.
 */
using UnityEngine;
using System.Collections;

public class Player {
	
	public int moneys;
	public int upgradeControlLevel;
	public int upgradeSpinningLevel;
	public int totalBallsGoal;
	public int totalBallsMissed;
	public int totalBallsDefended;
	
	public Hashtable stats;
	
	public Nationality currentNation;
	
	public Player(){
		
		// Load runs first, so the saved money and totals are kept when the upgrade levels of 10 are saved.
		Load();
		
		UnlockAllUpgrades();
	}
	
	/// <summary>
	/// Deducts only when funds cover the amount and otherwise leaves money untouched; it does not
	/// save.
	/// </summary>
	public bool Pay(int amount){
		if (moneys >= amount){
			moneys  -=amount;
			
			return true;
		} else {
			return false;
		}
	}
	
	public bool CanPay(int amount){
		return moneys >= amount;
	}
	
	public void Save(){
		PlayerPrefs.SetInt("PlayerMoney",moneys);
		PlayerPrefs.SetInt("PlayerControl",upgradeControlLevel);
		PlayerPrefs.SetInt("PlayerSpin",upgradeSpinningLevel);
		PlayerPrefs.SetInt("PlayerTotalGoals",totalBallsGoal);
		PlayerPrefs.SetInt("PlayerTotalMisses",totalBallsMissed);
		PlayerPrefs.SetInt("PlayerTotalDefenses", totalBallsDefended);
		PlayerPrefs.Save();
	}
	
	public void Load(){
		// A first run with no saved data starts with 1000 money and zero for the rest.
		moneys = PlayerPrefs.GetInt("PlayerMoney",1000);
		upgradeControlLevel = PlayerPrefs.GetInt("PlayerControl",0);
		upgradeSpinningLevel = PlayerPrefs.GetInt("PlayerSpin",0);
		totalBallsGoal = PlayerPrefs.GetInt("PlayerTotalGoals",0);
		totalBallsMissed = PlayerPrefs.GetInt("PlayerTotalMisses",0);
		totalBallsDefended = PlayerPrefs.GetInt("PlayerTotalDefenses",0);
	}
	
	public void UnlockAllUpgrades () {
		upgradeControlLevel = 10;
		upgradeSpinningLevel = 10;
		
		Save ();
	}
	
	/// <summary>
	/// Only saves locally.
	/// </summary>
	public void SendScore(){
		Save ();
	}
	
	public void CheckForUpgradeAchiev(){
	}
}
