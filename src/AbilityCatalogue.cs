/// <summary>
/// The players' abilities (power cards), indexed by ability id: their names, the match situation
/// in which each can be played (its trigger state, read by AbilityButtonController), and what
/// each does at every card level. GameManager puts the table into configData.configPowerCards
/// once the initial data has arrived.
/// </summary>
public static class AbilityCatalogue
{
	// Abilities level with their player's card, up to the highest card level.
	private const int MAX_LEVEL = 10;

	// Trigger states: 1 shot in the opposition half, 2 run with the ball, 3 tackle pause when
	// defending, 4 on the ball, 5 and 11 goalkeeper, 6 defending, 7 pass, 8 slide tackle,
	// 9 tackle pause, 10 through ball to the forward.
	private class Ability
	{
		public string name;
		public int triggerState;
		public string effectName;
		public float[] effects;
		public int tier;
		public int deployment = 1;
		public bool powerShot;
		public float accuracy;
		public float reflexes;

		public Ability(string name, int triggerState, string effectName, int tier, params float[] effects)
		{
			this.name = name;
			this.triggerState = triggerState;
			this.effectName = effectName;
			this.tier = tier;
			this.effects = effects;
		}
	}

	private static readonly Ability[] abilities = {
		/* 0 */ new Ability("Anticipation", 6, "attr-tackling", 3, 10f, 8f),
		/* 1 */ new Ability("Speed Burst", 2, "attr-pace", 1, 10f, 10f),
		/* 2 */ new Ability("Power Shot", 1, "attr-shooting", 1, 15f, 0f) { powerShot = true },
		/* 3 */ new Ability("Block", 9, "attr-strength", 1, 10f, 8f),
		/* 4 */ new Ability("Dribble", 7, "attr-dribbling", 1, 10f, 10f),
		/* 5 */ new Ability("Brick Wall", 3, "attr-tackling", 3, 10f, 10f),
		/* 6 */ new Ability("Crunching Tackle", 3, "attr-tackling", 2, 10f, 10f),
		/* 7 */ new Ability("Read the Game", 6, "attr-tackling", 2, 10f, 8f),
		/* 8 */ new Ability("High Press", 6, "attr-pace", 2, -10f, -10f) { deployment = 3 },
		/* 9 */ new Ability("Last Ditch Block", 9, "attr-strength", 2, 10f, 8f),
		/* 10 */ new Ability("Killer Pass", 10, "attr-passing", 2, 10f, 10f),
		/* 11 */ new Ability("Iron Curtain", 9, "attr-strength", 3, 10f, 8f),
		/* 12 */ new Ability("Exhaust", 6, "attr-pace", 3, -10f, -10f) { deployment = 3 },
		/* 13 */ new Ability("Interception", 6, "attr-tackling", 1, 10f, 8f),
		/* 14 */ new Ability("Turbo Run", 2, "attr-pace", 2, 10f, 10f),
		/* 15 */ new Ability("Pressing", 6, "attr-pace", 1, -10f, -10f) { deployment = 3 },
		/* 16 */ new Ability("Accurate Shot", 1, "attr-shooting", 1, 10f, 0f) { accuracy = 0.5f },
		/* 17 */ new Ability("Long Ball", 7, "attr-passing", 1, 10f, 10f),
		/* 18 */ new Ability("Tight Marking", 6, "attr-tackling", 2, 10f, 0f),
		/* 19 */ new Ability("Lightning Run", 2, "attr-pace", 3, 10f, 10f),
		/* 20 */ new Ability("Power Run", 4, "attr-strength", 1, 10f, 8f, 8f),
		/* 21 */ new Ability("Super Shot", 1, "attr-shooting", 2, 15f, 0f) { powerShot = true, accuracy = 0.75f },
		/* 22 */ new Ability("Through Ball", 10, "attr-passing", 1, 10f, 10f),
		/* 23 */ new Ability("Perfect Pass", 10, "attr-passing", 3, 10f, 10f),
		/* 24 */ new Ability("Hard Tackle", 3, "attr-tackling", 1, 10f, 10f),
		/* 25 */ new Ability("Skill Dribble", 7, "attr-dribbling", 2, 10f, 10f),
		/* 26 */ new Ability("Marking", 6, "attr-tackling", 1, 10f, 0f),
		/* 27 */ new Ability("Switch Play", 7, "attr-passing", 2, 10f, 10f),
		/* 28 */ new Ability("Pinpoint Ball", 7, "attr-passing", 3, 10f, 10f),
		/* 29 */ new Ability("Shadow", 6, "attr-tackling", 3, 10f, 0f),
		/* 30 */ new Ability("Magic Feet", 7, "attr-dribbling", 3, 10f, 10f),
		/* 31 */ new Ability("Strong Run", 4, "attr-strength", 2, 10f, 8f, 8f),
		/* 32 */ new Ability("Unstoppable Run", 4, "attr-strength", 3, 10f, 8f, 8f),
		/* 33 */ new Ability("Quick Reflexes", 11, "attr-goalkeeping", 1, 10f, 0f) { reflexes = 0.4f },
		/* 34 */ new Ability("Super Reflexes", 11, "attr-goalkeeping", 2, 10f, 0f) { reflexes = 0.7f },
		/* 35 */ new Ability("Slide Tackle", 8, "attr-tackling", 1, 10f, 0f),
		/* 36 */ new Ability("Rush Out", 5, "attr-goalkeeping", 1, 10f, 0f),
	};

