using UnityEngine;
using UnityEngine.UI;

namespace SelnoRel
{
    /// <summary>
    /// Keeps this object (the minimap camera) gameData.minMapHeight above the current player and
    /// shows that player's icon.
    /// </summary>
    public class MiniMap : MonoBehaviour
    {
        [SerializeField] private Image playerIcon;
        private Transform target;

        void LateUpdate()
        {
            if (target)
            {
                Follow();
            }
        }

        public void SetPlayer(PlayerType type, GameObject player)
        {
            target = player.transform;
            playerIcon.sprite = GameController.Instance.gameData.GetPlayerIcon(type);
            Follow();
        }

        private void Follow()
        {
            transform.position = target.position + Vector3.up * GameController.Instance.gameData.minMapHeight;
        }
    }
}
