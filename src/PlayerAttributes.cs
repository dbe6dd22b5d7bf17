/*
 * Turns a player's stored ratings, age, position and optional attribute votes into a set of
 * roughly 1–19.8 attribute scores, and then into grouped 0–100 style figures. getPlayerAttributes
 * merges override and base PlayerData into an AttrPlayerStruct. setAttributesForPlayer ranks the
 * votes and fills in a missing position description. setAttributesByDescription walks the keeper
 * or outfield attribute list against a weight row from attributesByDescription, and setAttribute
 * computes each value, applying rating and age skews and a final clamp. The
 * getGroupedPlayerAttributes overloads then average chosen indices per group and scale them with
 * attributeOutOf100. The class keeps no per-player state between calls; its lists and tables are
 * fixed at construction.
 */
using System ;
using System.Collections.Generic ;

public class PlayerAttributes {
		/// <summary>
		/// Indices into the 30-slot attribute array built by setAttributesForPlayer; each constant
		/// is the slot that attribute's value is written to and read from.
		/// </summary>
		public const int CONST_ATTRIBUTE_AGGRESSION		  = 0;
		public const int CONST_ATTRIBUTE_COMPOSURE		  = 1;
        public const int CONST_ATTRIBUTE_CONCENTRATION    = 2;
        public const int CONST_ATTRIBUTE_DETERMINATION    = 3;
        public const int CONST_ATTRIBUTE_PACE		      = 4;
        public const int CONST_ATTRIBUTE_STRENGTH		  = 5;
        public const int CONST_ATTRIBUTE_AERIALABILITY    = 6;
        public const int CONST_ATTRIBUTE_FLAIR			  = 7;
        public const int CONST_ATTRIBUTE_LEADERSHIP	      = 8;
        public const int CONST_ATTRIBUTE_LONGTHROWS	      = 9;
        /// <summary>
        /// Fitness sits at 28, after workrate, rather than in sequence; the array still has room
        /// for it because setAttributesForPlayer allocates 30 slots.
        /// </summary>
        public const int CONST_ATTRIBUTE_FITNESS	      = 28;
        public const int CONST_ATTRIBUTE_MARKING		  = 10;
        public const int CONST_ATTRIBUTE_TACKLING		  = 11;
        public const int CONST_ATTRIBUTE_POSITIONING	  = 12;
        public const int CONST_ATTRIBUTE_CREATIVITY	      = 13;
        public const int CONST_ATTRIBUTE_MOVEMENT		  = 14;
        public const int CONST_ATTRIBUTE_FINISHING		  = 15;
        public const int CONST_ATTRIBUTE_DRIBBLING		  = 16;
        public const int CONST_ATTRIBUTE_LONGSHOTS		  = 17;
        public const int CONST_ATTRIBUTE_CROSSING		  = 18;
        public const int CONST_ATTRIBUTE_CONTROL		  = 19;
        public const int CONST_ATTRIBUTE_LONGPASSING	  = 20;
        public const int CONST_ATTRIBUTE_PASSING		  = 21;
        public const int CONST_ATTRIBUTE_CORNERS		  = 22;
        public const int CONST_ATTRIBUTE_FREEKICKS		  = 23;
        public const int CONST_ATTRIBUTE_PENALTIES		  = 24;
        public const int CONST_ATTRIBUTE_STAMINA		  = 25;
        public const int CONST_ATTRIBUTE_VOLLEYING		  = 26;
        public const int CONST_ATTRIBUTE_WORKRATE		  = 27;
        /// <summary>
        /// Keeper skills reuse slots 10–16, the same slots as outfield marking through dribbling,
        /// so the meaning of those slots depends on whether the array was built for a keeper or an
        /// outfield player.
        /// </summary>
        public const int CONST_ATTRIBUTE_KEEPER_COMMANDOFAREA		= 10;
        public const int CONST_ATTRIBUTE_KEEPER_DISTRIBUTION		= 11;
        public const int CONST_ATTRIBUTE_KEEPER_HANDLING		    = 12;
        public const int CONST_ATTRIBUTE_KEEPER_ONEONONES		    = 13;
        public const int CONST_ATTRIBUTE_KEEPER_SHOTSTOPPING		= 14;
        public const int CONST_ATTRIBUTE_KEEPER_POSITIONING		= 15;
        public const int CONST_ATTRIBUTE_KEEPER_SAVINGPENALTIES = 16;
        /// <summary>
        /// Besides naming slot 29, this value is used as a number: getAttributeVotesOrderArray
        /// scores a vote as 29 minus its value, and setAttribute treats 29 as an age threshold for
        /// pace, determination and leadership.
        /// </summary>
        public const int CONST_ATTRIBUTE_MAX_VALUE		  = 29;
        public const int CONST_PLAYER_OUTFIELD_ATTRIBUTE  = 0;
        public const int CONST_PLAYER_KEEPER_ATTRIBUTE    = 1;
        public const int CONST_ATTRIBUTE_TYPE_TECHNICAL   = 0;
        public const int CONST_ATTRIBUTE_TYPE_MENTAL      = 1;
        public const int CONST_ATTRIBUTE_TYPE_PHYSICAL    = 2;
        public const int CONST_ATTRIBUTE_TYPE_HIDDEN      = 3;
        /// <summary>
        /// Divisor for rating and potential in the determination and leadership formulas, e.g.
        /// potential 31 gives 31/40 = 0.775 of the stat cap.
        /// </summary>
        public const int ATTR_MAX_PLAYER_RATING           = 40;
        /// <summary>
        /// Position bit flags. Each group value is the OR of its three sides, e.g. PLAYER_POS_D =
        /// DL 2 | DC 4 | DR 8 = 14, so a single AND tests a whole line of the pitch.
        /// </summary>
        public const int PLAYER_POS_GK                    = 1;
        public const int PLAYER_POS_D                     = 14;
        public const int PLAYER_POS_DM                    = 112;
        public const int PLAYER_POS_M                     = 896;
        public const int PLAYER_POS_AM                    = 7168;
        public const int PLAYER_POS_F                     = 57344;
        public const int PLAYER_POS_DL                    = 2;
        public const int PLAYER_POS_DC                    = 4;
        public const int PLAYER_POS_DR                    = 8;
        public const int PLAYER_POS_DML                   = 16;
        public const int PLAYER_POS_DMC                   = 32;
        public const int PLAYER_POS_DMR                   = 64;
        public const int PLAYER_POS_ML                    = 128;
        public const int PLAYER_POS_MC                    = 256;
        public const int PLAYER_POS_MR                    = 512;
        public const int PLAYER_POS_AML                   = 1024;
        public const int PLAYER_POS_AMC                   = 2048;
        public const int PLAYER_POS_AMR                   = 4096;
        public const int PLAYER_POS_FL                    = 8192;
        public const int PLAYER_POS_FC                    = 16384;
        public const int PLAYER_POS_FR                    = 32768;
        /// <summary>
        /// Description codes double as keys of attributesByDescription.
        /// getNumberOfVotedAttributesToUse treats every code below 20 other than the keeper code as
        /// defensive.
        /// </summary>
        public const int CONST_POSITION_DESC_KEEPER            = 1;
        public const int CONST_POSITION_DESC_STOPPER           = 10;
        public const int CONST_POSITION_DESC_GENERAL_DEF       = 11;
        public const int CONST_POSITION_DESC_BALL_PLAYING_DEF  = 12;
        public const int CONST_POSITION_DESC_FULLBACK          = 13;
        public const int CONST_POSITION_DESC_WINGBACK          = 14;
        public const int CONST_POSITION_DESC_BALL_WINNING_MID  = 20;
        public const int CONST_POSITION_DESC_DEEP_PLAYMAKER    = 21;
        public const int CONST_POSITION_DESC_BOX_TO_BOX_MID    = 22;
        public const int CONST_POSITION_DESC_GENERAL_MID       = 23;
        public const int CONST_POSITION_DESC_PLAY_MAKER        = 24;
        public const int CONST_POSITION_DESC_WIDE_MID          = 25;
        public const int CONST_POSITION_DESC_WINGER            = 27;
        public const int CONST_POSITION_DESC_ADV_PLAYMAKER     = 28;
        public const int CONST_POSITION_DESC_TARGET_MAN        = 40;
        public const int CONST_POSITION_DESC_FINISHER          = 41;
        public const int CONST_POSITION_DESC_WIDE_FWD          = 42;
        public const int CONST_POSITION_DESC_DEEP_FWD          = 43;
        public const int CONST_POSITION_DESC_GENERAL_FWD       = 44;
	    /// <summary>
	    /// Slots filled for a keeper, in order. Position i here pairs with weight i in the keeper's
	    /// attributesByDescription row, so reordering this list changes which weight each skill
	    /// gets.
	    /// </summary>
	    public int[] allAttributesKeeper = new int[] { CONST_ATTRIBUTE_KEEPER_COMMANDOFAREA, CONST_ATTRIBUTE_KEEPER_HANDLING, CONST_ATTRIBUTE_KEEPER_ONEONONES,
													CONST_ATTRIBUTE_KEEPER_SHOTSTOPPING, CONST_ATTRIBUTE_KEEPER_POSITIONING, CONST_ATTRIBUTE_KEEPER_SAVINGPENALTIES,
													CONST_ATTRIBUTE_COMPOSURE, CONST_ATTRIBUTE_PACE, CONST_ATTRIBUTE_STRENGTH, CONST_ATTRIBUTE_AERIALABILITY, CONST_ATTRIBUTE_AGGRESSION,
													CONST_ATTRIBUTE_CONCENTRATION, CONST_ATTRIBUTE_LEADERSHIP, CONST_ATTRIBUTE_KEEPER_DISTRIBUTION };
	    /// <summary>
	    /// Slots filled for an outfield player; its 26 entries line up one-to-one with the 26
	    /// weights in each outfield description row. Slots not listed here keep the default 0.
	    /// </summary>
	    public int[] allAttributesOutfield = new int[] { CONST_ATTRIBUTE_MARKING, CONST_ATTRIBUTE_TACKLING, CONST_ATTRIBUTE_POSITIONING, CONST_ATTRIBUTE_MOVEMENT, CONST_ATTRIBUTE_FINISHING,
													CONST_ATTRIBUTE_DRIBBLING, CONST_ATTRIBUTE_LONGSHOTS, CONST_ATTRIBUTE_CROSSING, CONST_ATTRIBUTE_COMPOSURE, CONST_ATTRIBUTE_CONTROL, CONST_ATTRIBUTE_LONGPASSING,
													CONST_ATTRIBUTE_PASSING, CONST_ATTRIBUTE_PACE, CONST_ATTRIBUTE_STRENGTH, CONST_ATTRIBUTE_AERIALABILITY, CONST_ATTRIBUTE_STAMINA, CONST_ATTRIBUTE_WORKRATE,
													CONST_ATTRIBUTE_AGGRESSION, CONST_ATTRIBUTE_CONCENTRATION, CONST_ATTRIBUTE_FLAIR, CONST_ATTRIBUTE_LEADERSHIP, CONST_ATTRIBUTE_CREATIVITY, CONST_ATTRIBUTE_PENALTIES,
													CONST_ATTRIBUTE_FREEKICKS, CONST_ATTRIBUTE_VOLLEYING, CONST_ATTRIBUTE_CORNERS	};


