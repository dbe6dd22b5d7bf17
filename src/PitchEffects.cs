using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The power-card effects shown on the pitch ("EffectsController"): each player's effect and
/// the seconds it still shows.
/// </summary>
public class PitchEffects : MonoBehaviour {
    public class PlayerEffect {
        public cPlayer player;
        public int effectID;
        public float timeLeft;
    }

    public List<PlayerEffect> effects = new List<PlayerEffect> ();

    public void AddPlayerEffect(cPlayer player, int effectID, float duration) {
        this.effects.Add (new PlayerEffect { player = player, effectID = effectID, timeLeft = duration });
    }

    void Update() {
        foreach (PlayerEffect effect in this.effects) {
            effect.timeLeft -= Time.deltaTime;
        }
        this.effects.RemoveAll (effect => effect.timeLeft <= 0f);
    }
}
