/*
 * Static helpers used across the game. They check the app's bundle identifier and turn levels and
 * IDs into counts, names, colours and timings. Others read configuration and save data from the
 * GameManager component, mostly by finding that object by name on each call, so it must exist in
 * the scene. Arena level links many helpers: GetArenaLevel turns trophy points into a level, and
 * pack and reward lookups use that level minus one to index per-arena arrays. Pack levels of 13
 * and above are read from saved reward entries matched by PackLevel instead of from config rows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class Util 
{
    /// <summary>
    /// The values start at 1 and match the IDs that getPowerCardName switches on, so 13 is Speed
    /// Attack in both.
    /// </summary>
    public enum PowerCards
    {
		Attack = 1,
		Defence = 2,
		FitnessBoost = 3,
		Speed = 4,
		Goalkeeper = 5,
		PowerShots = 6,
		Possession = 7,
		RangedShots = 8 ,
		ShrinkGoals = 9 ,
		FitnessReduction = 10,
		FreezePlayers = 11 ,
		WeakShots = 12,
        SpeedAttack = 13,
		DoublePhysical = 14,
		PowerAttack = 15,
		PowerSpeed = 16,
        SpecialShots = 17,
		DoubleDefence = 18,
		SpeedDefence = 19, 
		FitnessDefence = 20, 
		SuperAttack = 21,
		SuperDefence = 22 , 
		SuperShots = 23,
		SuperPhysical = 24
	}

	public static bool IsAlleVioPublished()
	{
        // Compares the running app's bundle identifier with fixed strings. This check accepts
        // either of two identifiers.
        return Application.identifier == "com.allevioltd.arena" ||
               Application.identifier == "AlleVio-Ltd.AlleVio-Arena";
		
 	}

	public static bool IsFenbeRoPublished()
	{
        return Application.identifier == "com.fenbero.arena";
		
	}

	public static bool IsRussiaPublished()
	{
        return Application.identifier == "com.jallevik.clashfootball";
	}

	// The brands of the splash titles: the main brand's build and the publisher's build.
	public static bool IsSoccerManagerPublished()
	{
		// The result is exactly the result of the identifier check it calls.
		return IsAlleVioPublished();
	}

	public static bool IsGameLevelOnePublished()
	{
		return IsFenbeRoPublished();
	}

	/// <summary>
	/// Puts a sprite on a UI Image, or else on the SpriteRenderer, of the target.
	/// </summary>
	public static void SetSprite(Transform target, Sprite sprite)
	{
		// A UI Image is tried first. Without one, the target must have a SpriteRenderer, because
		// that component is used without a null check.
		UnityEngine.UI.Image image = target.GetComponent<UnityEngine.UI.Image>();
		if (image != null) {
			image.sprite = sprite;
		} else {
			target.GetComponent<SpriteRenderer>().sprite = sprite;
		}
	}

	public static int GetTacticalChangesUses(int level)
	{
		// Maps a zero-based level to a number of uses: 0–2 give 1, 3–4 give 2, 5–6 give 3 and 7–8
		// give 4. Level 9 and any other value, including negatives, give 5.
		switch (level)
		{
		case 0:	// 1st to 2nd
		case 1:
		case 2:	// 3rd to 5th
			return 1;

		case 3:	// 6th to 9th
		case 4:
			return 2;

		case 5:	// 10th to 13th
		case 6:
			return 3;

		case 7:	// 14th - 17th
		case 8:
			return 4;

		case 9:	// 18th to 20th
		default:
			return 5;
		}
	}

    public static int GetSpecialAbilitiesUses(int cardType, int level)
    {
        // Uses grow with level at a rate set by cardType, rounded up. Any type other than 1–3
        // follows the type 0 rule. At level 5, type 0 gives 2 + ceil(5/2.5) = 4, type 1 gives 1 +
        // ceil(5/3) = 3, type 2 gives ceil(5/4.5) = 2 and type 3 gives 1.
        int uses = 0;
        const float lowFactor = 3f;
        const float medFactor = 2.5f;
        const float highFactor = 4.5f;

        switch (cardType)    //for different player classes
        {
            case 0:
            default:
                //low and high
                uses = 2;
                // Multiplying by 1f forces float division. Integer division would drop the
                // fraction before Ceil could round it up.
                uses += (int)Mathf.Ceil(1f*level / medFactor);
                break;

            case 1:
                //low and high
                uses = 1;
                uses += (int)Mathf.Ceil(1f * level / lowFactor);
                break;

            case 2:
                //low-med and high
                uses = 0;
                uses += (int)Mathf.Ceil(1f * level / highFactor);
                break;

            case 3:
                //mid
               
                uses = 1;
                // Type 3 goes up in steps instead of scaling: 1 use up to level 8, 2 for levels
                // 9–11 and 3 from level 12.
                if (level > 11)
                {
                    uses += 2;
                }
                else
                {
                    if (level > 8)
                        uses++;
                }
                break;
        }

        return uses;
    }

    #region Formation and tactics helpers

    public static string getFormationName(int formationID)
    {
        // Unknown IDs, including 0, return the same string as ID 1.
        switch (formationID)
        {
            case 1:
            default:
                return "2-1-1";
            case 2:
                return "1-2-1";
            case 3:
                return "2-0-2";
            case 4:
                return "1-1-2";
            case 5:
                return "1-0-3";
            case 6:
                return "3-0-1";
        }
    }

    #endregion
    public static string GetClubNameOfClanMember(string customerID)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		string clubName = string.Empty;
		// Compares each member's ID as a string. The loop does not break, so the last matching
		// member wins, and no match returns an empty string.
		for(int i = 0; i < gManager.gameData.clanData.clanMembers.Length; i++)
		{
			string id = gManager.gameData.clanData.clanMembers[i].customerID.ToString();
			if(id == customerID)
			{
				clubName = gManager.gameData.clanData.clanMembers[i].clubName;
			}

		}
		return clubName;

	}

	public static void updateIntTextAnimationCoins(int startAmount, int endAmount, float time, GameObject componentName)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		DebugLog("updateIntTextAnimationCoins" + componentName);
		// This only stores the start, end, duration and target in GameManager fields, sets the
		// flag and resets the timer to 0. Calling it again replaces the stored values.
		gManager.updateAmountAnimationCoins = true;
		gManager.amountStartTimeCoins = time;
		gManager.amountStartAnimationCoins = startAmount;
		gManager.amountEndAnimationCoins = endAmount;
		gManager.amountComponentCoins = componentName;
		gManager.tAnimationCoins = 0f;
	}

	public static void updateIntTextAnimation(int startAmount, int endAmount, float time, GameObject componentName)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		DebugLog("updateIntTextAnimation" + componentName);
		// Same as the coins version, but it writes a separate set of fields and does not touch the
		// coin values.
		gManager.updateAmountAnimation = true;
		gManager.amountStartTime = time;
		gManager.amountStartAnimation = startAmount;
		gManager.amountEndAnimation = endAmount;
		gManager.amountComponent = componentName;
		gManager.tAnimation = 0f;
	}

	public static Color HexToColour(string hex)
	{
		// Expects six or eight hex digits with no leading '#'. Digits seven and eight give the
		// alpha; otherwise alpha is 255.
		byte red = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte green = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte blue = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		byte alpha = hex.Length == 8 ? byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber) : (byte)255;
		
		// 0.003921569 is 1/255, which scales each byte into Unity's 0–1 range. For example,
		// "FF8000" gives (1, about 0.502, 0, 1).
		return new Color(0.003921569f * red, 0.003921569f * green, 0.003921569f * blue, 0.003921569f * alpha);
	}

	public static bool IsColourTooBright(Color colour)
	{
		// Color.grayscale is a weighted brightness from 0 to 1, and anything above 0.65 counts as
		// too bright.
		if(colour.grayscale > 0.65f)
			return true;
		return false;
	}

	public static int GetNumDecimalPlaces(float value)
	{
		// Counts the characters after a '.' in the default ToString. 2.25f gives 2, and a whole
		// number gives 0. The result depends on the current culture's decimal separator.
		string[] bits = value.ToString().Split('.');
		int numDecimalPlaces = 0;
		if (bits.Length > 1) 
			numDecimalPlaces = bits [1].Length;
		
		return numDecimalPlaces;
	}

	public static int GetNextManagerLevelXP(int currentLevel)
	{
		ConfigData config = GameObject.Find("GameManager").GetComponent<GameManager>().configData;
		
		// Levels past the end of the xpNextLevel table return 0 instead of indexing outside the
		// array.
		if(currentLevel >= config.configManagerLevel.xpNextLevel.Length)
			return 0;

		return config.configManagerLevel.xpNextLevel[currentLevel];
	}

	public static string GetCashName(int cashLevel)
	{
		// Only cash levels 1–3 have names. Any other level returns the literal "Unknown", which is
		// not translated.
		switch(cashLevel)
		{
		case 1:	return Translation.GetText("wallet-of-cash");
		case 2:	return Translation.GetText("briefcase-of-cash");
		case 3:	return Translation.GetText("vault-of-cash");
		}

		return "Unknown";
	}

	public static string GetChallengeManagersName(int level)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// The level is one-based, so level 1 reads element 0.
		return gManager.configData.configChallengeManagerName[level - 1];
	}

	public static string GetChallengeName(int level)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// The same one-based indexing as the manager name: level 1 reads element 0.
		return gManager.configData.configChallengeName[level - 1];
	}

	public static Color GetPackColor(int packLevel)
	{
		// Levels 1–3 and any unlisted level share one colour. The string goes through HexToColour
		// on every call.
		string colourString = string.Empty;

		// Get the color
		switch(packLevel)
		{
        case 1: colourString = "9C9C9C"; break;	// Grey
        case 2: colourString = "9C9C9C"; break; // Grey
        case 3: colourString = "9C9C9C"; break;    // Grey
        case 4: colourString = "8A6005"; break;	// Gold
        case 5: colourString = "228B22"; break;	// Green		
		case 6: colourString = "0073E9"; break;	// Blue	
		case 7: colourString = "78329F"; break;	// Purple	
		default: colourString = "9C9C9C"; break;	// Grey
		}

		return HexToColour(colourString);
	}

	public static string GetPackName(int packLevel, bool shortName)
	{
        // shortName chooses between two sets of translation keys. Levels outside 1–7 return an
        // empty string in both cases.
        if (shortName)
		{
			switch(packLevel)
			{
			case 1: return Translation.GetText("free");
            case 2: return Translation.GetText("goal");
            case 3: return Translation.GetText("silver");
            case 4: return Translation.GetText("gold");
            case 5: return Translation.GetText("champions");
            case 6: return Translation.GetText("super-champions");
            case 7: return Translation.GetText("ultimate");
			}
		}
		else
		{
			switch(packLevel)
			{
            case 1: return Translation.GetText("free-pack");
            case 2: return Translation.GetText("goal-pack");
            case 3: return Translation.GetText("silver-pack");
            case 4: return Translation.GetText("gold-pack");
            case 5: return Translation.GetText("champions-pack");
            case 6: return Translation.GetText("super-champions-pack");
            case 7: return Translation.GetText("ultimate-pack");
			}
		}
		return string.Empty;
	}

	// Hardcode it for now so that new players start with correct challenge options
	public static int GetChallengeArenaLevel(int challengeID)
	{	
		// Old method, derive from challenge id
		int level = challengeID / 6 + 1;
		// There are six challenges per arena: IDs 0–5 give level 1 and 6–11 give level 2, so ID 14
		// gives 3.
		return level;
	}

	public static int GetArenaLevel(int trophyPoints)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Thresholds are checked from the highest down, so the first match is the highest arena
        // reached. 1500 points fails 1700 and passes 1400, giving 5.
        if(trophyPoints >= 4000)
        {
            return 9;
        }
        if(trophyPoints >= 3000)
        {
            return 8;
        }
        if(trophyPoints >= 2000)
        {
            return 7;
        }
        if(trophyPoints >= 1700)
        {
            return 6;
        }
        if(trophyPoints >= 1400)
        {
            return 5;
        }
        if (trophyPoints >= 1100)
        {
            return 4;
        }
        if(trophyPoints >= 800)
        {
            return 3;
        }
        if (trophyPoints >= 400)
        {
            return 2;
        }
        // Below 400 points the level depends on tutorial wins: 2 or more gives arena 1, otherwise
        // 0.
        if (gManager.gameData.clubData.tutorialWins >= 2)
        {
            return 1;
        }

		return 0;
	}

	/// <summary>
	/// Returns the minimum points requirement for the level
	/// </summary>
	/// <returns>The minimum points required for arena level.</returns>
	/// <param name="level">Level.</param>
	public static int GetMinPointsRequiredForArenaLevel(int level)
	{
        int value = 0;
        // Matches the thresholds in GetArenaLevel, so the two must be changed together. Level 1
        // and any unlisted level return 0.
        switch (level)
		{
		    case 1: value = 0; break;
            case 2: value = 400; break;
            case 3: value = 800; break;
            case 4: value = 1100; break;
            case 5: value = 1400; break;
            case 6: value = 1700; break;
            case 7: value = 2000; break;
            case 8: value = 3000; break;
            case 9: value = 4000; break;
		}
	return value;
	}

	public static int GetArenaPointsLevel(int ArenaLevel)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// Levels of 10 and above return a fixed 5000 without reading config. Below that, row 0 is
		// indexed by level minus one, so ArenaLevel must be at least 1.
		if (ArenaLevel >= 10)
			return 5000;
		// Row 0 contains data for arena points
		return gManager.configData.configPackData[0].arenaData[ArenaLevel - 1];
	}

	public static int GetArenaLevelCashWin(int ArenaLevel)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();

		// row 1 contains data for pack cash rewards lower
		return gManager.configData.configPackData[1].arenaData[ArenaLevel - 1];
	}

	public static string GetArenaLevelName( int? level = null )
	{
		string output = null;
		string arenaString = Translation.GetText("string-arena");

		// With no argument, the level comes from the club's current points; otherwise the given
		// number is used as it is. Either way the result is the translated word, a space and the
		// number.
		if(level == null)
		{
			GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();

			output = arenaString + " " + GetArenaLevel(gManager.gameData.clubData.gamePoints).ToString();
		}
		else
		{
			output = arenaString + " " + level.ToString();
		}
		return output;
	}

    public static string GetArenaName(int arenaLevel)
    {
        // Keyed by the zero-based level that GetArenaLevel returns, so 0 is the training arena.
        // Out-of-range levels give "??".
        switch (arenaLevel)
        {
            case 0: return Translation.GetText("arenaName-Training");
            case 1: return Translation.GetText("arenaName-Paris");
            case 2: return Translation.GetText("arenaName-Cairo");
            case 3: return Translation.GetText("arenaName-London");
            case 4: return Translation.GetText("arenaName-RioDeJaneiro");
            case 5: return Translation.GetText("arenaName-Moscow");
            case 6: return Translation.GetText("arenaName-Shanghai");
            case 7: return Translation.GetText("arenaName-NewYork");
            case 8: return Translation.GetText("arenaName-Tokyo");
            case 9: return Translation.GetText("arenaName-Rome");
            default: return "??";
        }
    }

	public static int GetPackCardGuaranteeNewPlayer( int packLevel )
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		int cardGuarantee = 0;
		// Pack levels from 13 up return 0. Other levels read the first chanceNewPlayer entry of
		// the pack's config row, so the value does not change with arena.
		if (packLevel >= 13)
		{
			return cardGuarantee;
		}
		
		// Current dataset does not go higher than beginners arena... hardcode to 0 for now
		cardGuarantee = gManager.configData.configPackData[packLevel - 1].chanceNewPlayer[0];
	
		return cardGuarantee;
	}

	public static int GetPackCardGuaranteeElite( int packLevel, int ArenaLevel )
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// An arena level of 0 means use the player's current arena; if that is still 0 below
		// 400 points, arena 1 is used.
		if (ArenaLevel == 0)
			ArenaLevel = GetArenaLevel(gManager.gameData.clubData.gamePoints);
		if (ArenaLevel == 0)
			ArenaLevel = 1;

		int cardGuarantee = 0;
		// From level 13 up, the value comes from saved reward entries with a matching PackLevel.
		// The last match wins, and 0 is returned if none match.
		if (packLevel >= 13)
		{
			foreach( PackRewardData data in gManager.gameData.packRewardData )
			{
				if (data.PackLevel == packLevel)
				{
					cardGuarantee = data.UltimateXP;
				}
			}
		}
		else
		{
			// Both indexes are one-based, so pack 2 in arena 3 reads row 1, column 2.
			cardGuarantee = gManager.configData.configPackData[packLevel - 1].packCardRewardsGuaranteedElite[ArenaLevel-1];
		}
		return cardGuarantee;
	}

	public static int GetPackCardGuaranteeSuperb( int packLevel, int ArenaLevel )
	{
		// Resolves the arena and pack level the same way as the elite lookup, but reads the superb
		// column and SuperbXP.
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		if (ArenaLevel == 0)
			ArenaLevel = GetArenaLevel(gManager.gameData.clubData.gamePoints);
		if (ArenaLevel == 0)
			ArenaLevel = 1;

		int cardGuarantee = 0;
		if (packLevel >= 13)
		{
			foreach( PackRewardData data in gManager.gameData.packRewardData )
			{
				if (data.PackLevel == packLevel)
				{
					cardGuarantee = data.SuperbXP;
				}
			}
		}
		else
		{
			cardGuarantee = gManager.configData.configPackData[packLevel - 1].packCardRewardsGuaranteedSuperb[ArenaLevel-1];
		}
		return cardGuarantee;
	}

	public static int GetPackCardTotal( int packLevel, int ArenaLevel )
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		int totalCards = 0;

        // Unlike the two guarantee lookups, levels from 13 up return before the arena is resolved,
        // because the saved GoodXP value does not depend on it.
        if (packLevel >= 13)
		{
			foreach( PackRewardData data in gManager.gameData.packRewardData )
			{
				if (data.PackLevel == packLevel)
				{
					totalCards = data.GoodXP;
				}
			}
			return totalCards;
		}

		if (ArenaLevel == 0)
			ArenaLevel = GetArenaLevel(gManager.gameData.clubData.gamePoints);
		if (ArenaLevel == 0)
			ArenaLevel = 1;


		totalCards = gManager.configData.configPackData[packLevel - 1].packCardRewardsTotal[ArenaLevel-1];
		
		return totalCards;
	}

	public static int GetCustomPackCashRewardAmount(int packLevel)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		PackRewardData rewardData = FindCustomPackRewardData(packLevel);
		int cashReward = 0;
		// Returns 0 when no saved reward entry matches the pack level.
		if (rewardData != null)
		{
			cashReward = rewardData.Cash;
		}
		return cashReward;
	}

	public static PackRewardData FindCustomPackRewardData(int packLevel)
	{
		PackRewardData data = null;
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// Stops at the first entry with a matching PackLevel, unlike the guarantee lookups, which
		// keep the last match. Returns null when nothing matches.
		foreach( PackRewardData rewardData in gManager.gameData.packRewardData )
		{
			if (rewardData.PackLevel == packLevel)
			{
				data = rewardData;
				break;
			}
		}
		return data;
	}


	// Get Cash
	public static int GetPackCashRewardAmount(int packLevel, bool higher, int ArenaLevel)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// Only pack levels below 13 have config cash. Levels from 13 up return 0 here; their cash
		// comes from GetCustomPackCashRewardAmount.
		if (packLevel < 13)
		{
			if (ArenaLevel == 0)
				ArenaLevel = GetArenaLevel(gManager.gameData.clubData.gamePoints);
			if (ArenaLevel == 0)
				ArenaLevel = 1;
			
			// higher chooses between the packCashRewardsHigher and packCashRewardsLower columns
			// for the same pack and arena.
			if (higher)
				return gManager.configData.configPackData[packLevel - 1].packCashRewardsHigher[ArenaLevel - 1];
			else
				return gManager.configData.configPackData[packLevel - 1].packCashRewardsLower[ArenaLevel - 1];
		}
		return 0;
	}

    public static int GetBuyPackAmount(int packLevel, int ArenaLevel)
    {
        GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        // Uses the same pack-level cutoff and arena fallback as the cash lookup, but reads
        // buyPackAmount.
        if (packLevel < 13)
        {
            if (ArenaLevel == 0)
                ArenaLevel = GetArenaLevel(gManager.gameData.clubData.gamePoints);

            // in the event of an error, make sure that we don't get an index of -1
            if (ArenaLevel == 0)
                ArenaLevel = 1;

            return gManager.configData.configPackData[packLevel - 1].buyPackAmount[ArenaLevel - 1];
        }
        return 0;
    }

	public static int GetPlayerPosition(int value)
	{
		// Maps specific raw codes to groups 1–4, which GetPlayerPositionName names goalkeepers,
		// defenders, midfielders and forwards. Any other code returns 0.
		switch(value)
		{
		case 1: return 1;   
		case 10: return 2;   
		case 12: return 2; 
		case 27: return 3; 
		case 23: return 3; 
		case 28: return 3; 
		case 44: return 4; 
		case 40: return 4; 
		case 43: return 4; 
		default: return 0;
		}
	}

	public static string GetPlayerPositionName(int value)
	{
		// Expects the group number that GetPlayerPosition returns, not the raw code.
		switch(value)
		{
		case 1: return Translation.GetText("squad-filter-goalkeepers").ToUpper();   
		case 2: return Translation.GetText("squad-filter-defenders").ToUpper();   
		case 3: return Translation.GetText("squad-filter-midfielders").ToUpper(); 
		case 4: return Translation.GetText("squad-filter-forwards").ToUpper(); 
		default: return "Unkown";
		}
	}

	public static ShopPromo GetShopPromotionData(int ArenaLevel)
	{
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		
		int[] missions = gManager.gameData.shopPromotionsData.shop_PromotionType;
		int arenaIterator = ArenaLevel;
		
		if (missions != null)
		{
			bool foundMission = false;
			bool reducedArena = true;
			// Steps the arena down past every level listed in shop_PromotionType until it reaches
			// one that is not listed. With ArenaLevel 5 and a list of {5}, the first pass drops to
			// 4 and the second finds no 4, so arena 4 is shown. The loop bound is arenaIterator
			// itself, so each step down also shortens the loop.
			for ( int iterator = 0; iterator < arenaIterator; ++iterator)
			{
				if (foundMission == false)
				{
					reducedArena = true;
					
					// if they haven't done that, but they have a lower one
					for (int missionIterator = 0; missionIterator < missions.Length; ++missionIterator)
					{	
						if ( missions[missionIterator] == arenaIterator)
						{
							arenaIterator -= 1;
							reducedArena = false;
						}
					}
					
					if (reducedArena)
						foundMission = true;
				}
			}
		}
		
		// if nobody else has overridden this data, do it here!
		ShopPromo shopPromo = new ShopPromo();
		shopPromo.arenaToShow = arenaIterator;
		// Arena bands 0–2, 3–5 and 6–9 choose promo tiers 1, 2 and 3. Any other value leaves those
		// fields as ShopPromo creates them.
		switch(arenaIterator)
		{
            case 0:
            case 1:
            case 2:
                    shopPromo.coinLevel = 1;
					shopPromo.cashLevel = 1;
					shopPromo.valueStar = 2;
					shopPromo.packRarity = 2;
					shopPromo.pricePoint = 1;
                    break;
            case 3:
            case 4:
            case 5:
                    shopPromo.coinLevel = 2;
					shopPromo.cashLevel = 2;
					shopPromo.valueStar = 2;
					shopPromo.packRarity = 2;
					shopPromo.pricePoint = 2;
                    break; 
            case 6:
            case 7:
            case 8:
            case 9:
                    shopPromo.coinLevel = 3;
					shopPromo.cashLevel = 3;
					shopPromo.valueStar = 2;
					shopPromo.packRarity = 3;
					shopPromo.pricePoint = 3;
                    break;
		}
		
		// If they have logged in once since the promo came out
		shopPromo.promoStart = gManager.gameData.offerTime;
		return shopPromo;
	}

	public static int GetPackOpenNowTime(int packLevel)
	{
		// Level 2 is not listed, so it falls to the default, along with level 7 and any unknown
		// level.
		switch(packLevel)
		{
		case 1: return 5;     
		case 3: return 10800;   
		case 4: return 28800; 
		case 5: return 43200; 
		case 6: return 43200; 
		case 7: return 86400; 
		default: return 86400; 
		}
	}

	public static int GetPackOpenNowCredits(int packLevel)
	{
		// Matches GetPackOpenNowTime case by case. Past level 1, the credits equal the time
		// divided by 600: 10800 gives 18 and 86400 gives 144.
		switch(packLevel)
		{
		case 1: return 0;     
		case 3: return 18;   
		case 4: return 48; 
		case 5: return 72; 
		case 6: return 72; 
		case 7: return 144; 
		default: return 144; 
		}
	}

	public static string ChangeStringColour(string color, string word)
	{
		// Wraps the word in a Unity rich-text colour tag. For example, ("red", "Hi") gives
		// <color=red>Hi</color>.
		string newWord = "<color=" + color + ">" + word + "</color>";
		return newWord;
	}

	// Returns a nicely formatted value string with spaces between thousands
	public static string NumberFormatter(float number)
	{
		// "n0" rounds to a whole number and adds the culture's group separator. Commas are then
		// replaced with spaces, so 1234567.8 becomes "1 234 568".
		string numberString = number.ToString("n0");
		numberString = numberString.Replace(",", " ");
		return numberString;
	}

	/// <summary>
	/// Gets the power card cost.
	/// </summary>
	/// <returns>The power card cost.</returns>
	/// <param name="powerCardDataID">Power card funded from server</param>
	public static int getPowerCardCost(int powerCardDataID)
	{
		ConfigData config = GameManager.Instance().configData;

		// IDs are one-based, so ID 1 reads entry 0. Only the upper bound is checked, so the ID
		// must be at least 1. IDs past the table return 0, and the cost is always the first
		// level's value.
		int index = powerCardDataID - 1;
		if(index < config.configPowerCards.Length)
		{
			// This uses level one costs from the config as cost of the power card...
			return config.configPowerCards[index].powerCardCost[0];
		}
		return 0;
	}

	/// <summary>
	/// Returns the power boost info.
	/// </summary>
	/// <returns>The power boost info.</returns>
	/// <param name="powerID">Power number</param>
	public static string getPowerBoostInfo(int powerID)
	{
		ConfigData config = GameManager.Instance().configData;

		// Returns a string to say what the card color does... 
		float amount = config.configPowerCards[powerID].powerCardEffect[0];
		string info = string.Empty;

		switch(powerID)
		{
		case 0: info += "+" + amount + "% Attacking Attributes"; break;
		case 1: info += "+" + amount + "% Defending Attributes"; break;
		case 2: info += "+" + amount + "% Fitness Restored"; break;
		case 3: info += "+" + amount + "% Pace Attribute"; break;
		case 4: info += "+" + amount + "% Goalkeeping Attributes"; break;
		case 5: info += "+" + amount + "% Shot Power"; break;
		case 6: info += string.Empty; break;
		case 7: info += "+" + amount + "% Long Shot Power"; break;
		case 8: info += "-" + amount + "cm From Goal Width"; break;
		case 9: info += "-" + amount + "% From Opponent Fitness"; break;
		case 10: info += "-" + amount + "% From Opponent Pace Attribute"; break;
		case 11: info += "-" + amount + "% From Opponent Shot Power"; break;
		}

		return info;
	}

	/// <summary>
	/// Returns the power card duration.
	/// </summary>
	/// <returns>The power card duration.</returns>
	/// <param name="powerCardDataID">Power card funded from server</param>
	public static float getPowerCardDuration(int powerCardDataID, int level)
	{
		ConfigData config = GameManager.Instance().configData;

		// The level argument is ignored, and entry 0's duration is returned. The ID is one-based
		// and must lie between 1 and the table length.
		int index = powerCardDataID -1;

		// This uses the level one duration from the config...
		return config.configPowerCards[index].powerCardDuration[0];
	}

	public static string powerCardNameToStringID( string name )
	{
		string berger = "";

		// Removes spaces, '+' and '='. "Power Shots" becomes "PowerShots", the same as the
		// PowerCards member name.
		berger = name.Replace(" ", string.Empty).Replace("+", string.Empty).Replace("=", string.Empty);
		
		return berger;
	}
	
	public static string getPowerCardName(int powerCardDataID)
	{
		switch(powerCardDataID)
		{
        // The default is listed first but still only catches unlisted IDs, so 0, 1 and unknown IDs
        // all give "Attack". IDs 1001–1011 map to numbered player names.
        default: return "Attack";
        case 2: return "Defence";
        case 3: return "Fitness Boost";
        case 4: return "Speed";
        case 5: return "Goalkeeper";
        case 6: return "Power Shots";
        case 7: return "Possession";
        case 8: return "Ranged Shots";
        case 9: return "Shrink Goals";
        case 10: return "Fitness Reduction";
        case 11: return "Freeze Players";
        case 12: return "Weak Shots";
        case 13: return "Speed Attack";
        case 14: return "Double Physical";
        case 15: return "Power Attack";
        case 16: return "Power Speed";
        case 17: return "Special Shots";
        case 18: return "Double Defence";
        case 19: return "Speed Defence";
        case 20: return "Fitness Defence";
        case 21: return "Super Attack";
        case 22: return "Super Defence";
        case 23: return "Super Shots";
        case 24: return "Super Physical";
        case 1001: return "Player1";
        case 1002: return "Player2";
        case 1003: return "Player3";
        case 1004: return "Player4";
        case 1005: return "Player5";
        case 1006: return "Player6";
        case 1007: return "Player7";
        case 1008: return "Player8";
        case 1009: return "Player9";
        case 1010: return "Player10";
        case 1011: return "Player11";
		}
	}

	public static string getPowerCardDescription(int powerCardDataID)
	{
		switch(powerCardDataID)
		{
		case 9: return "Reduces your Goal size";
		case 3: return "Increases your players fitness";
		case 7: return "Your team regains control of the ball";
		case 10: return "Decreases your opponents players fitness";
			case 11: return "Freezes your opponents speed";
		case 12: return "Effects your opponents shot stength";
		// Every ID not listed shares this generic description.
		default: return "Improves your players abilities";
		}
	}

	public static float getPowerCardConfigData(int powerCardDataID)
	{
		ConfigData config = GameManager.Instance().configData;
		
		// Uses the same one-based index and upper-bound check as getPowerCardCost, returning the
		// first level's effect value.
		int index = powerCardDataID - 1;
		if(index < config.configPowerCards.Length)
		{
			// This uses level one costs from the config as cost of the power card...
			return config.configPowerCards[index].powerCardEffect[0];
		}
		return 0f;
	}

	public static string GetDate(int date)
	{
		DateTime epoch = new DateTime(1970,1,1, 0, 0, 0, DateTimeKind.Utc);
		int second = (int)(DateTime.UtcNow - epoch).TotalSeconds;

		string number = string.Empty;

		// Uses the absolute gap, so past and future Unix times give the same text. A gap of 90061
		// gives "1d 1h 1m 1s".
		float dateFloat = Mathf.Abs((float)(second - date));

		float days = Mathf.Floor(dateFloat / 86400.0f );
		dateFloat -= days * 86400.0f;
		float hours = Mathf.Floor(dateFloat / 3600.0f) % 24.0f;
		dateFloat -= hours * 3600;
		float minutes = Mathf.Floor(dateFloat / 60.0f) % 60.0f;
		dateFloat -= minutes * 60;
		float seconds = Mathf.Floor(dateFloat % 60);

		number = days.ToString() + "d " + hours.ToString() + "h " + minutes.ToString() + "m " + seconds.ToString() + "s";
		
		return number;
	}

	public static DateTime UnixTimeStampToDateTime( double unixTimeStamp )
	{
		// Unix timestamp is seconds past epoch
		System.DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
		// AddSeconds counts from the UTC epoch, and ToLocalTime then converts to the device's time
		// zone.
		dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();
		return dtDateTime;
	}

	public static string FromDictionaryToJson(Dictionary<string, string> dictionary)
    {
        // Every value is written as a quoted string with no escaping, so keys and values must not
        // contain quotes or backslashes. For example, {a:1} gives {"a":"1"}.
        var entries = dictionary.Select(kvp => string.Format("\"{0}\":\"{1}\"", kvp.Key, kvp.Value));
        return "{" + string.Join(",", entries.ToArray()) + "}";
    }

	// Check the status for success
	public static bool WebRequestSuccessful( WWW webRequest )
	{
		// Success requires a STATUS header containing " 200 " with spaces on both sides, as in an
		// HTTP status line. A missing header counts as failure.
		if(webRequest.responseHeaders.ContainsKey("STATUS"))
		{
			// If this contains a 200 then continue
			if ( webRequest.responseHeaders["STATUS"].Contains(" 200 ") == false ) 
				return false;
		}
		else 
			return false;
		
		return true;
	}

	/// <summary>
	/// Only show debug logs if the game is in test mode
	/// </summary>
	/// <param name="logText">Text.</param>
	public static void DebugLog(string logText)
	{
		GameObject gameManager = GameObject.Find("GameManager");
		GameManager gManager = null;
		if(gameManager != null)
		{
			gManager = gameManager.GetComponent<GameManager>();
		}

		// Logs when no GameManager is found, so scenes without one still log, or when
		// isTestAccount is 1.
		if(gManager == null || gManager.gameData.isTestAccount == 1)
		{
			Debug.Log(logText);
		}
	}

	/// <summary>
	/// Toggles the draggable elements depending on the bool flag.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public static void ToggleDraggableElements(bool enabled = true)
	{
		// FindObjectsOfType returns only active objects, so controllers that become active later
		// keep their previous setting.
		SwappableController[] list = UnityEngine.Object.FindObjectsOfType<SwappableController>();
		for(int i = 0; i < list.Length; i++)
		{
			list[i].draggingEnabled = enabled;
		}
	}

	// A generic way to let the player know that the scene is loading
	public static string GetLoadingText()
	{
		string loadingText = Translation.GetText("loading");
		loadingText += "...";

		return loadingText;
	}

	public static IEnumerator ReloadScene()
	{
		string currentScene = SceneManager.GetActiveScene().name;
		int totalLoadedScenes = SceneManager.sceneCount;
		
		// Waits until the end of the frame, then reloads the active scene by name in single mode,
		// which replaces all loaded scenes. It only runs if started as a coroutine.
		yield return new WaitForEndOfFrame();
		
		SceneManager.LoadScene(currentScene);
	}
}
