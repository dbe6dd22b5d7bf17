/*
 * Holds the match and menu sound clips (crowd boos and cheers, whistles, goal, power-ups,
 * upgrades, buttons, purchases and pack opening) as public fields for assignment in the Unity
 * Inspector. There are no methods, so other components read these fields to play the sounds.
 */
using UnityEngine;

public class MatchAudioController : MonoBehaviour {
	public AudioClip Boo_01;
	public AudioClip Boo_02;
	public AudioClip Boo_03;
	public AudioClip Card_Ping;
	public AudioClip Cheer_01;
	public AudioClip Cheer_02;
	public AudioClip Cheer_03;
	public AudioClip Goal;
	public AudioClip PlayerOn;
	public AudioClip Powerup_01;
	public AudioClip Powerup_02;
	public AudioClip Powerup_03;
	public AudioClip Upgrade_01;
	public AudioClip Upgrade_02;
	public AudioClip Upgrade_03;
	public AudioClip Ref_Whistle_01;
	public AudioClip Ref_Whistle_02;
	public AudioClip Ref_Whistle_03;
	public AudioClip Pack_Open;
	public AudioClip Button1;
	public AudioClip Button2;
	public AudioClip CoinsBuy;
	public AudioClip CashBuy;
	public AudioClip PlayerBuy;
	public AudioClip FindGame;
	public AudioClip Crowd;
	public AudioClip Miss;
    public AudioClip PackRipping;
}
