/*
 * Maps outfield and goalkeeper attribute enums to manager-level boost values, translated labels
 * and named child transforms of a UI container, then writes values, boosts, colours and increases
 * into those children. drawAttributes reads the unlock array from GameManager once per call and,
 * for each defined enum value, uses that value's integer as an index into the caller's attributes
 * array. drawAttributesUpgrade compares two such arrays and writes only positive differences.
 * Colours come from threshold bands, with a second, doubled scale for challenges.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace BRITEVEX.Player.PlayerAttributeFunctions {
	public static class PlayerAttributeFunctions {

		//--------  Returns the attribute boost based on the Manager Level the player has unlocked

		public static int GetManagerLevelAttributeBoost(GroupedOutfieldAttributes attr, int[] managerLevelUnlocks ) {
			// The unlock slot is fixed per attribute across both overloads: 0 goalkeeping, 1
			// tackling, 2 passing, 3 dribbling, 4 shooting, 5 strength, 6 pace, so GK and outfield
			// pace read the same entry.
			int returnedValue = 0;

			// An empty array yields 0 for every attribute, as do enum values not listed; a
			// non-empty array with fewer than seven entries throws IndexOutOfRangeException for
			// attributes mapped past its end, for example Pace.
			if (managerLevelUnlocks.Length > 0) {
				switch (attr) {
					case GroupedOutfieldAttributes.Dribbling :
						returnedValue = managerLevelUnlocks [3];
						break;
					case GroupedOutfieldAttributes.Pace :
						returnedValue = managerLevelUnlocks [6];
						break;
					case GroupedOutfieldAttributes.Passing :
						returnedValue = managerLevelUnlocks [2];
						break;
					case GroupedOutfieldAttributes.Shooting :
						returnedValue = managerLevelUnlocks [4];
						break;
					case GroupedOutfieldAttributes.Strength :
						returnedValue = managerLevelUnlocks [5];
						break;
					case GroupedOutfieldAttributes.Tackling :
						returnedValue = managerLevelUnlocks [1];
						break;
				}
			}
			return returnedValue;
		}
		//--------  Returns the attribute boost based on the Manager Level the player has unlocked

		public static int GetManagerLevelAttributeBoost(GroupedGKAttributes attr, int[] managerLevelUnlocks ) {
			int returnedValue = 0;

			// Example: unlocks {2,0,1,0,0,3,4} gives Goalkeeping 2, Passing 1, Strength 3, Pace 4;
			// slot 0 is read only by this overload.
			if (managerLevelUnlocks.Length > 0) {
				switch (attr) {
					case GroupedGKAttributes.Goalkeeping :
						returnedValue = managerLevelUnlocks [0];
						break;
					case GroupedGKAttributes.Pace :
						returnedValue = managerLevelUnlocks [6];
						break;
					case GroupedGKAttributes.Passing :
						returnedValue = managerLevelUnlocks [2];
						break;
					case GroupedGKAttributes.Strength :
						returnedValue = managerLevelUnlocks [5];
						break;
				}
			}
			return returnedValue;
		}

		//--------  Return attribute strings

		public static string GetAttributeString( GroupedOutfieldAttributes attr ) {

			// Labels come from Translation under "attr-" keys; an enum value without a case
			// returns an empty string.
			switch ( attr ) {

			case GroupedOutfieldAttributes.Tackling:
				return Translation.GetText ("attr-tackling");
			case GroupedOutfieldAttributes.Shooting:
				return Translation.GetText ("attr-shooting");
			case GroupedOutfieldAttributes.Passing:
				return Translation.GetText ("attr-passing");
			case GroupedOutfieldAttributes.Pace:
				return Translation.GetText ("attr-pace");
			case GroupedOutfieldAttributes.Strength:
				return Translation.GetText ("attr-strength");
			case GroupedOutfieldAttributes.Dribbling:
				return Translation.GetText ("attr-dribbling");

			default :
				return string.Empty;
			}
		}

		//--------  Return attribute strings

		public static string GetAttributeString( GroupedGKAttributes attr ) {

			// Passing, pace and strength reuse the same translation keys as the outfield overload.
			switch ( attr ) {

			case GroupedGKAttributes.Goalkeeping:
				return Translation.GetText ("attr-goalkeeping");
			case GroupedGKAttributes.Passing:
				return Translation.GetText ("attr-passing");
			case GroupedGKAttributes.Pace:
				return Translation.GetText ("attr-pace");
			case GroupedGKAttributes.Strength:
				return Translation.GetText ("attr-strength");

			default :
				return string.Empty;
			}
		}

		//--------  Draw attributes to the UI

		public static void drawAttributes(bool isKeeper, int[] attributes, GameObject attributesContainer ){
			// Fetched once and passed to every boost lookup in the loops below.
			int[] unlocks = GameManager.instance.gameData.managerLevelUnlocksData;

			if (isKeeper) {
				// Each GK enum value indexes attributes by its integer value, so the array needs
				// an entry at every defined value in the enum's numeric order.
				foreach (GroupedGKAttributes attr in Enum.GetValues (typeof(GroupedGKAttributes))) {
					// The child transform is looked up by name three times per attribute, once for
					// the value text, once for the boost text and once for the colour box.
					setAttribute (getAttributeGameObject (attr, attributesContainer), attributes [(int)attr]);
					setAttributeManagerBoost (getAttributeGameObject (attr, attributesContainer), GetManagerLevelAttributeBoost (attr, unlocks));
					setAttributeColour (getAttributeGameObject (attr, attributesContainer), attributes [(int)attr]);
		
				}
			} else {
				// Outfield values index the same attributes array by their own integer values, so
				// the caller must pass an array laid out for the matching enum.
				foreach (GroupedOutfieldAttributes attr in Enum.GetValues (typeof(GroupedOutfieldAttributes))) {
					setAttribute (getAttributeGameObject (attr, attributesContainer), attributes [(int)attr]);
					setAttributeManagerBoost (getAttributeGameObject (attr, attributesContainer), GetManagerLevelAttributeBoost (attr, unlocks));
					setAttributeColour (getAttributeGameObject (attr, attributesContainer), attributes [(int)attr]);
				}
			}

		}

		//--------  Draw attributes to the UI with Upgrade data

		public static void drawAttributesUpgrade(bool isKeeper, int[] attributes, int[] upgradeAttributes, GameObject attributesContainer, RuntimeAnimatorController greenBox ){

			if (isKeeper) {
				foreach (GroupedGKAttributes attr in Enum.GetValues (typeof(GroupedGKAttributes))) {

					// Example: current 60 and upgraded 64 give 4, drawn as "+ 4"; 64 to 60 gives
					// -4 and that attribute's change text is left as it was.
					int increase = upgradeAttributes [(int)attr] - attributes [(int)attr];

					if (increase > 0) {
						setAttributeUpgradeInfo(getAttributeGameObject(attr, attributesContainer), increase, greenBox );
					}
				}
			} else {
				foreach (GroupedOutfieldAttributes attr in Enum.GetValues (typeof(GroupedOutfieldAttributes))) {

					int increase = upgradeAttributes [(int)attr] - attributes [(int)attr];

					if (increase > 0) {
						setAttributeUpgradeInfo (getAttributeGameObject (attr, attributesContainer), increase, greenBox );
					}

				}
			}

		}

		//--------  Get the UI text object for an attribute ( GKs )

		public static Transform getAttributeGameObject(GroupedGKAttributes attribute, GameObject attributesContainer){
			Transform returnObj;

			// Transform.Find returns null when the named child is absent, and the setters that
			// follow would then throw.
			switch (attribute) {
			case GroupedGKAttributes.Goalkeeping:
				returnObj = attributesContainer.transform.Find("PlayerModal-GoalkeepingOutter");
				break;
			case GroupedGKAttributes.Passing:
				returnObj = attributesContainer.transform.Find("PlayerModal-PassingOutter");
				break;
			case GroupedGKAttributes.Strength:
				returnObj = attributesContainer.transform.Find("PlayerModal-StrengthOutter");
				break;
			case GroupedGKAttributes.Pace:
				returnObj = attributesContainer.transform.Find("PlayerModal-PaceOutter");
				break;

			// An undefined enum value falls back to the goalkeeping child instead of yielding
			// null.
			default :
				returnObj = attributesContainer.transform.Find("PlayerModal-GoalkeepingOutter");
				break;

			}
			return returnObj;
		}

		//--------  Get the UI text object for an attribute ( outfield players )

		public static Transform getAttributeGameObject(GroupedOutfieldAttributes attribute, GameObject attributesContainer){
			Transform returnObj;

			// Child names pair with enum values by hand, so a renamed UI object must be changed
			// here too.
			switch (attribute) {
			case GroupedOutfieldAttributes.Tackling:
				returnObj = attributesContainer.transform.Find("PlayerModal-TacklingOutter");
				break;
			case GroupedOutfieldAttributes.Shooting:
				returnObj = attributesContainer.transform.Find("PlayerModal-ShootingOutter");
				break;
			case GroupedOutfieldAttributes.Passing:
				returnObj = attributesContainer.transform.Find("PlayerModal-PassingOutter");
				break;
			case GroupedOutfieldAttributes.Pace:
				returnObj = attributesContainer.transform.Find("PlayerModal-PaceOutter");
				break;
			case GroupedOutfieldAttributes.Strength:
				returnObj = attributesContainer.transform.Find("PlayerModal-StrengthOutter");
				break;
			case GroupedOutfieldAttributes.Dribbling:
				returnObj = attributesContainer.transform.Find("PlayerModal-DribblingOutter");
				break;

			// An undefined enum value falls back to the tackling child.
			default :
				returnObj = attributesContainer.transform.Find("PlayerModal-TacklingOutter");
				break;

			}
			return returnObj;
		}

		//--------  Get an attribute

		public static int getAttribute(Transform attribute){
			Text text;

			// Reads back the text written by setAttribute; int.Parse throws FormatException if the
			// text is not a plain integer, an empty string included.
			text = attribute.transform.Find ("PlayerModal-Attr").GetComponentInChildren<Text> ();
			return int.Parse(text.text);
		}

		//--------  Set bonus attribute

		public static void setAttributeManagerBoost(Transform attribute, int value){
			Text text;

			// Zero or negative boosts leave the boost text unchanged, so it is never cleared here;
			// a value of 3 shows "+ 3".
			if (value > 0) {
				text = attribute.transform.Find ("PlayerModal-AttrManagerBoost").GetComponentInChildren<Text> ();
				text.text = "+ " + value.ToString ();
			}
		}

		//--------  Set an attribute

		public static void setAttribute(Transform attribute, int value){
			Text text;

			// Text may sit on any descendant of "PlayerModal-Attr", as GetComponentInChildren also
			// searches below it.
			text = attribute.transform.Find ("PlayerModal-Attr").GetComponentInChildren<Text> ();
			text.text = value.ToString ();
		}

		//--------  Set an attribute colour

		public static void setAttributeColour(Transform attribute, int value){
			SpriteRenderer box;

			// The SpriteRenderer must be on the "PlayerModal-Attr" object itself, not on a child.
			box = attribute.transform.Find ("PlayerModal-Attr").GetComponent<SpriteRenderer> ();

			box.color = getAttributeDisplayColour (value);
		}

		//--------  Set the increase

		public static void setAttributeIncreaseValue(Transform attribute, int increase){
			Text text;

			// GetComponent requires the Text directly on "PlayerModal-AttrChange", unlike the
			// value and boost setters, which search descendants.
			text = attribute.transform.Find ("PlayerModal-AttrChange").GetComponent<Text> ();
			text.text = "+ " + increase.ToString ();
		}

		//--------  Sets the relevant info for attribute upgrade

		public static void setAttributeUpgradeInfo(Transform attribute, int increase, RuntimeAnimatorController greenBox ){
			setAttributeIncreaseValue (attribute, increase);
		}
		//--------  Returns the display colour of an attribute

		public static Color getAttributeDisplayColour(int attrValue){
			string hexColor;

			// Strict greater-than gives five bands: above 85, 71 to 85, 51 to 70, 26 to 50, and 25
			// or below; exactly 70 takes the third band and 71 the second.
			if (attrValue > 85){
				hexColor = "06d20b";
			}else if (attrValue > 70){
				hexColor = "028f05";
			}else if (attrValue > 50){
				hexColor = "d2c106";
			}else if (attrValue > 25){
				hexColor = "f78204";
			}else {
				hexColor = "ce0202";
			}

			// The chosen string is turned into a Unity Color by Util.HexToColour.
			return Util.HexToColour (hexColor);
		}

		//--------  Returns the display colour of a challenge

		public static Color getChallengeDisplayColour(int attrValue){
			string hexColor;

			// Same five colour strings as attribute bands with every threshold doubled: above 170,
			// 141 to 170, 101 to 140, 51 to 100, 50 or below; 140 lands in the third band.
			if (attrValue > 170){
				hexColor = "06d20b";
			}else if (attrValue > 140){
				hexColor = "028f05";
			}else if (attrValue > 100){
				hexColor = "d2c106";
			}else if (attrValue > 50){
				hexColor = "f78204";
			}else {
				hexColor = "ce0202";
			}

			return Util.HexToColour (hexColor);
		}


	}

}