	    /// <summary>
	    /// Keeper groups used by groupGKAttributes; each group's value is the plain mean of the
	    /// listed slots. Goalkeeping also includes concentration.
	    /// </summary>
	    public Dictionary<GroupedGKAttributes, int[]> gkGroupAttributes = new Dictionary<GroupedGKAttributes, int[]> () {
			{ GroupedGKAttributes.Goalkeeping, new int[] { CONST_ATTRIBUTE_KEEPER_COMMANDOFAREA, CONST_ATTRIBUTE_KEEPER_HANDLING, CONST_ATTRIBUTE_KEEPER_ONEONONES, CONST_ATTRIBUTE_KEEPER_SHOTSTOPPING, CONST_ATTRIBUTE_KEEPER_POSITIONING, CONST_ATTRIBUTE_CONCENTRATION, CONST_ATTRIBUTE_KEEPER_SAVINGPENALTIES }},
			{ GroupedGKAttributes.Passing, new int[] { CONST_ATTRIBUTE_KEEPER_DISTRIBUTION } },
			{ GroupedGKAttributes.Strength, new int[] { CONST_ATTRIBUTE_AGGRESSION, CONST_ATTRIBUTE_AERIALABILITY, CONST_ATTRIBUTE_STRENGTH } },
			{ GroupedGKAttributes.Pace, new int[] { CONST_ATTRIBUTE_PACE } }
		};
		
		/// <summary>
		/// Outfield groups used by groupOutfieldAttributes. Passing and Dribbling are later blended
		/// with strength, so their output is not a plain mean of the slots listed here.
		/// </summary>
		public Dictionary<GroupedOutfieldAttributes, int[]> outfieldGroupAttributes = new Dictionary<GroupedOutfieldAttributes, int[]> () {
			{ GroupedOutfieldAttributes.Tackling, new int[] { CONST_ATTRIBUTE_TACKLING, CONST_ATTRIBUTE_POSITIONING, CONST_ATTRIBUTE_MARKING } },
            { GroupedOutfieldAttributes.Shooting, new int[] { CONST_ATTRIBUTE_FINISHING, CONST_ATTRIBUTE_LONGSHOTS } },
			{ GroupedOutfieldAttributes.Passing, new int[] { CONST_ATTRIBUTE_PASSING, CONST_ATTRIBUTE_COMPOSURE, CONST_ATTRIBUTE_LONGPASSING } },
			{ GroupedOutfieldAttributes.Pace, new int[] { CONST_ATTRIBUTE_PACE } },
			{ GroupedOutfieldAttributes.Strength, new int[] { CONST_ATTRIBUTE_STRENGTH } },
			{ GroupedOutfieldAttributes.Dribbling, new int[] { CONST_ATTRIBUTE_DRIBBLING, CONST_ATTRIBUTE_FLAIR } }
		};
		
