/*
 * Runs a single-player championship as a state machine. The constructor draws a four-team group
 * from a pool of nations. AdvancePhase consumes each match result and moves through group stage,
 * quarter, semi and final, and the ladder builders fill the bracket arrays between phases. Every
 * draw removes its nation from the currentNations pool, so no team appears twice. Save writes the
 * state to PlayerPrefs as nation numbers joined by 'a', and Load rebuilds the arrays from that
 * string on a freshly constructed instance.
 */
using UnityEngine;
using System.Collections;

public class ChampionshipInfo {
	
	//display
	public Nationality[]		groupMembers;
	public Nationality[]		quarter;
	public Nationality[]		semi;
	public Nationality[]		final;
	
	/// <summary>
	/// Points per group member, indexed like groupMembers, so slot 0 always belongs to the player.
	/// </summary>
	public int[ ] groupScores = new int[4];
	
	public Nationality			playerNation;
	public Nationality			currentOpponent;
	public Nationality 			groupWinner;
	
	public Vector2[]			scoreHistory;
	public Vector2 				currentScores;
	
	public string				groupName;
	
	
	public ChampionshipPhase			phase;
	public int					currentRound 		= 1;
	public int					roundsWon 			= 0;
	
	/// <summary>
	/// Pool of nations still free to be drawn; GetRandomNation removes each pick, so bracket slots
	/// never repeat a team.
	/// </summary>
	public ArrayList			currentNations;
	
	/// <summary>
	/// Player's slot in the current bracket array; it is halved at each knockout step, so quarter
	/// slot 5 becomes semi slot 2 and then final slot 1.
	/// </summary>
	public int					playerLadderPos;
	
	public bool					eliminated 			= false;
	
	public MatchInfo			matchInfo;			
		
	public enum ChampionshipPhase{
		GroupStage,
		Quarter,
		Semi,
		Final,
		Finished,
		Failed	
	}
	
	
	//this generates championship, the public vars will be accesible to prepare info on screen

	
	public ChampionshipInfo()
	{

		//generate first round		
		
		currentNations 		= new ArrayList(Global.nations);
		
		// Falls back to the nation index saved under PlayerNation when the player has no nation
		// set.
		playerNation		= Global.player.currentNation != null 					&& !Global.player.currentNation.isEmpty()
							? Global.player.currentNation
							: Global.nations[PlayerPrefs.GetInt("PlayerNation")];
		
		// Removed before any draw so the player can't be drawn as their own rival.
		currentNations.Remove(playerNation);
		
		currentOpponent		= GetRandomNation();
		
		groupMembers 		= new Nationality[4]; 
		
		StartGroup( );
		
		quarter				= new Nationality[8];
		semi				= new Nationality[4];
		final				= new Nationality[2];
		
	}
	
	public void AdvancePhase( )
	{
		AdvancePhase( 0,0 );
	}
	
	/// <summary>
	/// Each knockout phase is a best of three: currentRound counts matches from 1, and reaching 4
	/// means three are played, with fewer than two wins setting eliminated. The phase still
	/// advances after elimination, and the ladder builders then put the team that beat the player
	/// in the player's slot. A draw counts as a loss, because only playerScore &gt; opponentScore
	/// is a win.
	/// </summary>
	public void AdvancePhase( int playerScore, int opponentScore )
	{
		
		switch( phase )
		{
			case ChampionshipPhase.GroupStage	:	
				
				// A lost or drawn match gives the points to this round's opponent, which is
				// groupMembers[currentRound].
				if( playerScore > opponentScore )
					groupScores[0] += 3;
				else
					groupScores[currentRound] += 3;
				
				
				if( currentRound == 3 )
				{
					//advance to next phase, random team gets 3 points
					phase = ChampionshipPhase.Quarter;
					
					// Simulates a result between rivals by giving a win to member 1 or member 3 at
					// random.
					if( Random.Range( 0,2)  == 1)
						groupScores[1] += 3;
					else
						groupScores[3] += 3;
					
					AdvanceFromGroup();
					currentRound = 1;
				}
				else
				{
					
					// Pre-increment moves to the next round and its opponent, so round 2 faces
					// member 2.
					currentOpponent = groupMembers[++currentRound];

					switch( currentRound )
					{
					case 2:
						//advance to next round, random teams gets 3 points
						if( Random.Range( 0,2) == 1)
							groupScores[1] += 3;
						else
							groupScores[2] += 3;
						break;
					case 3:
						//advance to next round, random teams gets 3 points
						if( Random.Range( 0,2)  == 1)
							groupScores[2] += 3;
						else
							groupScores[3] += 3;
						break;
					}				
				}
			break;
			
		case ChampionshipPhase.Quarter	:	
		
			AdvanceRound(playerScore > opponentScore);
		
			if( currentRound == 4 )
			{
				if( roundsWon < 2 )
				{
					//eliminated
					eliminated = true;
				}
				
				
			
				phase = ChampionshipPhase.Semi;
				BuildSemiLadder();	
				
				currentRound = 1;
				roundsWon = 0;
			}
			
			break;
			
		case ChampionshipPhase.Semi	:	
			
			AdvanceRound(playerScore > opponentScore);
		
			if( currentRound == 4 )
			{
				if( roundsWon < 2 )
				{
					//eliminated
					eliminated = true;
				}
				
				phase = ChampionshipPhase.Final;
				BuildFinalLadder();	
				
				currentRound = 1;
				roundsWon = 0;
			}
		
		
			break;
			
		case ChampionshipPhase.Final	:	
		
			AdvanceRound(playerScore > opponentScore);
		
			if( currentRound == 4 )
			{
				if( roundsWon < 2 )
				{
					//eliminated
					eliminated = true;
				}
				
				
				
				phase = ChampionshipPhase.Finished;
			}
		
			break;
		}
	}
	
