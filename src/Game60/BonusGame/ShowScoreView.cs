/*
 * Abstract Unity component contract for initializing, resetting and showing a score; subclasses
 * supply the behavior.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game60.BonusGame
{    
    public abstract class ShowScoreView : MonoBehaviour {
        public abstract void Init();
        public abstract void ResetView();
        /// <summary>
        /// Subclasses decide when each of the two callbacks runs.
        /// </summary>
        public abstract void ShowScore(int iScore, Action _onUpdateWinScore, Action _onPlayEnd);
    }
}