		/// <summary>
		/// Weight per attribute for each description, positional against allAttributesKeeper (14
		/// weights) or allAttributesOutfield (26 weights). For example, a stopper's first weight
		/// 0.9 applies to marking. setAttributesByDescription looks rows up by description, so a
		/// description with no row, such as 0 from an unmatched position, raises
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<int, double[]> attributesByDescription = new Dictionary<int, double[]> () {
																		    { CONST_POSITION_DESC_KEEPER, new double[] { 0.9d, 0.9d, 0.9d, 0.9d, 0.9d, 0.9d, 0.8d, 0.6d, 0.7d, 0.9d, 0.7d, 0.9d, 0.4d, 0.9d }},
																		    { CONST_POSITION_DESC_STOPPER, new double[] { 0.9d, 0.9d, 0.9d, 0.4d, 0.4d, 0.4d, 0.5d, 0.5d, 0.85d, 0.85d, 0.7d, 0.7d,  0.6d,  0.8d,  0.9d,  0.7d,  0.7d,  0.9d,  0.9d,  0.4d,  0.4d,  0.4d,  0.5d,  0.5d,  0.4d,  0.5d }},
																		    { CONST_POSITION_DESC_GENERAL_DEF, new double[] { 0.9d, 0.9d, 0.9d, 0.5d, 0.4d, 0.4d, 0.5d, 0.5d, 0.85d, 0.85d, 0.7d, 0.8d,  0.6d,  0.7d,  0.9d,  0.7d,  0.7d,  0.8d,  0.9d,  0.4d,  0.4d,  0.5d,  0.5d,  0.5d,  0.4d,  0.5d }},
																		    { CONST_POSITION_DESC_BALL_PLAYING_DEF, new double[] { 0.9d, 0.9d, 0.9d, 0.7d, 0.5d, 0.7d, 0.7d, 0.6d, 0.9d, 0.9d, 0.8d, 0.9d,  0.6d,  0.7d,  0.8d,  0.7d,  0.7d,  0.8d,  0.9d,  0.5d,  0.4d,  0.7d,  0.6d,  0.6d,  0.5d,  0.6d }},
																		    { CONST_POSITION_DESC_FULLBACK, new double[] { 0.9d, 0.9d, 0.9d, 0.7d, 0.5d, 0.6d, 0.6d, 0.8d, 0.85d, 0.85d, 0.7d, 0.8d,  0.7d,  0.6d,  0.5d,  0.8d,  0.9d,  0.7d,  0.9d,  0.4d,  0.4d,  0.5d,  0.6d,  0.6d,  0.5d,  0.7d }},
																		    { CONST_POSITION_DESC_WINGBACK, new double[] { 0.8d, 0.8d, 0.8d, 0.8d, 0.6d, 0.8d, 0.7d, 0.9d, 0.85d, 0.85d, 0.8d, 0.8d, 0.8d, 0.6d, 0.5d, 0.9d, 0.9d, 0.7d, 0.8d, 0.5d, 0.5d, 0.7d, 0.7d, 0.7d, 0.5d, 0.8d }},
																		    { CONST_POSITION_DESC_BALL_WINNING_MID, new double[] { 0.9d, 0.9d, 0.9d, 0.7d, 0.6d, 0.6d, 0.6d, 0.6d, 0.85d, 0.85d, 0.7d, 0.8d,  0.7d,  0.7d,  0.5d,  0.9d,  0.9d,  0.9d,  0.9d,  0.4d,  0.4d,  0.6d,  0.6d,  0.7d,  0.5d,  0.7d }},
																		    { CONST_POSITION_DESC_DEEP_PLAYMAKER, new double[] { 0.6d, 0.8d, 0.8d, 0.8d, 0.7d, 0.7d, 0.8d, 0.8d, 0.9d, 0.9d, 0.9d, 0.9d, 0.6d, 0.6d, 0.6d, 0.7d, 0.7d, 0.7d, 0.8d, 0.7d,  0.4d,  0.9d,  0.7d,  0.8d,  0.6d,  0.8d }},
																		    { CONST_POSITION_DESC_BOX_TO_BOX_MID, new double[] { 0.7d, 0.8d, 0.8d, 0.9d, 0.8d, 0.8d, 0.9d, 0.8d, 0.85d, 0.85d, 0.8d, 0.9d,  0.7d,  0.7d,  0.7d,  0.9d,  0.9d,  0.8d,  0.7d,  0.7d,  0.4d,  0.8d,  0.7d,  0.8d,  0.7d,  0.7d }},
																		    { CONST_POSITION_DESC_GENERAL_MID, new double[] { 0.7d, 0.8d, 0.8d, 0.8d, 0.8d, 0.7d, 0.8d, 0.7d, 0.85d, 0.85d, 0.8d, 0.9d,  0.7d,  0.6d,  0.7d,  0.9d,  0.9d,  0.7d,  0.7d,  0.7d,  0.4d,  0.7d,  0.7d,  0.8d,  0.7d,  0.7d }},
																		    { CONST_POSITION_DESC_PLAY_MAKER, new double[] { 0.7d, 0.7d, 0.9d, 0.9d, 0.8d, 0.8d, 0.9d, 0.8d, 0.9d, 0.9d, 0.9d, 0.9d,  0.6d,  0.6d,  0.6d,  0.8d,  0.8d,  0.6d,  0.7d,  0.7d,  0.4d,  0.9d,  0.7d,  0.8d,  0.7d,  0.8d }},
																		    { CONST_POSITION_DESC_WIDE_MID, new double[] { 0.7d, 0.8d, 0.7d, 0.8d, 0.7d, 0.8d, 0.8d, 0.9d, 0.85d, 0.85d, 0.8d, 0.8d,  0.7d,  0.6d,  0.5d,  0.9d,  0.9d,  0.7d,  0.6d,  0.7d,  0.4d,  0.8d,  0.7d,  0.8d,  0.7d,  0.8d }},
																		    { CONST_POSITION_DESC_WINGER, new double[] { 0.5d, 0.5d, 0.5d, 0.9d, 0.8d, 0.9d, 0.8d, 0.9d, 0.85d, 0.85d, 0.8d, 0.8d, 0.8d, 0.6d, 0.5d, 0.8d, 0.8d, 0.5d, 0.5d, 0.9d, 0.4d, 0.9d, 0.7d, 0.8d, 0.7d, 0.9d }},
																		    { CONST_POSITION_DESC_ADV_PLAYMAKER, new double[] { 0.5d, 0.5d, 0.8d, 0.9d, 0.8d,  0.9d,  0.9d,  0.8d,  0.9d, 0.9d, 0.9d, 0.9d,  0.6d,  0.6d,  0.6d,  0.7d,  0.7d,  0.5d,  0.6d,  0.9d,  0.4d,  0.9d,  0.7d,  0.9d,  0.7d,  0.8d }},
																		    { CONST_POSITION_DESC_TARGET_MAN, new double[] { 0.3d, 0.3d, 0.3d, 0.8d, 0.9d, 0.7d, 0.8d, 0.6d, 0.85d, 0.85d, 0.5d, 0.7d,  0.6d,  0.8d,  0.9d,  0.8d,  0.9d,  0.8d,  0.7d,  0.7d,  0.4d,  0.6d,  0.8d,  0.7d,  0.7d,  0.5d }},
																		    { CONST_POSITION_DESC_FINISHER, new double[] { 0.2d, 0.2d, 0.2d, 0.9d, 0.9d, 0.7d, 0.8d, 0.6d, 0.9d, 0.9d, 0.5d, 0.7d,  0.7d,  0.6d,  0.8d,  0.7d,  0.7d,  0.7d,  0.7d,  0.7d,  0.4d,  0.6d,  0.9d,  0.7d,  0.8d,  0.5d }},
																		    { CONST_POSITION_DESC_WIDE_FWD, new double[] { 0.2d, 0.2d, 0.2d, 0.9d, 0.9d, 0.9d, 0.8d, 0.8d, 0.85d, 0.85d, 0.6d, 0.8d,  0.8d,  0.6d,  0.6d,  0.8d,  0.8d,  0.5d,  0.5d,  0.9d,  0.4d,  0.8d,  0.9d,  0.9d,  0.7d,  0.8d }},
																		    { CONST_POSITION_DESC_DEEP_FWD, new double[] { 0.2d, 0.2d, 0.2d, 0.9d, 0.9d, 0.9d, 0.9d, 0.8d, 0.85d, 0.85d, 0.7d, 0.9d,  0.6d,  0.7d,  0.7d,  0.7d,  0.8d,  0.7d,  0.7d,  0.9d,  0.4d,  0.9d,  0.8d,  0.8d,  0.8d,  0.7d }},
																		    { CONST_POSITION_DESC_GENERAL_FWD, new double[] { 0.2d, 0.2d, 0.2d, 0.9d, 0.9d, 0.8d, 0.8d, 0.8d, 0.85d, 0.85d, 0.7d,  0.8d,  0.7d,  0.7d,  0.8d,  0.7d,  0.9d,  0.7d,  0.6d,  0.7d,  0.4d,  0.7d,  0.8d,  0.8d,  0.7d,  0.7d }}
		};
		
