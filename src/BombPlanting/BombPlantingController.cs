using UnityEngine;
using SelnoRel;

namespace BombPlanting
{
    /// <summary>
    /// Runs a plant: opens the planting UI at a point, fills the progress while the plant button
    /// is held, fades the screen once it is full, and sets the player's bomb at the point while
    /// the screen is covered.
    /// </summary>
    public class BombPlantingController : MonoBehaviour
    {
        public static BombPlantingController Instance;

        [SerializeField] private BombPlantingUI plantingUI;
        /// <summary>
        /// The player's bomb, a standalone object (not IsEnemyBomb), activated when planted.
        /// </summary>
        [SerializeField] private PlantedBombBehaviour plantedBomb;
        [SerializeField] private float plantTime = 3f;
        [SerializeField] private string bombCode = "1234567890";
        [SerializeField] private float blastTime = 15f;

        BombPlantingPoint currentPoint;
        float plantProgress;
        bool isPlanting;
        bool isPlantFull;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The progress grows only while the plant button is held, and stops at full.
        /// </summary>
        void Update()
        {
            if (isPlanting && !isPlantFull)
            {
                plantProgress += Time.deltaTime;
                if (plantProgress >= plantTime)
                {
                    plantProgress = plantTime;
                    isPlantFull = true;
                    // Settings(false) follows from the fade, while the screen is covered.
                    plantingUI.Fade();
                }
                plantingUI.ShowProgress(plantProgress, plantTime);
            }
        }

        public void ShowBomb(BombPlantingPoint point)
        {
            currentPoint = point;
            Settings(true);
        }

        /// <summary>
        /// True while the plant button is held. Let go before full, the progress drops back to
        /// zero.
        /// </summary>
        public void StartBombPlanting(bool isPlanting)
        {
            this.isPlanting = isPlanting;
            if (!isPlanting && !isPlantFull)
            {
                ResetProgress();
            }
        }

        /// <summary>
        /// Shows or hides the planting UI. Hidden after a full plant, the player's bomb is set at
        /// the remembered point and the player no longer has a bomb.
        /// </summary>
        public void Settings(bool isActive)
        {
            plantingUI.ShowUI(isActive);

            if (!isActive && isPlantFull)
            {
                plantedBomb.gameObject.SetActive(true);
                plantedBomb.SetDetail(bombCode, blastTime, currentPoint.transform.position);
                GameController.Instance.gameData.HasBomb = false;

                isPlantFull = false;
                isPlanting = false;
                ResetProgress();
            }
        }

        void ResetProgress()
        {
            plantProgress = 0;
            plantingUI.ShowProgress(plantProgress, plantTime);
        }
    }
}
