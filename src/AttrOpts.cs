/// <summary>
/// Plain container of one integer and five boolean options, defaulting to zero or false.
/// </summary>
public class AttrOpts
{
	public int date = 0;
	public bool randonage;
	public bool randphysical = false;
	public bool playertrainingon = false;
	public bool matchdayrating = false;
	public bool donotround = false;
}
