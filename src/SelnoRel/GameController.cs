using UnityEngine;

namespace SelnoRel
{
    /// <summary>
    /// Holds the shared game data and the minimap, counts kills, and reports a failed mission. Both
    /// reach the HUD that registered itself with RfpsGameController.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;

        public GameData gameData;
        public MiniMap miniMap;
        public int killedEnemies;
        public int maxEnemies;

        void Awake()
        {
            Instance = this;
        }

        public void EnemyKilled()
        {
            killedEnemies++;
            RfpsGameController.Instance.uiController.ShowKillCount(killedEnemies, maxEnemies);
        }

        /// <summary>
        /// Opens the HUD's mission-failed panel with msg. The panel's Start freezes time.
        /// </summary>
        public void MissionFailed(string msg)
        {
            RfpsGameController.Instance.uiController.MissionFailed(msg);
        }
    }
}
