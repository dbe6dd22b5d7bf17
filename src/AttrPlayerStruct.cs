/*
 * Mutable record of a player's integer ratings, vote data and attribute arrays; the empty
 * constructor leaves the list, string and arrays null until set.
 */
using System.Collections.Generic;
using BRITEVEX.Player.PlayerAttributeFunctions;

public class AttrPlayerStruct
{
	public int pos;
	public int prefpos;
	public int desc;
	public int rating;
	public int potential;
	public int age;
	public bool usevotes;
	public string attrsstr;
	public int numvotes;
	public List<int[]> orderAttrVotes;
	public double[] allattributes;
	
	public AttrPlayerStruct()
	{
	}
}
