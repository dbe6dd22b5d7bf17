using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match view on "PitchHolder": it owns the match engine (sm) and its clock. This part
/// holds what the engine's sides call: the clock, pitch coordinates, the players' animations
/// and the keeper animation waiting to be played.
/// </summary>
public partial class SeController : MonoBehaviour {
    public class KeeperAnimation {
        public cPlayer keeper;
        public bool dive;
        public bool hold;

        public KeeperAnimation(cPlayer keeper, bool dive, bool hold = true) {
            this.keeper = keeper;
            this.dive = dive;
            this.hold = hold;
        }
    }

    public cSoccerEngine sm;
    /// <summary>The match time shown, in seconds.</summary>
    public float time;
    public KeeperAnimation queuedKeeperAnim;
    /// <summary>The animation each player plays now.</summary>
    public Dictionary<cPlayer, string> playerAnimations = new Dictionary<cPlayer, string> ();

    /// <summary>
    /// The shown time within the engine's current state.
    /// </summary>
    public float GetLiveTime() {
        return this.time - this.sm.match.time;
    }

    /// <summary>
    /// A world point (y up, one unit a metre, the centre spot at the origin) on the pitch.
    /// </summary>
    public v3d worldToPitch(Vector3 world) {
        return new v3d (world.x, world.z, world.y);
    }

    /// <summary>
    /// The details of the player at team position playerIndex of side 0 (home) or 1 (away).
    /// </summary>
    public PlayerDetailsCircleController GetDetailsController(int playerIndex, int side) {
        return this.GetDetailsControllers (side) [this.sm.match.teams [side == 0 ? "home" : "away"].teamPos [playerIndex].playerNum];
    }

    public void MakePlayerSpawn(cPlayer player) {
        this.playerAnimations [player] = "spawn";
    }

    public void MakePlayerRoll(cPlayer player) {
        this.playerAnimations [player] = "roll";
    }

    public void MakePlayerSlideTackle(cPlayer player) {
        this.playerAnimations [player] = "slide";
    }

    public void MakePlayerShoot(cPlayer player) {
        this.playerAnimations [player] = "shoot";
    }

    public void MakePlayerPass(cPlayer player) {
        this.playerAnimations [player] = "pass";
    }

    public void MakePlayerLob(cPlayer player) {
        this.playerAnimations [player] = "lob";
    }

    public void MakePlayerDribble(cPlayer player) {
        this.playerAnimations [player] = "dribble";
    }

    public void MakePlayerCelebrate(cPlayer player, bool big) {
        this.playerAnimations [player] = big ? "celebrateBig" : "celebrate";
    }

    /// <summary>
    /// The shot-pause visuals are drawn by the rest of the match view; headless there are none.
    /// </summary>
    public void HideShotPauseVisuals() {
    }
}
