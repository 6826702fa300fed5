/*
 * Asset holding shared game settings and inventory flags, created from the Create menu as
 * GameData. Its public properties read and write two private serialized nested classes. Every
 * script holding the same asset therefore sees one set of values, such as whether a bomb, key or
 * defuse kit is held. GetPlayerIcon picks a minimap sprite by player type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SelnoRel
{
    [CreateAssetMenu(menuName = "GameData", fileName = "GameData")]
    public class GameData : ScriptableObject
    {
        [SerializeField] Data _data;
        [SerializeField] MinMapData minMap;

        #region PUBLIC_VARIABLES

        public bool HasKey
        {
            get { return _data.hasLockKey; }
            set { _data.hasLockKey = value; }
        }

        public Sprite DoorOpenIcon
        {
            get { return _data.doorOpenIcon; }
        }

        public Sprite DoorCloseIcon
        {
            get { return _data.doorCloseIcon; }
        }

        public bool HasBomb
        {
            get { return _data.hasBomb; }
            set { _data.hasBomb = value; }
        }

        public Sprite BombPlantingIcon
        {
            get { return _data.bombPlantingIcon; }
        }

        public bool HasDefuseKit
        {
            get { return _data.hasDefuseKit; }
            set { _data.hasDefuseKit = value; }
        }

        public float DefuseTime
        {
            get { return _data.defuseTime; }
            set { _data.defuseTime = value; }
        }

        public Sprite BombDefusingIcon
        {
            get { return _data.bombDefusingIcon; }
        }

        public float minMapHeight
        {
            get { return minMap.height; }
            set { minMap.height = value; }
        }

        public Sprite GetPlayerIcon(PlayerType _type)
        {
            // The list is indexed by the type's hash code, so playerIcon needs an entry at every
            // index that code can take.
            return minMap.playerIcon[_type.GetHashCode()];
        }

        #endregion

        [System.Serializable]
        class Data
        {
            [Header("...sprites....")]
            public Sprite bombPlantingIcon;
            public Sprite bombDefusingIcon;
            public Sprite doorOpenIcon;
            public Sprite doorCloseIcon;

            public bool hasLockKey;

            public bool hasBomb;
            public bool hasDefuseKit;

            /// <summary>
            /// Default defuse duration, which can be changed on the asset or through DefuseTime.
            /// </summary>
            public float defuseTime = 10f;

        }

        [System.Serializable]
        class MinMapData
        {
            public List<Sprite> playerIcon;
            /// <summary>
            /// Default minimap height, exposed as minMapHeight.
            /// </summary>
            public float height = 100f;

        }
    }
}