	/// <summary>
	/// Builds configData.configPowerCards. Each ability's effects grow by a tenth of their base
	/// per level and with its tier; the duration grows half a second per level; the energy cost
	/// is 15 plus 5 per tier.
	/// </summary>
	public static ConfigPowerCardData[] SetupAbilityConfig()
	{
		ConfigPowerCardData[] config = new ConfigPowerCardData[abilities.Length];
		for (int id = 0; id < abilities.Length; id++)
		{
			Ability ability = abilities[id];
			ConfigPowerCardData data = new ConfigPowerCardData();
			data.abilityName = ability.name;
			data.abilityDeployment = ability.deployment;
			data.powerCardCost = new int[MAX_LEVEL];
			data.powerCardDuration = new float[MAX_LEVEL];
			data.powerCardRadius = new float[MAX_LEVEL];
			data.effects = new ConfigPowerCardEffect[ability.effects.Length];
			for (int e = 0; e < ability.effects.Length; e++)
			{
				data.effects[e] = new ConfigPowerCardEffect();
				data.effects[e].amount = new float[MAX_LEVEL];
			}
			for (int level = 0; level < MAX_LEVEL; level++)
			{
				data.powerCardCost[level] = 15 + 5 * ability.tier;
				data.powerCardDuration[level] = 5f + 0.5f * level;
				data.powerCardRadius[level] = 5f;
				for (int e = 0; e < ability.effects.Length; e++)
				{
					data.effects[e].amount[level] = ability.effects[e] * (0.5f + 0.5f * ability.tier) * (1f + 0.1f * level);
				}
			}
			data.powerCardEffect = data.effects[0].amount;
			config[id] = data;
		}
		return config;
	}

	private static Ability Get(int abilityID)
	{
		return abilityID >= 0 && abilityID < abilities.Length ? abilities[abilityID] : null;
	}

	// An unknown ability has trigger state 0, which AbilityButtonController always shows.
	public static int GetAbilityTriggerState(int abilityID)
	{
		Ability ability = Get(abilityID);
		return ability == null ? 0 : ability.triggerState;
	}

	public static bool IsPowerShot(int abilityID)
	{
		Ability ability = Get(abilityID);
		return ability != null && ability.powerShot;
	}

	// How much more accurate the shot is, 0 to 1; 0 for any other ability.
	public static float IsAccurateShot(int abilityID)
	{
		Ability ability = Get(abilityID);
		return ability == null ? 0f : ability.accuracy;
	}

	// How much quicker the keeper reacts, 0 to 1; 0 for any other ability.
	public static float IsKeeperReflexes(int abilityID)
	{
		Ability ability = Get(abilityID);
		return ability == null ? 0f : ability.reflexes;
	}

	// The skill that the ability's first effect changes, as the player window and the upgrade
	// screen name it.
	public static string GetEffectName(int abilityID)
	{
		return Translation.GetText(abilities[abilityID].effectName);
	}
}