		public PlayerAttributes () {
		}

		/// <summary>
		/// Shared instance created on the first Instance() call and returned on every later call;
		/// the public constructor still allows separate instances.
		/// </summary>
		private static PlayerAttributes instance;
	    public static PlayerAttributes Instance () {
            if( instance == null ) {
                instance = new PlayerAttributes();
            }
            return instance;
        }

        /// <summary>
        /// Passes a fresh PlayerData as the override source, so every field falls back to
        /// playerData wherever that fresh object holds zero or null.
        /// </summary>
        public int[] getGroupedPlayerAttributes( PlayerData playerData ) {
            PlayerData newPlayerData = new PlayerData();
            return getGroupedPlayerAttributes( playerData, newPlayerData );
        }

		/// <summary>
		/// Keeper grouping is chosen only when the effective position equals PLAYER_POS_GK exactly.
		/// A keeper flag combined with any other position bit is grouped as outfield, which matches
		/// the keeper test in setAttributesByDescription.
		/// </summary>
		public int[] getGroupedPlayerAttributes (PlayerData playerData, PlayerData newPlayerData) {
			double[] attributes = getPlayerAttributes( playerData, newPlayerData );
			return getGroupedPlayerAttributes( attributes, ( newPlayerData.positionID != 0 ? newPlayerData.positionID : playerData.positionID ) == PLAYER_POS_GK );
		}
		
		/// <summary>
		/// Returns one int per group, indexed by the group enum's integer value. The caller must
		/// pass the same keeper flag the attributes were built with, because slots 10–16 mean
		/// different skills for keepers.
		/// </summary>
		public int[] getGroupedPlayerAttributes (double[] attributes, bool isKeeper) {
			int[] groupedAttributes;
			if( isKeeper ) {
				groupedAttributes = groupGKAttributes( attributes );
			} else {
				groupedAttributes = groupOutfieldAttributes( attributes );
			}
			return groupedAttributes;
		}
		
        /// <summary>
        /// Same fallback pattern as the grouped overload: an empty override object makes playerData
        /// the sole source.
        /// </summary>
        public double[] getPlayerAttributes( PlayerData playerData ) {
            PlayerData newPlayerData = new PlayerData();
            return getPlayerAttributes( playerData, newPlayerData );
        }

	    /// <summary>
	    /// Builds the calculation input field by field. Each field takes the override's value when
	    /// it is non-zero (or, for the vote string, non-null) and otherwise uses playerData's
	    /// value. Position and preferred position both take the same merged positionID.
	    /// </summary>
	    public double[] getPlayerAttributes( PlayerData playerData, PlayerData newPlayerData ) {
	        AttrPlayerStruct attrPlayerStruct = new AttrPlayerStruct();
	        AttrOpts attOpts = new AttrOpts();
	        attrPlayerStruct.pos = newPlayerData.positionID != 0 ? newPlayerData.positionID : playerData.positionID;
	        attrPlayerStruct.prefpos = newPlayerData.positionID != 0 ? newPlayerData.positionID : playerData.positionID;
			attrPlayerStruct.desc = newPlayerData.positionDescription != 0 ? newPlayerData.positionDescription : playerData.positionDescription;
			attrPlayerStruct.rating = newPlayerData.levelRating != 0 ? newPlayerData.levelRating : playerData.levelRating;
			// The struct's rating comes from levelRating, and its potential comes from the
			// PlayerData field called rating.
			attrPlayerStruct.potential = newPlayerData.rating != 0 ? newPlayerData.rating : playerData.rating;
			attrPlayerStruct.age = newPlayerData.attrAge != 0 ? newPlayerData.attrAge : playerData.attrAge;
			attrPlayerStruct.numvotes = newPlayerData.attrNumVotes != 0 ? newPlayerData.attrNumVotes : playerData.attrNumVotes;
			// Votes are considered only when a non-zero vote count was found. The next check also
			// switches them off when the vote string is null or empty, so the string is never
			// split when it holds nothing.
			attrPlayerStruct.usevotes = attrPlayerStruct.numvotes != 0;
			attrPlayerStruct.attrsstr = newPlayerData.attrStr != null ? newPlayerData.attrStr : playerData.attrStr;
			
			if( attrPlayerStruct.attrsstr == null || attrPlayerStruct.attrsstr == string.Empty ) {
				attrPlayerStruct.numvotes = 0;
                attrPlayerStruct.usevotes = false;
			}

			attOpts.date = 1;
			attOpts.randonage = false;
			attOpts.randphysical = false;
			attOpts.playertrainingon = false;
			attOpts.matchdayrating = true;
			// Leaving values unrounded keeps fractions such as 14.5 in the returned array, so
			// grouping averages them before attributeOutOf100 rounds once.
			attOpts.donotround = true;
	        return setAttributesForPlayer( attrPlayerStruct, attOpts );
	    }

	    /// <summary>
	    /// Scales a 1–19.8 attribute to roughly 5–99, for example 14.2 becomes 71. Math.Round uses
	    /// banker's rounding by default, so 14.5 becomes 72.5 and rounds to 72.
	    /// </summary>
	    public int attributeOutOf100 (double value) {
			return( (int) Math.Round( value * 5 ) );
		}
		
