using BRITEVEX.Player.PlayerFunctions;
using UnityEngine;

namespace mygame
{
    /// <summary>
    /// What every drawn player card shares: the player it shows and its level progress bar,
    /// instantiated from progressBarPrefab under "CardTemplate-ProgressBar".
    /// </summary>
    public class Player : MonoBehaviour
    {
        public PlayerData PlayerData;
        public GameObject progressBarPrefab;

        protected void AddPlayerProgressBar()
        {
            Transform holder = transform.Find("CardTemplate-ProgressBar");
            Transform old = holder.Find(progressBarPrefab.name + "(Clone)");
            if (old != null)
            {
                DestroyImmediate(old.gameObject);
            }
            GameObject bar = Instantiate(progressBarPrefab, holder, false);
            bar.SetActive(true);
            int target = PlayerFunctions.GetLevelProgressTarget(PlayerData.level, PlayerData.rating);
            bar.transform.Find("CardTemplate-LevelOutterImage").GetComponent<ProgressBarController>().fillProgressBar(PlayerData.levelProgress, PlayerData.rating, target, PlayerData.retired, true);
        }
    }
}