	/// <summary>
	/// Called once per knockout match; AdvancePhase reads currentRound == 4 as the end of the
	/// three-match series.
	/// </summary>
	public void AdvanceRound( bool won )
	{
		currentRound ++;
		if(won)	roundsWon ++;
	}
	
	public void Fail( )
	{
		phase = ChampionshipPhase.Failed;
	}
	
	/// <summary>
	/// Nation numbers are written each followed by 'a', e.g. 3 and 7 give "3a7a". The layout
	/// depends on the phase: group stage writes 4 members; quarter writes those 4 and then 8
	/// quarter slots; semi writes 8 quarter and then 4 semi slots; final writes 8, 4 and 2. Load
	/// reads the same offsets, and Finished or Failed write an empty list.
	/// </summary>
	public void Save( )
	{
		PlayerPrefs.SetInt("IsChampSaved", 1);
		PlayerPrefs.SetInt("CurrentPhase", (int)phase);
		PlayerPrefs.SetInt("PlayerLadderPos", playerLadderPos);
		PlayerPrefs.SetInt("PlayerNation", playerNation.num);
		PlayerPrefs.SetInt("CurrentRound", currentRound);
		PlayerPrefs.SetInt("RoundsWon", roundsWon);
		PlayerPrefs.SetString("GroupName", groupName);
		
		string names 		= "";
		string scores 		= "";
		
		
		switch (phase)
		{	
			case ChampionshipPhase.GroupStage:
				
				for( int i=0; i < 4; i++ )
				{
					names 	+= groupMembers[i].num+"a";
					scores 	+= groupScores[i]+"a";
				}
				
				PlayerPrefs.SetString("SavedGroupScores", scores);
				PlayerPrefs.SetInt("CurrentRound", currentRound);
				
				break;
				
			case ChampionshipPhase.Quarter:
			{	
				
				for( int i=0; i < 4; i++ )
				{
					names 	+= groupMembers[i].num+"a";
					scores 	+= groupScores[i]+"a";
				}
				
				PlayerPrefs.SetString("SavedGroupScores", scores);
				PlayerPrefs.SetInt("CurrentRound", currentRound);
				
				foreach( Nationality n in quarter )
					names += n.num+"a";
				}
				
				break;
			
			case ChampionshipPhase.Semi:
				
				foreach( Nationality n in quarter )
					names += n.num+"a";
				
				foreach( Nationality n in semi )
					names += n.num+"a";
				
				break;
				
			case ChampionshipPhase.Final:
				
				
				foreach( Nationality n in quarter )
					names += n.num+"a";
				
				foreach( Nationality n in semi )
					names += n.num+"a";
					
				foreach( Nationality n in final )
					names += n.num+"a";
				
				break;
		}
		
		//save "names" as CurrentNations
			
		PlayerPrefs.SetString("CurrentNations", names);
		
		PlayerPrefs.SetInt("CurrentScorePlayer", (int)currentScores.x);
		PlayerPrefs.SetInt("CurrentScoreOpponent", (int)currentScores.y);
		
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Fills the arrays that the constructor allocated and overwrites its randomly drawn group, so
	/// it needs a constructed instance. It does nothing unless IsChampSaved is 1.
	/// </summary>
	public void Load( )
	{
		if( PlayerPrefs.GetInt("IsChampSaved") == 1 )
		{
			phase = (ChampionshipPhase)PlayerPrefs.GetInt("CurrentPhase");
		
			playerLadderPos = PlayerPrefs.GetInt("PlayerLadderPos");
			currentRound = PlayerPrefs.GetInt("CurrentRound", 1);
			roundsWon = PlayerPrefs.GetInt("RoundsWon");
			groupName = PlayerPrefs.GetString("GroupName", groupName);
		
			Global.player.currentNation = playerNation = Global.nations[PlayerPrefs.GetInt("PlayerNation")];
		
			string[] savedNations = PlayerPrefs.GetString("CurrentNations").Split('a');
		
			// The trailing 'a' leaves an empty last piece after Split, e.g. "3a7a" gives three
			// pieces, so only Length-1 of them are parsed.
			Nationality[] n = new Nationality[savedNations.Length-1];
		
			for( int i=0; i < savedNations.Length-1; i++)
				n[i] = Global.nations[int.Parse(savedNations[i])];
			
			
			switch( phase )
			{
				case ChampionshipPhase.GroupStage:
					
						string[] savedGroupScores = PlayerPrefs.GetString("SavedGroupScores").Split('a');
						
						//first four spots are group scores
						for( int i=0; i < 4; i++ )
						{
							groupMembers[i] = n[i];
							groupScores[i] = int.Parse( savedGroupScores[i] );
							// Taking the restored members out of the pool keeps later quarter
							// draws from repeating them.
							currentNations.Remove(groupMembers[i]);
						}
					
						currentRound = PlayerPrefs.GetInt("CurrentRound");
					
						currentOpponent = groupMembers[currentRound];
					
						break;
				
				case ChampionshipPhase.Quarter:
					
						savedGroupScores = PlayerPrefs.GetString("SavedGroupScores").Split('a');
						
						//first four spots are group scores
						for( int i=0; i < 4; i++ )
						{
							groupMembers[i] = n[i];
							groupScores[i] = int.Parse( savedGroupScores[i] );
							currentNations.Remove(groupMembers[i]);
						}
					
						for( int i=0; i < 8; i++)
							quarter[i] = n[i+4];
					
						
						
						
						// The opponent sits in the paired slot: an odd position faces the slot
						// below and an even one the slot above, so 5 faces 4 and 2 faces 3.
						currentOpponent = quarter[ playerLadderPos % 2 == 1 ? playerLadderPos -1 : playerLadderPos+1 ];
						break;
				
				case ChampionshipPhase.Semi:
						
						for(int i=0; i < 8; i++)
							quarter[i] = n[i];
					
						for(int i=0; i < 4; i++)
							semi[i] = n[i+8];
					
						currentOpponent = semi[ playerLadderPos % 2 == 1 ? playerLadderPos -1 : playerLadderPos+1 ];
						break;
				
				case ChampionshipPhase.Final:
						
						for(int i=0; i < 8; i++)
							quarter[i] = n[i];
					
						for(int i=0; i < 4; i++)
							semi[i] = n[i+8];
					
						for(int i=0; i < 2; i++)
							final[i] = n[i+12];
					
						currentOpponent = (playerLadderPos == 0 ? final[1] : final[0]);
					
						break;
			}
			
			
			currentScores = new Vector2(
				PlayerPrefs.GetInt("CurrentScorePlayer"),
				PlayerPrefs.GetInt("CurrentScoreOpponent") );
			
		}
		else
		{
		}
	}
	
	
	/// <summary>
	/// Only resets the flag that Load and Global.CanLoadChampionship check; the other saved keys
	/// stay until they are overwritten.
	/// </summary>
	public static void Clear( )
	{
		PlayerPrefs.DeleteKey("CurrentPhase");
		PlayerPrefs.SetInt("IsChampSaved", 0);
	}
	
	
	
	public Nationality GetRandomNation( )
	{
		int index = Random.Range(0, currentNations.Count);
			
		Nationality r = (Nationality)currentNations[index];
			
		currentNations.Remove( r );
		
		return r;
	}
	
	public void StartGroup( )
	{
		// The group letter is random and only decides the bracket slots assigned in
		// AdvanceFromGroup.
		int g = Random.Range(0, 4);
		groupName = g==0 ? "A" : g==1 ? "B" : g==2 ? "C" : "D";
		
		groupMembers[0] = playerNation;
		currentOpponent = groupMembers[1] = GetRandomNation();
		groupMembers[2] = GetRandomNation();
		groupMembers[3] = GetRandomNation();
	}
	
	
	//this method checks scores of group and invokes Build Quarter
	public void AdvanceFromGroup( )
	{
		// A rival must exceed the player's points plus one to rank above them. Since points come
		// in steps of 3, ties go to the player, e.g. player 6 and rival 6 leaves the player first.
		// Index 0 never passes its own threshold, so first and second both start as the player.
		int playerScore = groupScores[0]+1;
		int first = 0, second = 0;
		int fScore = playerScore, sScore = playerScore;
		
		for( int i=0; i<4; i++)
		{
			if( groupScores[i] > fScore )
			{
				first = i;
				fScore = groupScores[i];
			}
		}
		
		for( int i=0; i<4; i++)
		{
			if( i != first )
			{
				if( groupScores[i] > sScore )
				{
					second = i;
					sScore = groupScores[i];
				}
			}
		}
		
		// Only runs when the player topped the group, leaving first and second both at 0; it then
		// picks the runner-up at random from members 1 to 3.
		while( first == second )
			second = Random.Range(0, 4);
		
		
		//eliminated in group stage :(
		if( first != 0 && second != 0 )
		{
			eliminated = true;
			groupWinner = groupMembers[first];
			currentOpponent = groupMembers[second];
		}
		else
		{
			//if first is 0, player is either at 0 (A) or 5 (B) and so on
			//if second is 0 this means that first was some other team, and second was player. so first becomes the opponent in next round
			switch( groupName )
			{
				// Winners take even slots and runners-up take odd ones. The pairs (0,1), (2,3),
				// (4,5) and (6,7) set A's winner against B's runner-up and C's winner against D's,
				// with B and D winners facing A and C runners-up.
				case "A":	if( first == 0 )
								playerLadderPos = 0;
							else if ( second == 0 )
								playerLadderPos = 5;
							break;
				case "B":	if( first == 0 )
								playerLadderPos = 4;
							else if ( second == 0 )
								playerLadderPos = 1;
							break;
				case "C":	if( first == 0 )
								playerLadderPos = 2;
							else if ( second == 0 )
								playerLadderPos = 7;
							break;
				case "D":	if( first == 0 )
								playerLadderPos = 6;
							else if ( second == 0 )
								playerLadderPos = 3;
							break;
			}
			// If the player came second, the group winner is the quarter opponent; otherwise the
			// runner-up is.
			currentOpponent = groupMembers[second == 0 ? first : second];
			StartLadder();
		}
	}
	
	//this one simply starts quarter-final round
	public void StartLadder( )
	{
		quarter[playerLadderPos] = eliminated ? groupWinner : playerNation;
		
		int playerOpponent = playerLadderPos % 2 == 1 ? playerLadderPos - 1 : playerLadderPos + 1;
		quarter[playerOpponent] = currentOpponent;
		
		// The six slots outside the player's pair get fresh draws from the pool.
		for( int i=0; i < 8; i ++)
		{
			if (  i != playerLadderPos && i != playerOpponent)
				quarter[i] = GetRandomNation();
		}
	}
	
	//this one ocurrs after quarter, it actually halves the ladder infos
	public void BuildSemiLadder( )
	{
		playerLadderPos /= 2;
		// When eliminated, currentOpponent still holds the team that beat the player, and it
		// advances in the player's place.
		semi[playerLadderPos] = eliminated ? currentOpponent : playerNation;
		
		for( int i=0; i<4; i++)
		{
			if( i != playerLadderPos )
			{
				// Other semi slots take a random winner of quarter slots 2i and 2i+1, e.g. slot 3
				// comes from slot 6 or 7.
				semi[i] = Random.Range(0, 2)==0 ? quarter[i*2] : quarter[i*2+1];
			}
		}
		
		currentOpponent = semi[ playerLadderPos % 2 == 1 ? playerLadderPos-1 : playerLadderPos+1 ];
	}
	
	//this one occures after semi-finals
	public void BuildFinalLadder( )
	{
		playerLadderPos /= 2;
		final[ playerLadderPos ] = eliminated ? currentOpponent : playerNation;
		
		// The final slot on the other side gets a random winner of the semi pair on the opposite
		// half.
		if( playerLadderPos == 0 ) //first team, opponent is second
		{
			final[1] = Random.Range(0, 2)==0 ? semi[2] : semi[3];
			
			currentOpponent = final[1];
		}
		else
		{
			final[0] = Random.Range(0, 2)==0 ? semi[0] : semi[1];
			
			currentOpponent = final[0];
		}
	}
	

	
	public void InitNextMatch( )
	{
		// Range(0,5) returns 0 to 4, so one match in five is a free kick. The tier is the phase
		// plus one, e.g. GroupStage gives 1 and Final gives 4.
		matchInfo = Global.StartNewMatch( 
			playerNation, 
			currentOpponent,
			Random.Range(0,5)==0 ? MatchInfo.MatchType.FreeKick : MatchInfo.MatchType.Penalty, 
			(int)phase+1 );
	}

}