		/// <summary>
		/// Sums the listed slots for each keeper group and divides by the slot count. For example,
		/// Strength with aggression 12, aerial 14 and strength 16 gives 14, which scales to 70. The
		/// dictionary's iteration order does not matter because each result is stored at its enum
		/// index.
		/// </summary>
		private int[] groupGKAttributes (double[] attributes) {
			double total;
			int[] groupedAttributes = new int[ gkGroupAttributes.Count ];
			
			foreach( KeyValuePair<GroupedGKAttributes, int[]> groupedAttr in gkGroupAttributes ) {
				GroupedGKAttributes attrName = groupedAttr.Key;
				total = 0;
				for( int i = 0; i < groupedAttr.Value.Length; i++ ) {
					int attrId = groupedAttr.Value[i];
					total += attributes[ attrId ];
				}
				total /= groupedAttr.Value.Length;
				groupedAttributes[ (int) attrName ] = attributeOutOf100( total );
			}
			return groupedAttributes;
		}
		
		/// <summary>
		/// Works like groupGKAttributes, except that Passing and Dribbling are blended 2:1 with
		/// strength. For example, a Dribbling mean of 15 with strength 12 gives (15 + 6) / 1.5 =
		/// 14, which scales to 70.
		/// </summary>
		private int[] groupOutfieldAttributes (double[] attributes) {
			double total;
			int[] groupedAttributes = new int[ outfieldGroupAttributes.Count ];
			
			foreach( KeyValuePair<GroupedOutfieldAttributes, int[]> groupedAttr in outfieldGroupAttributes ) {
				GroupedOutfieldAttributes attrName = groupedAttr.Key;
				total = 0;
				for(int i = 0; i < groupedAttr.Value.Length; i++ ) {
					int attrId = groupedAttr.Value[i];
					total += attributes[ attrId ];
				}
				total /= groupedAttr.Value.Length;
				if( attrName == GroupedOutfieldAttributes.Dribbling || attrName == GroupedOutfieldAttributes.Passing ) {
					// Slot 5 is CONST_ATTRIBUTE_STRENGTH, read directly by index.
					total += attributes[ 5 ] * 0.5f; //Add 50% Strength
					total /= 1.5f;
				}
				groupedAttributes[ (int) attrName ] = attributeOutOf100( total );
			}
			return groupedAttributes;
		}
		
		/// <summary>
		/// Parses a comma-separated list with one vote value per attribute slot. int.Parse throws
		/// on any empty or non-numeric piece. A positive value v scores 29 - v, so smaller positive
		/// values rank higher; zero or negative values score 0. For example, "3,0,1" gives [0,26],
		/// [1,0] and [2,28], which sort to slots 2, 0, 1.
		/// </summary>
		private List<int[]> getAttributeVotesOrderArray (String attrsstr) {
			List<int[]> attrOrder = new List<int[]>();
			String[] valueStr = attrsstr.Split( new char[] { ',' } );
			int[] valueArr = Array.ConvertAll(valueStr, int.Parse);
			
			for( int i = 0; i < valueArr.Length; i++ ) {
				if( valueArr[i] > 0 ) {
					attrOrder.Add( new int[] { i, CONST_ATTRIBUTE_MAX_VALUE - valueArr[i] } );
				} else {
					attrOrder.Add( new int[] { i, 0 } );
				}
			}
			// Sorts by score in descending order. List.Sort is not stable, so entries with equal
			// scores may come out in any order.
			attrOrder.Sort( (a, b) => b[1] - a[1] );
			
			return attrOrder;
		}
		
        /// <summary>
        /// Prepares the input and runs the fill. The ranked vote list is built only when votes are
        /// enabled. A missing description is derived from the preferred position, falling back to
        /// the position. The result array always has 30 slots, so slots no list touches remain 0.
        /// </summary>
        private double[] setAttributesForPlayer( AttrPlayerStruct playerdata, AttrOpts opts ) {
			if( playerdata.usevotes && playerdata.attrsstr != null && playerdata.numvotes != 0 ) {
				playerdata.orderAttrVotes = getAttributeVotesOrderArray( playerdata.attrsstr );
			}
			if( playerdata.desc == 0 ) {
				if( playerdata.prefpos != 0 ) {
					playerdata.desc = getPlayerDescriptionFromPosition( playerdata.prefpos );
				} else {
					playerdata.desc = getPlayerDescriptionFromPosition( playerdata.pos );
				}
			}
			playerdata.allattributes = new double[ 30 ];
			setAttributesByDescription( playerdata, opts );
			return playerdata.allattributes;
		}
	
		/// <summary>
		/// Maps a position bitmask to a description by testing lines in a fixed priority: keeper,
		/// defence, defensive midfield, attacking midfield, midfield, then forward. The first line
		/// with any bit set decides, so AM wins over M. Returns 0 when no known bit is set.
		/// </summary>
		public int getPlayerDescriptionFromPosition( int position ) {
	        int desc = 0;

	        if ( ( position & PLAYER_POS_GK ) > 0 )
	        {
	            desc = CONST_POSITION_DESC_KEEPER;
	        }
	        else if ( ( position & PLAYER_POS_D ) > 0 )
	        {
	            // A central defender who can also play a full-back or wing-back side is treated as
	            // a general defender. DC alone is a stopper. Without DC, wing-back sides are
	            // checked before full-back sides, so DL plus DML gives wingback.
	            if ( ( position & PLAYER_POS_DC ) > 0 && ( ( position & PLAYER_POS_DL ) > 0 || ( position & PLAYER_POS_DR ) > 0 ) )
	            { desc = CONST_POSITION_DESC_GENERAL_DEF; }
	            else if ( ( position & PLAYER_POS_DC ) > 0 && ( ( position & PLAYER_POS_DML ) > 0 || ( position & PLAYER_POS_DMR ) > 0 ) )
	            { desc = CONST_POSITION_DESC_GENERAL_DEF; }
	            else if ( ( position & PLAYER_POS_DC ) > 0 )
	            { desc = CONST_POSITION_DESC_STOPPER; }
	            else if ( ( position & PLAYER_POS_DML ) > 0 || ( position & PLAYER_POS_DMR ) > 0 )
	            { desc = CONST_POSITION_DESC_WINGBACK; }
	            else if ( ( position & PLAYER_POS_DL ) > 0 || ( position & PLAYER_POS_DR ) > 0 )
	            { desc = CONST_POSITION_DESC_FULLBACK; }
	            else
	            { desc = CONST_POSITION_DESC_GENERAL_DEF; }
	        }
	        else if ( ( position & PLAYER_POS_DM ) > 0 )
	        {
                // The central DM slot takes priority, so DMC plus DML is still ball-winning.
                if ( ( position & PLAYER_POS_DMC ) > 0 )
                { desc = CONST_POSITION_DESC_BALL_WINNING_MID; }
                else if ( ( position & PLAYER_POS_DML ) > 0 || ( position & PLAYER_POS_DMR ) > 0 )
                { desc = CONST_POSITION_DESC_WINGBACK; }
                else
                { desc = CONST_POSITION_DESC_BALL_WINNING_MID; }
	        }
	        else if ( ( position & PLAYER_POS_AM ) > 0 )
	        {
                // AMC combined with any forward bit gives deep forward. AML or AMR without AMC
                // gives winger.
                if ( ( position & PLAYER_POS_AMC ) > 0 && ( position & PLAYER_POS_F ) > 0 )
                { desc = CONST_POSITION_DESC_DEEP_FWD; }
                else if ( ( position & PLAYER_POS_AMC ) > 0 )
                { desc = CONST_POSITION_DESC_ADV_PLAYMAKER; }
                else if ( ( position & PLAYER_POS_AML ) > 0 || ( position & PLAYER_POS_AMR ) > 0 )
                { desc = CONST_POSITION_DESC_WINGER; }
                else
                { desc = CONST_POSITION_DESC_ADV_PLAYMAKER; }
	        }
	        else if ( ( position & PLAYER_POS_M ) > 0 )
	        {
                if ( ( position & PLAYER_POS_MC ) > 0 )
                { desc = CONST_POSITION_DESC_GENERAL_MID; }
                else if ( ( position & PLAYER_POS_ML ) > 0 || ( position & PLAYER_POS_MR ) > 0 )
                { desc = CONST_POSITION_DESC_WIDE_MID; }
                else
                { desc = CONST_POSITION_DESC_GENERAL_MID; }
	        }
	        else if ( ( position & PLAYER_POS_F ) > 0 )
	        {
                // Only all three forward slots together count as general forward. Any wide forward
                // slot otherwise gives wide forward, even alongside FC.
                if ( ( position & PLAYER_POS_FL ) > 0 && ( position & PLAYER_POS_FC ) > 0 && ( position & PLAYER_POS_FR ) > 0 )
                { desc = CONST_POSITION_DESC_GENERAL_FWD; }
                else if ( ( position & PLAYER_POS_FL ) > 0 || ( position & PLAYER_POS_FR ) > 0 )
                { desc = CONST_POSITION_DESC_WIDE_FWD; }
                else if ( ( position & PLAYER_POS_FC ) > 0 )
                { desc = CONST_POSITION_DESC_TARGET_MAN; }
                else
                { desc = CONST_POSITION_DESC_GENERAL_FWD; }
	        }

	        return desc;
	    }
	
