namespace BRITEVEX.Player {
	/// <summary>
	/// One stat of an ability at a card level, as the upgrade screen and the player window show
	/// it: prefix + value (numDP decimals) + " " + unit. type 0 is a stat of this ability alone
	/// (its icon is found by the ability id); other types share an icon by type.
	/// </summary>
	public class AbilityStatData {
		public int type;
		public int id;
		public string name;
		public string prefix;
		public float value;
		public string unit;
		public int numDP;

		public AbilityStatData(int type, int id, string name, string prefix, float value, string unit, int numDP) {
			this.type = type;
			this.id = id;
			this.name = name;
			this.prefix = prefix;
			this.value = value;
			this.unit = unit;
			this.numDP = numDP;
		}
	}
}