		/// <summary>
		/// Converts the stored ratings to a 1-based scale by subtracting 59 and clamping at 1, so a
		/// raw rating of 80 becomes 21 and anything up to 60 becomes 1. It then picks the keeper or
		/// outfield list and fills each slot from its weight and the vote ranks.
		/// </summary>
		private void setAttributesByDescription( AttrPlayerStruct playerdata, AttrOpts opts ) {
			bool isKeeper = false;
			AttrPlayerStruct newPlayerdata = new AttrPlayerStruct();
			int initRating = playerdata.rating - 59;
	        int initPotential = playerdata.potential - 59;
	        if( initRating < 1 ) { initRating = 1; }
	        if( initPotential < 1 ) { initPotential = 1; }
	
	        // Only an exact keeper flag is treated as a keeper. A non-keeper whose description
	        // says keeper is re-described from its position with the GK bit cleared, because the
	        // keeper weight row has only 14 entries and the outfield list needs 26.
	        if( playerdata.pos == PLAYER_POS_GK ) {
				isKeeper = true;
			} else {
				isKeeper = false;
				if( playerdata.desc == CONST_POSITION_DESC_KEEPER ) {
					playerdata.desc = getPlayerDescriptionFromPosition( playerdata.pos & ~PLAYER_POS_GK );
				}
			}
	
	        newPlayerdata.rating = initRating;
	        newPlayerdata.potential = initPotential;
	        newPlayerdata.age = playerdata.age;
			newPlayerdata.pos = playerdata.pos;
			newPlayerdata.usevotes = playerdata.usevotes;
			newPlayerdata.orderAttrVotes = playerdata.orderAttrVotes;
			int[] attrToChange;
			if( isKeeper ) {
				attrToChange = allAttributesKeeper;
			} else {
				attrToChange = allAttributesOutfield;
			}	
		
			// Sets how many voted attributes are boosted and how many of those count as top votes.
			// For example, 6 voted attributes give round(6/3) = 2 top votes, and 4 give 1.
			int numberOfVotedAttributesToUse = getNumberOfVotedAttributesToUse( initPotential, playerdata.desc );
	        int numberOfTopAttributes = (int) Math.Round( (double) numberOfVotedAttributesToUse / 3 );
	        // Maps each slot to its 1-based vote rank, with 0 meaning not voted. Entries whose
	        // score is 0 or below are skipped, so their slots stay 0.
	        int[] attrVoteOrder = new int[30];
			int attrChangingAttr = 0;
			if( playerdata.usevotes && playerdata.orderAttrVotes.Count > 0 ) {
				for( int i = 0; i < playerdata.orderAttrVotes.Count; i++ ) {
					if( playerdata.orderAttrVotes[i][1] > 0 ) {
						attrChangingAttr = playerdata.orderAttrVotes[i][0];
						attrVoteOrder[attrChangingAttr] = i + 1;
					}
				}
			}
			// Weight i of the description row goes to attrToChange[i], which relies on the row
			// lengths matching the list lengths.
			for( int i = 0; i < attrToChange.Length; i++ ) {
				attrChangingAttr = attrToChange[i];
				setAttribute( playerdata.allattributes, attrChangingAttr, attributesByDescription[ playerdata.desc ][ i ],
								newPlayerdata, numberOfVotedAttributesToUse, numberOfTopAttributes, attrVoteOrder, opts.donotround );
			}
		}
	
		/// <summary>
		/// The argument is the reduced potential, and adding 59 restores the raw scale before the
		/// thresholds are tested. Defensive descriptions keep ceil(66%) of the count and keepers
		/// keep half rounded up. For example, a raw potential of 86 gives 6 for a midfielder,
		/// ceil(3.96) = 4 for a defender and 3 for a keeper.
		/// </summary>
		private int getNumberOfVotedAttributesToUse (int playerrating, int desc) {
			 int numberOfVotedAttributesToUse = 0;
			
			playerrating += 59;
			if( playerrating < 70 ) {
				numberOfVotedAttributesToUse = 1;
			} else if( playerrating < 75 ) {
				numberOfVotedAttributesToUse = 2;
			} else if( playerrating < 77 ) {
				numberOfVotedAttributesToUse = 3;
			} else if( playerrating < 79 ) {
				numberOfVotedAttributesToUse = 4;
			} else if( playerrating < 85 ) {
				numberOfVotedAttributesToUse = 5;
			} else if( playerrating < 88 ) {
				numberOfVotedAttributesToUse = 6;
			} else if( playerrating < 90 ) {
				numberOfVotedAttributesToUse = 7;
			} else if( playerrating == 90 ) {
				numberOfVotedAttributesToUse = 8;
			} else if( playerrating == 91 ) {
				numberOfVotedAttributesToUse = 8;
			} else if( playerrating == 92 ) {
				numberOfVotedAttributesToUse = 9;
			} else if( playerrating == 93 ) {
				numberOfVotedAttributesToUse = 9;
			} else if( playerrating == 94 ) {
				numberOfVotedAttributesToUse = 10;
			} else if( playerrating == 95 ) {
				numberOfVotedAttributesToUse = 11;
			} else if( playerrating == 96 ) {
				numberOfVotedAttributesToUse = 12;
			} else if( playerrating == 97 ) {
				numberOfVotedAttributesToUse = 13;
			} else {
				numberOfVotedAttributesToUse = 14;
			}
			
			if( desc == CONST_POSITION_DESC_KEEPER ) {
				numberOfVotedAttributesToUse = (int) Math.Ceiling( (double) numberOfVotedAttributesToUse / 2 );
			} else if( desc < 20 ) {
				numberOfVotedAttributesToUse = (int) Math.Ceiling( (double) numberOfVotedAttributesToUse * 0.66d );
			}
			return numberOfVotedAttributesToUse;
		}
	
	    /// <summary>
	    /// Computes a single slot in place. The formula depends on the slot and on keeper status,
	    /// votes can raise the weight, and the result is always clamped to the range 1 to 19.8. The
	    /// rating and potential arrive already reduced by 59.
	    /// </summary>
	    private void setAttribute( double[] attributes, int attrid, double attrrank, AttrPlayerStruct playerdata, int numberOfVotedAttributesToUse, 
									int numberOfTopAttributes, int[] attrVoteOrder, bool doNotRound ) {
            // Rounding is skipped whenever the captured doNotRound flag is true, which
            // getPlayerAttributes always sets.
            Func<double, bool, double> roundAttr = delegate( double value, bool noNotRound ) {
				if( doNotRound ) {
					return value;
				} else {
					return Math.Round( value );
				}
			};
			int rating = playerdata.rating;
	        int age = playerdata.age;
	        bool isKeeper = playerdata.pos == PLAYER_POS_GK ? true : false;
	        int potential = playerdata.potential;
			
	        int maxPassingStat = 0;
	        int maxTackleStat = 0;
			double attrrankBackup = attrrank;
			double tmpRank = 0;
	
			// The cap for physical and mental stats depends on reduced potential. It is 20 at 40
			// or more (raw 99 and above), then 19, 18 or 17, using the numeric values of the
			// CONTROL, CROSSING and LONGSHOTS constants. Both caps always hold the same value.
			if( potential >= 40 ) {
				maxPassingStat = 20;
				maxTackleStat = 20;
			} else if( potential >= 35 ) {
				maxPassingStat = CONST_ATTRIBUTE_CONTROL;
				maxTackleStat = CONST_ATTRIBUTE_CONTROL;
			} else if( potential >= 33 ) {
				maxPassingStat = CONST_ATTRIBUTE_CROSSING;
				maxTackleStat = CONST_ATTRIBUTE_CROSSING;
			} else {
				maxPassingStat = CONST_ATTRIBUTE_LONGSHOTS;
				maxTackleStat = CONST_ATTRIBUTE_LONGSHOTS;
			}
	
			int voteOrder = 0;
			// Keeps the raw vote rank even when it falls outside the boosted count, because pace
			// and strength use any vote at all.
			int usevoteOrder = 0;
			if( playerdata.usevotes ) {
				voteOrder = attrVoteOrder[ attrid ];
				usevoteOrder = voteOrder;
			}
			
			// Votes ranked beyond the allowed count are ignored for boosting, so they fall back to
			// the plain formula.
			if( voteOrder > numberOfVotedAttributesToUse ) {
				voteOrder = 0;
			}
			
			// A boosted vote raises the weight to 0.9 for top votes or 0.8 for the rest, but never
			// lowers a higher table weight. In effect the weight becomes the larger of the two.
			if( voteOrder != 0 && voteOrder <= numberOfVotedAttributesToUse ) {
				if( voteOrder <= numberOfTopAttributes ) {
					attrrank = 0.90d;
				} else {
					attrrank = 0.80d;
				}
				if( attrrank < attrrankBackup ) {
					attrrank = attrrankBackup;
				}
				if( voteOrder <= numberOfTopAttributes ) {
					tmpRank = 0.9d;
				} else {
					tmpRank = 0.8d;
				}
				attrrank = tmpRank > attrrank ? tmpRank : attrrank;
			}
	
			if( isKeeper ) {
				switch (attrid) {
					default:
						if( voteOrder != 0) {
							if( voteOrder <= numberOfTopAttributes ) {
								// Skill value is weight × (rating − 16), plus 1 for a top vote.
								// For example, weight 0.9 and reduced rating 36 give 18 + 1 = 19.
								// A reduced rating of 16 or less yields 0 or below, which the
								// final clamp turns into 1.
								attributes[attrid] = roundAttr( ( ( attrrank * ( rating - 16 ) ) ), doNotRound ) + 1;
							} else {
								attributes[attrid] = roundAttr( ( ( attrrank * ( rating - 16 ) ) ), doNotRound ) + 0.5d;
							}
						} else {
							attributes[attrid] = roundAttr( ( ( attrrank * ( rating - 16 ) ) ), doNotRound );
						}
						break;
					case CONST_ATTRIBUTE_PACE:
						// Any vote replaces the weighted value with the cap minus 0.8 per rank
						// below first; outfield players lose 0.4 per rank instead.
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						if( usevoteOrder > 0 ) {
							attributes[attrid] = ( maxPassingStat - ( (usevoteOrder - 1 ) * 0.8d ) );
						}
						// The deduction grows with the gap between potential and rating. With no
						// gap the value is 36 and nothing is taken off; a gap of 10 gives 26, so
						// 16 − (21/31) × 16 ≈ 5.16 is taken off.
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating((36d - (potential - rating)), 16 );
						// Age penalties take 0.3 per year under 18 and 0.3 per year over 29. For
						// example, age 32 loses 0.9.
						attributes[attrid] -= skewAttributeOnAge( age, CONST_ATTRIBUTE_CROSSING, 0.3d );
						attributes[attrid] -= skewAttributeOnAge( CONST_ATTRIBUTE_MAX_VALUE, age, 0.3d );
						break;
					case CONST_ATTRIBUTE_STRENGTH:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						if( usevoteOrder > 0 ) {
							attributes[attrid] = ( maxPassingStat - ( ( usevoteOrder - 1 ) * 0.8d ) );
						}
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( ( 36d - ( potential - rating ) ), 16 );
						// Keeper strength is penalised for each year under 22 and each year over
						// 34.
						attributes[attrid] -= skewAttributeOnAge( age, 22, 0.3d );
						attributes[attrid] -= skewAttributeOnAge( 34, age, 0.3d );
						break;
					case CONST_ATTRIBUTE_AERIALABILITY:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 8 );
						break;
					case CONST_ATTRIBUTE_AGGRESSION:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 4 );
						break;
					case CONST_ATTRIBUTE_CONCENTRATION:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 7 );
						break;
					case CONST_ATTRIBUTE_DETERMINATION:
						if( voteOrder != 0 ) {
							attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						} else {
							// Without a vote, determination scales with potential, e.g. reduced
							// potential 31 with cap 17 gives 0.775 × 17 ≈ 13.2, before the rating
							// and age deductions.
							attributes[attrid] = roundAttr( ( ( potential / (double) ATTR_MAX_PLAYER_RATING ) * maxTackleStat ), doNotRound );
						}
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 6 );
						attributes[attrid] -= skewAttributeOnAge( CONST_ATTRIBUTE_MAX_VALUE, age, 0.5d );
						break;
					case CONST_ATTRIBUTE_FLAIR:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_LEADERSHIP:
						if( voteOrder != 0 ) {
							attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						} else {
							int addYears = 0;
							if( age > CONST_ATTRIBUTE_MAX_VALUE ) {
								addYears = age - CONST_ATTRIBUTE_MAX_VALUE;
							}
							// Without a vote, leadership mixes rating and potential and adds 0.75
							// per year over 29. For example, rating 21, potential 31 and age 31
							// give 5.775 + 5.425 + 1.5 = 12.7.
							attributes[attrid] = roundAttr( ( ( ( rating / (double) ATTR_MAX_PLAYER_RATING ) * 20 * 0.55d ) + 
															( ( potential / (double) ATTR_MAX_PLAYER_RATING ) * 20 * 0.35d ) + ( addYears * 0.75d ) ), doNotRound );
						}
						break;
					case CONST_ATTRIBUTE_LONGTHROWS:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 6 );
						break;
					case CONST_ATTRIBUTE_KEEPER_DISTRIBUTION:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_FITNESS:
						// Fitness is a fixed 10 regardless of rating, weight or votes.
						attributes[attrid] = 10; //Keepers get a constant
						break;
				}
			} else {
				switch (attrid) {
					default:
						if( voteOrder != 0) {
							if( voteOrder <= numberOfTopAttributes ) {
								// Same skill formula as keepers: weight × (rating − 16), plus 1
								// for a top vote or 0.5 for another boosted vote.
								attributes[attrid] = roundAttr( ( (attrrank * ( rating - 16 ) ) ), doNotRound ) + 1;
							} else {
								attributes[attrid] = roundAttr( ( (attrrank * ( rating - 16 ) ) ), doNotRound ) + 0.5d;
							}
						} else {
							attributes[attrid] = roundAttr( ( (attrrank * ( rating - 16 ) ) ), doNotRound );
						}
						break;
					case CONST_ATTRIBUTE_STRENGTH:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						if( usevoteOrder > 0 ) {
							attributes[attrid] = ( maxPassingStat - ( ( usevoteOrder - 1 ) * 0.4d ) );
						}
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( ( 36d - ( potential - rating ) ), 16 );
						attributes[attrid] -= skewAttributeOnAge( age, 22, 0.3d );
						// Outfield strength declines only after age 40, compared with 34 for
						// keepers.
						attributes[attrid] -= skewAttributeOnAge( 40, age, 0.3d );
						break;
					case CONST_ATTRIBUTE_PACE:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						if( usevoteOrder > 0 ) {
							attributes[attrid] = ( maxPassingStat - ( ( usevoteOrder - 1 ) * 0.4d ) );
						}
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( ( 36d - ( potential - rating ) ), 16 );
						attributes[attrid] -= skewAttributeOnAge( age, CONST_ATTRIBUTE_CROSSING, 0.3d );
						attributes[attrid] -= skewAttributeOnAge( CONST_ATTRIBUTE_MAX_VALUE, age, 0.3d );
						break;
					case CONST_ATTRIBUTE_AERIALABILITY:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 8 );
						break;
					case CONST_ATTRIBUTE_STAMINA:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 4 );
						attributes[attrid] -= skewAttributeOnAge( age, CONST_ATTRIBUTE_CROSSING, 0.3d );
						// The upper age bound is the numeric value of PLAYER_POS_DMC, 32, so
						// stamina drops 0.3 per year over 32 and per year under 18.
						attributes[attrid] -= skewAttributeOnAge( PLAYER_POS_DMC, age, 0.3d );
						break;
					case CONST_ATTRIBUTE_WORKRATE:
						attributes[attrid] = roundAttr( ( attrrank * maxPassingStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 4 );
						// Work rate drops 0.3 per year over 30, with no penalty for youth.
						attributes[attrid] -= skewAttributeOnAge( 30, age, 0.3d );
						break;
					case CONST_ATTRIBUTE_AGGRESSION:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						// Outfield aggression gets no rating deduction, only 0.5 per year over 34.
						attributes[attrid] -= skewAttributeOnAge( 34, age, 0.5d );
						break;
					case CONST_ATTRIBUTE_CONCENTRATION:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 4 );
						break;
					case CONST_ATTRIBUTE_DETERMINATION:
						if( voteOrder != 0 ) {
							attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						} else {
							attributes[attrid] = roundAttr( ( ( potential / (double) ATTR_MAX_PLAYER_RATING ) * maxTackleStat ), doNotRound );
						}
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 6 );
						attributes[attrid] -= skewAttributeOnAge( CONST_ATTRIBUTE_MAX_VALUE, age, 0.5d );
						break;
					case CONST_ATTRIBUTE_FLAIR:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_LEADERSHIP:
						if( voteOrder != 0 ) {
							attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						} else {
							int addYears = 0;
							if( age > CONST_ATTRIBUTE_MAX_VALUE ) {
								addYears = age - CONST_ATTRIBUTE_MAX_VALUE;
							}
							attributes[attrid] = roundAttr( ( ( ( rating / (double) ATTR_MAX_PLAYER_RATING ) * 20 * 0.55d ) + 
															( ( potential / (double) ATTR_MAX_PLAYER_RATING ) * 20 * 0.35d ) + ( addYears * 0.75d ) ), doNotRound );
						}
						break;
					case CONST_ATTRIBUTE_LONGTHROWS:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 6 );
						break;
					case CONST_ATTRIBUTE_CREATIVITY:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_PENALTIES:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_FREEKICKS:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_VOLLEYING:
						attributes[attrid] = roundAttr( ( attrrank * maxTackleStat ), doNotRound );
						attributes[attrid] = attributes[attrid] - skewAttributeOnRating( rating, 10 );
						break;
					case CONST_ATTRIBUTE_FITNESS:
						attributes[attrid] = 10;
						break;
				}
			}
	
	        // The final clamp keeps every computed slot between 1 and 19.8, which
	        // attributeOutOf100 turns into 5 to 99.
	        if( attributes[attrid] > 19.8 ) {
	            attributes[attrid] = 19.8d;
			} else if( attributes[attrid] < 1 ) {
	            attributes[attrid] = 1d;
			}
	    }

        /// <summary>
        /// Uses the fixed reduced-rating range 5 to 36, matching the scale produced by subtracting
        /// 59 in setAttributesByDescription.
        /// </summary>
        private double skewAttributeOnRating( double rating, int maxdeduction ) {
			double start;
			double end;
			
	        double normStart = 5;
	        double normEnd = 36;

	        start = normStart;
	        end = normEnd;

	        return skewAttributeOnRating( rating, maxdeduction, start, end );
	    }

	    /// <summary>
	    /// Linear deduction: the full maxdeduction at or below start, nothing above end, and a
	    /// straight line in between. For example, a rating of 20 with max 10 gives 10 − (15/31) ×
	    /// 10 ≈ 5.16; at exactly 36 the result is 0.
	    /// </summary>
	    private double skewAttributeOnRating( double rating, int maxdeduction, double start, double end ) {
	        if ( rating > start )
	        {
	            if ( rating > end )
	            {
	                return 0;
	            }
	            return maxdeduction - ( ( ( rating - start ) / ( end - start ) ) * maxdeduction );
	        }
	        return maxdeduction;
	    }

	    /// <summary>
	    /// Returns detriment times the number of years by which end exceeds start, and 0 otherwise.
	    /// Callers pass age as end for an upper age limit and as start for a lower one.
	    /// </summary>
	    private double skewAttributeOnAge( int start, int end, double detriment ) {
	        int skewCount = end - start;
	        double skewReduction = 0;
	        if ( skewCount > 0 )
	        {
	            skewReduction = skewCount * detriment;
	        }
	        return skewReduction;
	    }
}
